// The register's state kept by the stand-in (see Emulator.cs): each command reads and changes it,
// so what one command sets, the next reads back.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EkkrEmulator
{
    /// <summary>An error code that the register sends instead of DONE.</summary>
    public class DeviceError : Exception
    {
        public DeviceError(string code) : base(code) { }
    }

    public partial class Device
    {
        readonly Dictionary<string, Func<string, IEnumerable<string>>> commands = new Dictionary<string, Func<string, IEnumerable<string>>>();
        /// <summary>Optional command families this device supports (fuel, currency, klef, ptks, modem …).</summary>
        public readonly HashSet<string> Options = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public TimeSpan ClockOffset;
        public DateTime Now { get { return DateTime.Now + ClockOffset; } }
        public string CashierName = "";
        /// <summary>Cashier password; null while none is set.</summary>
        public string CashierPassword;

        public Device(params string[] options)
        {
            foreach (var o in options) Options.Add(o);
            commands["SYNC"] = r => r.Length > 4 ? new[] { r } : new string[0];
            commands["UPAS"] = r => {
                if (r.Length < 14) throw new DeviceError("SOFTPARAM");
                if (CashierPassword != null && r.Substring(4, 10).TrimEnd() != CashierPassword)
                    throw new DeviceError("SOFTUPAS");
                CashierName = r.Substring(14).Trim();
                return new string[0];
            };
            commands["GETD"] = r => new[] { "GETD" + Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) };
            commands["CTIM"] = r => {
                DateTime t;
                if (!DateTime.TryParseExact(r.Substring(4), "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
                    throw new DeviceError("SOFTPARAM");
                ClockOffset = Now.Date + t.TimeOfDay - DateTime.Now;
                return new string[0];
            };
            register_more();
        }

        /// <summary>Later command families add their handlers here.</summary>
        partial void register_more();

        public void Add(string code, Func<string, IEnumerable<string>> handler)
        {
            commands[code] = handler;
        }

        /// <summary>The frames after WAIT and before READY: data frames and DONE, or an error code.</summary>
        public IList<string> Execute(string request)
        {
            lock (this) {
                Func<string, IEnumerable<string>> handler;
                if (!commands.TryGetValue(request.Substring(0, 4), out handler))
                    return new[] { "SOFTCOMMAN" };
                try {
                    var reply = new List<string>(handler(request));
                    reply.Add("DONE");
                    return reply;
                } catch (DeviceError e) {
                    return new[] { e.Message };
                }
            }
        }
    }
}
