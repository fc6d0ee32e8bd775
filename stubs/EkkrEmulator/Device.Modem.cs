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
        /// <summary>The modem's network settings: address, mask, gateway, two DNS servers.</summary>
        public uint[] Network = { 0x3202000A, 0x00FFFFFF, 0x0102000A, 0x0102000A, 0x0202000A };
        public string AcquirerHost = "127.0.0.1", StatisticsHost = "127.0.0.1";
        public ushort AcquirerPort = 5000, StatisticsPort = 5001;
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
                        foreach (var a in Network)
                            w.Write(a);
                        w.Write(System.Net.IPAddress.Parse(AcquirerHost).GetAddressBytes());
                        w.Write(AcquirerPort);
                        w.Write(System.Net.IPAddress.Parse(StatisticsHost).GetAddressBytes());
                        w.Write(StatisticsPort);
                    })) };
                case 0x23:
                    if (length != 1)
                        throw new DeviceError("SOFTPARAM");
                    if (data[0] == 0xBB) {
                        // Sends one waiting document to the server.
                        if (QueuedZ > 0) QueuedZ--;
                        else if (QueuedChecks > 0) QueuedChecks--;
                        else if (QueuedService > 0) QueuedService--;
                        LastLink = Now;
                    } else if (data[0] < 0xFD)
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
