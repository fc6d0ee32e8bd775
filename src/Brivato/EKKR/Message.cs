/*
 * Holds the protocol framing bytes and the CRC shared by request and response messages.
 */
namespace Brivato.EKKR
{
    public abstract class Message
    {
        internal const byte StartByte = 253;
        internal const byte StopByte = 254;

        /// <summary>
        /// Folds each byte of data[ofs .. ofs+len) into a 16-bit CRC that starts at 0, so a len of
        /// 0 returns 0.
        /// </summary>
        public static ushort ComputeCRC(byte[] data, int ofs, int len) {
            ushort crc = 0;
            for (int i = ofs; i < ofs + len; i++) {
                crc ^= data[i];
                var tmp = (ushort)((crc ^ (crc << 4)) & 255);
                crc = (ushort)((crc >> 8) ^ (tmp << 8) ^ (tmp << 3) ^ (tmp >> 4));
            }
            return crc;
        }

        /// <summary>
        /// Two start bytes followed by four stop bytes.
        /// </summary>
        public static readonly byte[] EmptyPacket = new byte[] { StartByte, StartByte, StopByte, StopByte, StopByte, StopByte };

    }
}
