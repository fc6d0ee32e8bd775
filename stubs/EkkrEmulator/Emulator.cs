// Stand-in for the cash register (ЭККР) itself: a device that is not rebuilt here. It listens on
// 127.0.0.1, speaks the register's framing (0xFD text L 0xFE [CRC], WAIT … DONE READY, an error
// code instead of DONE, CSIN to switch the CRC, 'U' and the empty packet answered with READY) and
// hands each request to Device, which keeps the register's state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EkkrEmulator
{
    public class Emulator : IDisposable
    {
        static readonly Encoding cp866 = Encoding.GetEncoding(866);
        readonly TcpListener listener;
        public Device Device { get; private set; }
        /// <summary>Told each request and its reply frames.</summary>
        public Action<string, IList<string>> Log;
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>Port 0 picks a free port; Port tells which.</summary>
        public Emulator(Device device, int port = 4545)
        {
            Device = device;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(accept_loop) { IsBackground = true, Name = "EkkrEmulator" }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        void accept_loop()
        {
            try {
                while (true) {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            } catch (SocketException) {
            } catch (ObjectDisposedException) {
            }
        }

        public static ushort Crc(byte[] data, int ofs, int len)
        {
            ushort crc = 0;
            for (int i = ofs; i < ofs + len; i++) {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            return crc;
        }

        static byte[] frame(string text, bool crc)
        {
            var body = cp866.GetBytes(text.Replace('І', 'I').Replace('і', 'i'));
            var msg = new byte[body.Length + 3 + (crc ? 2 : 0)];
            msg[0] = 0xFD;
            body.CopyTo(msg, 1);
            msg[body.Length + 1] = (byte)(body.Length + 1);
            msg[body.Length + 2] = 0xFE;
            if (crc) {
                var c = Crc(msg, 0, body.Length + 3);
                msg[body.Length + 3] = (byte)c;
                msg[body.Length + 4] = (byte)(c >> 8);
            }
            return msg;
        }

        class Session
        {
            public NetworkStream Stream;
            public bool Crc;
            public DateTime LastWakeUp;
            public readonly List<byte> Buffer = new List<byte>();

            public void Send(IEnumerable<string> frames, bool crc)
            {
                var ms = new MemoryStream();
                foreach (var f in frames) {
                    var b = frame(f, crc);
                    ms.Write(b, 0, b.Length);
                }
                var bytes = ms.ToArray();
                Stream.Write(bytes, 0, bytes.Length);
            }

            /// <summary>Waits up to ms for n more bytes; false if they don't come.</summary>
            public bool Fill(int n, int ms)
            {
                Stream.ReadTimeout = ms;
                try {
                    var one = new byte[256];
                    while (Buffer.Count < n) {
                        var k = Stream.Read(one, 0, one.Length);
                        if (k == 0) throw new EndOfStreamException();
                        for (int i = 0; i < k; i++) Buffer.Add(one[i]);
                    }
                    return true;
                } catch (IOException) when (ms != Timeout.Infinite) {
                    return Buffer.Count >= n;
                } finally {
                    Stream.ReadTimeout = Timeout.Infinite;
                }
            }
        }

        void serve(TcpClient client)
        {
            var s = new Session { Stream = client.GetStream() };
            try {
                using (client)
                    while (true)
                        step(s);
            } catch (IOException) {
            } catch (ObjectDisposedException) {
            }
        }

        void step(Session s)
        {
            var buf = s.Buffer;
            s.Fill(1, Timeout.Infinite);
            if (buf[0] != 0xFD) {
                // The 'U' wake-up: one READY however many 'U' come in a burst.
                if (buf[0] == (byte)'U' && DateTime.UtcNow - s.LastWakeUp > TimeSpan.FromMilliseconds(300)) {
                    s.LastWakeUp = DateTime.UtcNow;
                    s.Send(new[] { "READY" }, false);
                }
                buf.RemoveAt(0);
                return;
            }
            s.Fill(4, Timeout.Infinite);
            if (buf[1] == 0xFD && buf[2] == 0xFE && buf[3] == 0xFE) {
                // The empty packet FD FD FE FE FE FE.
                s.Fill(6, 200);
                buf.RemoveRange(0, Math.Min(6, buf.Count));
                s.Send(new[] { "READY" }, s.Crc);
                return;
            }
            // A frame ends at the first 0xFE whose length byte points back to the 0xFD.
            int pos = 2;
            while (true) {
                s.Fill(pos + 1, Timeout.Infinite);
                if (buf[pos] == 0xFE && buf[pos - 1] == pos - 1)
                    break;
                if (pos > 260) {
                    buf.Clear();
                    s.Send(new[] { "WAIT", "SOFTBLOCK", "READY" }, s.Crc);
                    return;
                }
                pos++;
            }
            var raw = buf.GetRange(0, pos + 1).ToArray();
            var text = cp866.GetString(raw, 1, pos - 2);
            bool csin = text.StartsWith("CSIN");
            bool with_crc = s.Crc ? s.Fill(pos + 3, 1000) : csin && s.Fill(pos + 3, 100);
            int consumed = pos + 1 + (with_crc ? 2 : 0);
            bool crc_ok = !with_crc || Crc(buf.GetRange(0, consumed).ToArray(), 0, consumed) == 0;
            buf.RemoveRange(0, consumed);
            if (!crc_ok) {
                s.Send(new[] { "WAIT", "SOFTBADCS", "READY" }, s.Crc);
                return;
            }
            if (csin) {
                // CSIN is answered without a CRC; then both directions switch.
                bool on = text == "CSIN1";
                if (!on && text != "CSIN0") {
                    s.Send(new[] { "WAIT", "SOFTPARAM", "READY" }, false);
                    return;
                }
                s.Send(new[] { "WAIT", "DONE", "READY" }, false);
                s.Crc = on;
                return;
            }
            var reply = new List<string> { "WAIT" };
            reply.AddRange(Device.Execute(text));
            Log?.Invoke(text, reply);
            reply.Add("READY");
            s.Send(reply, s.Crc);
        }
    }
}
