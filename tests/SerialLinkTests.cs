using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Xunit;

// Proof of the serial link (stubs/ptylink and PtyPeer) through Mono's SerialPort, opened the way the
// device packages open it; the device issues' own tests replace it.
public class SerialLinkTests
{
    [Fact]
    public void SerialPortOpensReadsWritesAndItsReaderAborts()
    {
        Assert.Contains("libptylink.so", File.ReadAllText("/proc/self/maps"));
        using (var peer = new PtyPeer("/dev/ttyUSB93"))
        using (var port = new SerialPort("\\\\.\\" + peer.Name) { BaudRate = 9600, Parity = Parity.None, DataBits = 8, StopBits = StopBits.One, ReadTimeout = 2000, WriteTimeout = 2000 })
        {
            Assert.Contains(peer.Name, SerialPort.GetPortNames());
            port.Open();
            peer.Write(0x4B, 0xFF);
            Assert.Equal(0x4B, port.ReadByte());
            Assert.Equal(0xFF, port.ReadByte());
            port.Write(new byte[] { 0x08, 0x0A, 0x0D }, 0, 3);
            Assert.Equal(new byte[] { 0x08, 0x0A, 0x0D }, peer.Read(3));

            Exception caught = null;
            var reader = new Thread(() => { try { port.ReadByte(); } catch (Exception e) { caught = e; } }) { IsBackground = true };
            reader.Start();
            Thread.Sleep(200);
            reader.Abort();
            Assert.True(reader.Join(1000));
            Assert.IsType<ThreadAbortException>(caught);
            port.Close();
        }
    }
}
