using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

// A KFORCE force plate on a serial link (PtyPeer): on 0x08 it sends its name, on 0x11 it streams frames
// FF FF FE 00 00 | RL RR FR FL (24-bit big-endian raw loads, as set in Loads) about every 20 ms, on 0x10 it stops.
public sealed class KforcePlate : IDisposable
{
    public readonly PtyPeer Peer;
    public volatile int[] Loads = { 1000000, 1000000, 1000000, 1000000 };
    public volatile bool StreamStopped;
    readonly byte[] _name;
    readonly List<byte> _received = new List<byte>();
    readonly Thread _device;
    volatile bool _streaming, _off;

    public KforcePlate(string port, string name)
    {
        Peer = new PtyPeer(port);
        _name = Encoding.ASCII.GetBytes(name);
        _device = new Thread(Run) { IsBackground = true };
        _device.Start();
    }

    public string Name { get { return Peer.Name; } }
    public byte[] Received { get { lock (_received) return _received.ToArray(); } }

    void Run()
    {
        var clock = Stopwatch.StartNew();
        long next = 0;
        while (!_off)
        {
            foreach (byte b in Peer.Read(int.MaxValue, 5))
            {
                lock (_received) _received.Add(b);
                if (b == 0x08) Peer.Write(_name);
                else if (b == 0x11) _streaming = true;
                else if (b == 0x10) _streaming = false;
            }
            if (!_streaming || StreamStopped || clock.ElapsedMilliseconds < next) continue;
            next = clock.ElapsedMilliseconds + 20;
            var frame = new List<byte> { 0xFF, 0xFF, 0xFE, 0, 0 };
            foreach (int load in Loads) frame.AddRange(new[] { (byte)(load >> 16), (byte)(load >> 8), (byte)load });
            Peer.Write(frame.ToArray());
        }
    }

    // Waits for a reader still open to send its stop (0x10) before the link goes.
    public void Dispose()
    {
        var clock = Stopwatch.StartNew();
        while (_streaming && clock.ElapsedMilliseconds < 2000) Thread.Sleep(5);
        _off = true;
        _device.Join(1000);
        Peer.Dispose();
    }
}
