// Reports, cash in and out, the display settings and tcp/ip access of the stand-in (see Emulator.cs).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EkkrEmulator
{
    public partial class Device
    {
        public string IdleText = "";
        public int Brightness = 4;
        public bool TcpAccess;
        public int TcpAccessPort = 4545;

        partial void register_operations()
        {
            Add("FIRP", r => {
                DateTime from, to;
                if (r.Length != 21 || (r[4] != '0' && r[4] != '1')
                    || !DateTime.TryParseExact(r.Substring(5, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                    || !DateTime.TryParseExact(r.Substring(13, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out to)
                    || from > to)
                    throw new DeviceError("SOFTPARAM");
                return print("ПЕРІОДИЧНИЙ ЗВІТ " + r.Substring(5, 8) + "-" + r.Substring(13, 8));
            });
            Add("FIRN", r => {
                int from, to;
                if (r.Length != 13 || (r[4] != '0' && r[4] != '1') || !int.TryParse(r.Substring(5, 4), out from)
                    || !int.TryParse(r.Substring(9, 4), out to) || from < 1 || from > to || to > ZNumber)
                    throw new DeviceError("SOFTPARAM");
                return print("ПЕРІОДИЧНИЙ ЗВІТ Z" + from + "-Z" + to);
            });
            Add("CAIO", r => {
                long amount;
                if (r.Length != 15 || (r[4] != '0' && r[4] != '1') || !long.TryParse(r.Substring(5), out amount) || amount == 0)
                    throw new DeviceError("SOFTPARAM");
                if (r[4] == '1' && amount > Cash)
                    throw new DeviceError("SOFTNEED");
                Cash += r[4] == '0' ? amount : -amount;
                QueuedService++;
                journal_cash(r[4] == '1', amount);
                return print((r[4] == '0' ? "СЛУЖБОВЕ ВНЕСЕННЯ " : "СЛУЖБОВА ВИДАЧА ") + (amount / 100m).ToString("0.00", CultureInfo.InvariantCulture));
            });
            Add("DISP", r => {
                if (r.Length == 4)
                    return new[] { "DISP" + IdleText.PadRight(20) };
                if (r.Length != 24)
                    throw new DeviceError("SOFTPARAM");
                IdleText = r.Substring(4).TrimEnd();
                return done(r);
            });
            Add("DIsp", r => {
                if (r.Length == 4)
                    return new[] { "DIsp" + Brightness };
                int level;
                if (r.Length != 5 || !int.TryParse(r.Substring(4), out level) || level < 1 || level > 8)
                    throw new DeviceError("SOFTPARAM");
                Brightness = level;
                return done(r);
            });
        }
    }
}
