// The register's modem and electronic journal (КЛЭФ) as the stand-in keeps them (see Emulator.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace EkkrEmulator
{
    public partial class Device
    {
        public int QueuedZ, QueuedChecks, QueuedService;
        public DateTime LastLink = DateTime.Now.AddHours(-1);
        /// <summary>The register locks itself this long after the last successful transfer.</summary>
        public TimeSpan LockAfter = TimeSpan.FromHours(72);
        public int UsedSectors = 1024, FreeSectors = 3072, LastDocument = 1;
        /// <summary>
        /// The modem's settings block (offsets 0x40-0x7F): flags (2), address, gateway, mask, DNS1,
        /// DNS2 (4 each), acquirer address (4), acquirer name (30), acquirer port (2), statistics
        /// server address (4) and port (2); ports low byte first.
        /// </summary>
        public byte[] ModemBlock = bytes(w => {
            w.Write((ushort)0);
            foreach (var a in new[] { "10.0.2.50", "10.0.2.1", "255.255.255.0", "10.0.2.1", "10.0.2.2", "127.0.0.1" })
                w.Write(System.Net.IPAddress.Parse(a).GetAddressBytes());
            w.Write(new byte[30]);
            w.Write((ushort)5000);
            w.Write(System.Net.IPAddress.Parse("127.0.0.1").GetAddressBytes());
            w.Write((ushort)5001);
        });
        public byte[] Mac = { 0x02, 0x00, 0x00, 0x12, 0x34, 0x5A };

        int seconds_to_lock { get { return (int)(LastLink + LockAfter - Now).TotalSeconds; } }

        static string tlv(int tag, byte[] value)
        {
            return "MDMD" + tag.ToString("X2") + value.Length.ToString("X2") + BitConverter.ToString(value).Replace("-", "");
        }

        static byte[] bytes(Action<BinaryWriter> write)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms))
                write(w);
            return ms.ToArray();
        }

        /// <summary>1 when a tcp connection to the server opens within two seconds, else 0.</summary>
        static byte reachable(string host, int port)
        {
            try {
                using (var client = new System.Net.Sockets.TcpClient())
                    return (byte)(client.ConnectAsync(host, port).Wait(2000) && client.Connected ? 1 : 0);
            } catch (AggregateException) {
                return 0;
            }
        }

        /// <summary>"MDMD" + tag (2 hex) + length (2 hex) + data (hex); the reply has the same layout.</summary>
        IEnumerable<string> mdmd(string r)
        {
            if (r.Length < 8)
                throw new DeviceError("SOFTPARAM");
            int tag = int.Parse(r.Substring(4, 2), NumberStyles.HexNumber);
            int length = int.Parse(r.Substring(6, 2), NumberStyles.HexNumber);
            if (r.Length != 8 + 2 * length)
                throw new DeviceError("SOFTPARAM");
            var data = Enumerable.Range(0, length).Select(i => byte.Parse(r.Substring(8 + 2 * i, 2), NumberStyles.HexNumber)).ToArray();
            switch (tag) {
                case 0x26:
                    // 36 bytes; with the modem's network block 68; on a КЛЭФ device the MAC
                    // comes between them (74).
                    return new[] { tlv(0x46, bytes(w => {
                        foreach (var part in new uint[] { 0x4D4F4445, 0x4D000000, 0, uint.Parse(FactoryNumber) })
                            w.Write(part);
                        w.Write(0x00010001u);
                        w.Write(0x00020002u);
                        w.Write(0x0003001Fu);
                        w.Write(0u);
                        w.Write(0u);
                        if (Options.Contains("klef"))
                            w.Write(Mac);
                        // address, mask, gateway, DNS1, DNS2, then the two servers with their ports
                        foreach (var ofs in new[] { 2, 10, 6, 14, 18, 22 })
                            w.Write(ModemBlock, ofs, 4);
                        w.Write(ModemBlock, 56, 2);
                        w.Write(ModemBlock, 58, 6);
                    })) };
                case 0x29:
                    if (length != 2 || data[0] != 0x40 || data[1] != 0x40)
                        throw new DeviceError("SOFTPARAM");
                    return new[] { tlv(0x49, ModemBlock) };
                case 0x2A:
                    if (length != 65 || data[0] != 0x40)
                        throw new DeviceError("SOFTPARAM");
                    ModemBlock = data.Skip(1).ToArray();
                    return new[] { tlv(0x42, new byte[] { 1 }) };
                case 0x23:
                    if (length != 1)
                        throw new DeviceError("SOFTPARAM");
                    if (data[0] == 0xBB) {
                        // Sends one waiting document to the server.
                        if (QueuedZ > 0) QueuedZ--;
                        else if (QueuedChecks > 0) QueuedChecks--;
                        else if (QueuedService > 0) QueuedService--;
                        LastLink = Now;
                    } else if (data[0] == 0xFE) {
                        // The acquirer: by name (0x5A) when flag 2 says so, else by address (0x56).
                        var by_name = (BitConverter.ToUInt16(ModemBlock, 0) & 2) != 0;
                        var host = by_name ? Encoding.ASCII.GetString(ModemBlock, 26, 30).TrimEnd('\0', ' ') : new System.Net.IPAddress(ModemBlock.Skip(22).Take(4).ToArray()).ToString();
                        return new[] { tlv(0x42, new byte[] { reachable(host, BitConverter.ToUInt16(ModemBlock, 56)) }) };
                    } else if (data[0] >= 0xFD) {
                        // The statistics server (0x7A, port 0x7E), checked (FF) or sent to (FD).
                        var host = new System.Net.IPAddress(ModemBlock.Skip(58).Take(4).ToArray()).ToString();
                        return new[] { tlv(0x42, new byte[] { reachable(host, BitConverter.ToUInt16(ModemBlock, 62)) }) };
                    } else
                        throw new DeviceError("SOFTPARAM");
                    return new[] { tlv(0x42, new byte[] { 1 }) };
                case 0x27:
                    if (!Options.Contains("klef"))
                        throw new DeviceError("SOFTPARAM");
                    return new[] { tlv(0x47, bytes(w => {
                        foreach (var v in new[] { QueuedZ + QueuedChecks + QueuedService, QueuedChecks, QueuedService, QueuedZ, UsedSectors, FreeSectors, LastDocument })
                            w.Write(v);
                        w.Write(Encoding.ASCII.GetBytes(LastLink.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)));
                        w.Write(seconds_to_lock);
                        w.Write(0);
                    })) };
                case 0x28:
                    if (length != 1)
                        throw new DeviceError("SOFTPARAM");
                    if (data[0] == 0xFF)
                        return new[] { tlv(0x48, bytes(w => {
                            w.Write(QueuedZ + QueuedChecks + QueuedService);
                            w.Write(Encoding.ASCII.GetBytes(LastLink.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)));
                            w.Write(seconds_to_lock);
                        })) };
                    var counts = new[] { QueuedZ, QueuedChecks, QueuedService, 0, 0, 0 };
                    if (data[0] >= counts.Length)
                        throw new DeviceError("SOFTPARAM");
                    return new[] { tlv(0x48, BitConverter.GetBytes(counts[data[0]])) };
                default:
                    throw new DeviceError("SOFTPARAM");
            }
        }
    }
}
