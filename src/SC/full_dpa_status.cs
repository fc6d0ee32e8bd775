/*
 * Parses a tag 0x47 TLV answer into package, receipt and report counters, sector usage, a
 * timestamp and H_SEC, each read at a fixed offset in its value bytes. The constructor sets every
 * property once, and they have no public setters.
 */
using System;
using System.Linq;
using System.Text;

namespace SC
{
    class full_dpa_status
    {
        public full_dpa_status(TLV answer) {
            // Other tags, or lengths other than 50 and 52, throw. Only bytes 0 to 45 are read, so
            // any bytes after them are ignored.
            if (answer.Tag != 0x47 || (answer.Length != 50 && answer.Length != 52)) { 
                throw new BadMDMDAnswerException();
            }
            // BitConverter reads in the host machine's byte order.
            TOTAL_PKG = BitConverter.ToInt32(answer.Value, 0);
            TOTAL_CHK = BitConverter.ToInt32(answer.Value, 4);
            TOTAL_SDOC = BitConverter.ToInt32(answer.Value, 8);
            TOTAL_ZRREP = BitConverter.ToInt32(answer.Value, 12);
            // A negative count is clamped, so -3 becomes 0.
            USE_SECTOR = Math.Max(0, BitConverter.ToInt32(answer.Value, 16));
            FREE_SECTOR = BitConverter.ToInt32(answer.Value, 20);
            LAST_DI = BitConverter.ToInt32(answer.Value, 24);
            // The 14 ASCII characters at bytes 28 to 41 must match the format exactly, or
            // ParseExact throws a FormatException.
            LNK_TIME = DateTime.ParseExact(Encoding.ASCII.GetString(answer.Value, 28, 14), "yyyyMMddHHmmss",
                System.Globalization.CultureInfo.InvariantCulture);
            H_SEC = BitConverter.ToInt32(answer.Value, 42);
        }
        public int TOTAL_PKG {get; private set;}
        public int TOTAL_ZRREP { get; private set; }
        public int TOTAL_CHK { get; private set; }
        public int TOTAL_SDOC { get; private set; }
        public int USE_SECTOR { get; private set; }
        public int FREE_SECTOR { get; private set; }
        public int LAST_DI { get; private set; }
        public DateTime LNK_TIME { get; private set; }
        public int H_SEC { get; private set; }

    }
}
