/*
 * Tests the frame layer of XBlib with no module: socat links two pseudo-terminals, XBlib owns
 * portA, and the test reads and writes raw bytes on portB. xUnit makes a new instance for each
 * test, so each test gets its own socat process, folder and ports, all released in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using Xunit;

namespace ns_zdx32.Tests
{
    /// <summary>
    /// フレーム層の規則：socat でつないだ２つの擬似端末の片方に XBlib、もう片方にテスト
    /// </summary>
    public class XBlibTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "socat-" + Guid.NewGuid().ToString("N"));
        private readonly Process socat;
        private readonly SerialPort portA, portB;
        private readonly XBlib xb;

        public XBlibTests()
        {
            Directory.CreateDirectory(dir);
            string a = Path.Combine(dir, "A"), b = Path.Combine(dir, "B");
            socat = ModuleFixture.Start("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b, a, b);
            portA = new SerialPort(a);
            // Test-side reads give up after two seconds instead of hanging if XBlib writes too
            // little.
            portB = new SerialPort(b) { ReadTimeout = 2000 };
            portA.Open();
            portB.Open();
            xb = new XBlib(portA);
        }

        public void Dispose()
        {
            portA.Close();
            portB.Close();
            socat.Kill();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TxEscapesLengthDataAndChecksumAndRxUndoesIt()
        {
            // 長さ 0x11、データに 7E 7D 11 13、チェックサム 0x7E（すべてエスケープ対象）
            byte[] data = { 0x10, 0x00, 0x7E, 0x7D, 0x11, 0x13, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x11 };
            // Each escaped byte appears as 0x7D followed by the byte with bit 0x20 flipped, e.g.
            // 0x11 as 7D 31. The leading 0x7E delimiter is sent as it is.
            byte[] wire = { 0x7E, 0x00, 0x7D, 0x31, 0x10, 0x01, 0x7D, 0x5E, 0x7D, 0x5D, 0x7D, 0x31, 0x7D, 0x33,
                            0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x7D, 0x31, 0x7D, 0x5E };
            Assert.Equal(XBlib.RC.Success, xb.txApiFrame(data, data.Length));
            byte[] got = new byte[wire.Length];
            // Read can return fewer bytes than asked for, so it repeats until the whole expected
            // frame has arrived.
            for (int n = 0; n < got.Length; )
                n += portB.Read(got, n, got.Length - n);
            Assert.Equal(wire, got);

            // The same bytes sent back must unescape to the data, including the frame ID byte that
            // txApiFrame wrote.
            portB.Write(wire, 0, wire.Length);
            byte[] buffer = new byte[64];
            Assert.Equal(XBlib.RC.Success, xb.rxApiFrame(ref buffer));
            data[1] = 0x01;     // フレームIDは txApiFrame が振る
            Assert.Equal(data, buffer.Take(data.Length).ToArray());
        }

        [Fact]
        public void RxReportsSilenceBadDelimiterBadChecksumAndTooLong()
        {
            // A short timeout makes the silent case end quickly.
            portA.ReadTimeout = 300;
            byte[] buffer = new byte[8];
            Assert.Equal(XBlib.RC.Timeout, xb.rxApiFrame(ref buffer));

            Send(0x41);
            // 0x41 is where the 0x7E start delimiter belongs.
            Assert.Equal(XBlib.RC.InvalidDelimiter, xb.rxApiFrame(ref buffer));

            Send(0x7E, 0x00, 0x02, 0x8A, 0x02, 0x00);
            Assert.Equal(XBlib.RC.InvalidSum, xb.rxApiFrame(ref buffer));

            Send(0x7E, 0x00, 0x09, 0x90, 1, 2, 3, 4, 5, 6, 7, 8, 0x10);
            // A length of 9 is more than the 8-byte buffer can hold.
            Assert.Equal(XBlib.RC.Toolong, xb.rxApiFrame(ref buffer));
        }

        [Fact]
        public void SendRequestLongerThanTheBufferReturnsTooLongAndSendsNothing()
        {
            XBlib.NE node = new XBlib.NE();
            // Both overloads are given 19 bytes, one more than textBoxData allows, and nothing may
            // reach portB.
            Assert.Equal(XBlib.RC.Toolong, xb.sendRequest(node, new string('A', 19)));
            Assert.Equal(XBlib.RC.Toolong, xb.sendRequest(node, new byte[19], 19));
            Assert.Equal(0, portB.BytesToRead);
        }

        void Send(params byte[] bytes)
        {
            portB.Write(bytes, 0, bytes.Length);
        }
    }
}
