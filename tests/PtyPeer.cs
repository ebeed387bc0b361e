using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

// The device end of a serial link: socat joins a pseudo-terminal, which the code opens as "\\.\" + Name
// (a link of that name in the current folder), to this peer, which writes bytes and reads what the code sent.
public sealed class PtyPeer : IDisposable
{
    public readonly string Name;
    readonly string _pty, _link, _folder = Environment.CurrentDirectory;
    readonly Process _socat;
    readonly BlockingCollection<byte> _received = new BlockingCollection<byte>();

    [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string path);
    [DllImport("libc")] static extern int readlink(string path, byte[] buffer, int size);

    // A "/dev/ttyUSB<n>" name is also linked there, so that SerialPort.GetPortNames lists it (as root).
    public PtyPeer(string name)
    {
        Name = name;
        _pty = Path.Combine(Path.GetTempPath(), "pty-" + Guid.NewGuid().ToString("N"));
        _link = Path.Combine(_folder, "\\\\.\\" + name);
        Directory.CreateDirectory(Path.GetDirectoryName(_link));
        _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + _pty + " stdio")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        var clock = Stopwatch.StartNew();
        while (!File.Exists(_pty))
        {
            if (_socat.HasExited || clock.ElapsedMilliseconds > 5000) { Dispose(); throw new IOException("socat made no pty"); }
            Thread.Sleep(10);
        }
        Link(_link);
        if (name.StartsWith("/dev/")) Link(name);
        Stream output = _socat.StandardOutput.BaseStream;
        new Thread(() => { int b; while ((b = output.ReadByte()) >= 0) _received.Add((byte)b); }) { IsBackground = true }.Start();
    }

    void Link(string path)
    {
        if (readlink(path, new byte[1], 1) >= 0) File.Delete(path);
        if (symlink(_pty, path) != 0) throw new IOException("cannot link " + path + ", errno " + Marshal.GetLastWin32Error());
    }

    public void Write(params byte[] bytes)
    {
        lock (_received)
        {
            _socat.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
            _socat.StandardInput.BaseStream.Flush();
        }
    }

    // The next bytes the code sent, up to count, waiting at most timeoutMs in all.
    public byte[] Read(int count, int timeoutMs = 2000)
    {
        var bytes = new List<byte>();
        var clock = Stopwatch.StartNew();
        while (bytes.Count < count && _received.TryTake(out byte b, Math.Max(0, timeoutMs - (int)clock.ElapsedMilliseconds))) bytes.Add(b);
        return bytes.ToArray();
    }

    public void Dispose()
    {
        try { _socat.Kill(); } catch (InvalidOperationException) { }
        _socat.WaitForExit(2000);
        _socat.Dispose();
        File.Delete(_link);
        File.Delete(_pty);
        if (Name.StartsWith("/dev/")) File.Delete(Name);
        for (string dir = Path.GetDirectoryName(_link); dir.Length > _folder.Length; dir = Path.GetDirectoryName(dir))
            try { Directory.Delete(dir); } catch (IOException) { break; }
    }
}
