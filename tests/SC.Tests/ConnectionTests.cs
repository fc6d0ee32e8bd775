/*
 * Runs Connection against two kinds of device. The first test talks over TCP to an emulator on a
 * free loopback port. The other tests use ScriptedConnection, which replays fixed reply bytes from
 * memory and discards whatever is written, so each reply is exactly the frames listed. The frame
 * helper builds those replies with the emulator's own CRC.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Brivato.EKKR;
using EkkrEmulator;
using Xunit;

namespace SC.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TcpConnection_switches_crc_and_reads_back_the_clock()
        {
            // Port 0 lets the listener pick a free port, and emulator.Port reports which one, so
            // Host is built from it.
            using (var emulator = new Emulator(new Device(), 0))
            using (var c = new TcpConnection { Host = "127.0.0.1:" + emulator.Port }) {
                c.Open();
                Assert.True(c.IsConnected);
                // A new Device has no cashier password, so UPAS accepts the empty one and stores
                // the trimmed name.
                c.Login("Тест", "");
                Assert.Equal("Тест", emulator.Device.CashierName);

                c.CRC = false;
                // The device answers "GETD" plus the 14 digits of yyyyMMddHHmmss, so GetValue is
                // expected to drop the leading command code.
                Assert.Equal(14, c.GetValue("GETD").Length);
                c.CRC = true;
                // The format gives "CTIM073000", which shifts the device's ClockOffset so the next
                // GETD reads back 07:30.
                c.Command("CTIM{0:D2}{1:D2}00", 7, 30);
                var t = DateTime.ParseExact(c.GetValue("GETD"), "yyyyMMddHHmmss", null);
                Assert.Equal(7, t.Hour);
                Assert.Equal(30, t.Minute);

                // "XXXX" has no handler in Device, so the emulator replies SOFTCOMMAN in place of
                // DONE.
                var e = Assert.Throws<EkkrOperationErrorException>(() => c.Command("XXXX"));
                Assert.True(e.Response.ContainsMessage("SOFTCOMMAN"));
                Assert.Equal("XXXX", e.Request);
            }
        }

        /// <summary>A Connection whose device answers with the given bytes.</summary>
        class ScriptedConnection : Connection
        {
            readonly Stream stream;
            public ScriptedConnection(params byte[][] reply)
            {
                stream = new Duplex(reply.SelectMany(b => b).ToArray());
            }
            protected override Stream stm => stream;
            protected override void _open_internal(CancellationToken ct) { }
            public override void Dispose() { }

            class Duplex : MemoryStream
            {
                public Duplex(byte[] reply) : base(reply) { }
                /// <summary>
                /// Requests are discarded, so reads walk through the scripted bytes in order no
                /// matter what was sent.
                /// </summary>
                public override void Write(byte[] buffer, int offset, int count) { }
            }
        }

        /// <summary>
        /// Builds FD, the cp866 body, the body length plus one, FE, then the CRC low byte first.
        /// For example, "WAIT" becomes FD 57 41 49 54 05 FE plus two CRC bytes, and corrupt flips
        /// the lowest CRC bit.
        /// </summary>
        static byte[] frame(string text, bool crc = true, bool corrupt = false)
        {
            var body = Encoding.GetEncoding(866).GetBytes(text);
            var msg = new[] { (byte)0xFD }.Concat(body).Concat(new[] { (byte)(body.Length + 1), (byte)0xFE }).ToArray();
            if (!crc) return msg;
            var c = Emulator.Crc(msg, 0, msg.Length);
            if (corrupt) c ^= 1;
            return msg.Concat(new[] { (byte)c, (byte)(c >> 8) }).ToArray();
        }

        [Fact]
        public void Frames_before_WAIT_are_not_part_of_the_result()
        {
            // The stale GETD frame ahead of WAIT is expected to be skipped, while DONE and READY
            // stay in the result.
            var c = new ScriptedConnection(frame("GETD19990101000000"), frame("WAIT"), frame("GETD20240131120000"), frame("DONE"), frame("READY"));
            var r = c.Command("GETD");
            Assert.Equal(new[] { "GETD20240131120000", "DONE", "READY" }, r.Select(m => m.Text));
        }

        [Fact]
        public void Corrupted_crc_throws()
        {
            var c = new ScriptedConnection(frame("WAIT"), frame("GETD20240131120000", corrupt: true), frame("DONE"), frame("READY"));
            Assert.Throws<EkkrCrcException>(() => c.Command("GETD"));
        }

        [Fact]
        public void Reply_without_DONE_throws_with_the_reply()
        {
            // An error code arriving where DONE belongs is expected to end up in Errors.
            var c = new ScriptedConnection(frame("WAIT"), frame("SOFTPARAM"), frame("READY"));
            var e = Assert.Throws<EkkrOperationErrorException>(() => c.Command("CTIM999999"));
            Assert.Equal("SOFTPARAM", e.Response.Errors.Single().Text);

            // A READY ahead of WAIT with nothing after it is expected to give an operation error,
            // while a stream that ends right after WAIT is expected to report a lost connection.
            var empty = new ScriptedConnection(frame("READY"), frame("WAIT"));
            Assert.Throws<EkkrOperationErrorException>(() => empty.Command("SYNC"));

            var closed = new ScriptedConnection(frame("WAIT"));
            Assert.Throws<EkkrConnectionLostException>(() => closed.Command("SYNC"));
        }
    }
}
