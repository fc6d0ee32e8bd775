// The register's tax table and registration data as the stand-in keeps them (see Emulator.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EkkrEmulator
{
    public partial class Device
    {
        public class TaxScheme
        {
            public int Kind;
            /// <summary>In 10^-8 of a percent, or of a money unit for the per-unit kinds.</summary>
            public long Value;
            public string Name = "";
            public DateTime Programmed;
        }

        const string letters = "АБВГДЕЖЗ";
        /// <summary>The tax schemes by letter.</summary>
        public readonly Dictionary<char, TaxScheme> Taxes = new Dictionary<char, TaxScheme>();
        public string OwnerCode = "";
        public readonly List<string> Address = new List<string>();
        /// <summary>The logo's rows as 108 hex digits each; null while there is no logo.</summary>
        public List<string> Logo;
        readonly SortedDictionary<int, string> logo_rows = new SortedDictionary<int, string>();

        public readonly string[] Header = { "", "", "", "" }, Footer = { "", "", "", "" };
        public readonly string[] PaymentNames = { "ГОТІВКА", "КАРТКА", "КРЕДИТ", "СЕРТИФІКАТ" };
        public DateTime ServiceLimit = DateTime.Today.AddYears(1);
        public string MoneyUnit = "грн";

        /// <summary>"CODE{n}" reads line n of lines, "CODE{n}" + width characters sets it.</summary>
        Func<string, IEnumerable<string>> text_lines(string[] lines, int first, int width)
        {
            return r => {
                int n;
                if (r.Length < 5 || !int.TryParse(r.Substring(4, 1), out n) || n < first || n >= first + lines.Length
                    || (r.Length != 5 && r.Length != 5 + width))
                    throw new DeviceError("SOFTPARAM");
                if (r.Length == 5)
                    return new[] { r + lines[n - first].PadRight(width) };
                lines[n - first] = r.Substring(5).TrimEnd();
                return done(r);
            };
        }

        /// <summary>"old" must be the password now in force (blank while there is none).</summary>
        static string change_password(string current, string r, int ofs, string refusal)
        {
            if (r.Length != ofs + 20)
                throw new DeviceError("SOFTPARAM");
            if (r.Substring(ofs, 10).TrimEnd() != (current ?? ""))
                throw new DeviceError(refusal);
            var new_password = r.Substring(ofs + 10).TrimEnd();
            return new_password == "" ? null : new_password;
        }

        partial void register_settings()
        {
            Add("HEAD", text_lines(Header, 1, 43));
            Add("BOTM", text_lines(Footer, 1, 43));
            Add("CHFO", text_lines(PaymentNames, 0, 16));
            Add("DLIM", r => {
                if (r.Length == 4)
                    return new[] { "DLIM" + ServiceLimit.ToString("yyyyMMdd", CultureInfo.InvariantCulture) };
                DateTime limit;
                if (!DateTime.TryParseExact(r.Substring(4), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out limit) || limit < Now.Date)
                    throw new DeviceError("SOFTPARAM");
                ServiceLimit = limit;
                return done(r);
            });
            Add("CVAL", r => {
                if (r.Length == 4)
                    return new[] { "CVAL" + MoneyUnit.PadRight(5) };
                if (r.Length != 9 || r.Substring(4).Trim() == "")
                    throw new DeviceError("SOFTPARAM");
                MoneyUnit = r.Substring(4).TrimEnd();
                return done(r);
            });
            Add("SPAS", r => {
                if (r.Length < 5 || (r[4] != '0' && r[4] != '1'))
                    throw new DeviceError("SOFTPARAM");
                if (r[4] == '0')
                    CashierPassword = change_password(CashierPassword, r, 5, "SOFTUPAS");
                else
                    ServicePassword = change_password(ServicePassword, r, 5, "SOFTUPAS");
                return done(r);
            });
            Add("CTPW", r => { TechPassword = change_password(TechPassword, r, 4, "SOFTTHPAS"); return done(r); });
            Taxes['А'] = new TaxScheme { Kind = 0, Value = 2000000000, Name = "ПДВ", Programmed = Now.Date.AddDays(-30) };
            Add("CNAL", r => {
                var t = tax(r, false);
                return new[] { "CNAL" + r[4] + t.Kind + t.Value.ToString("D10") + t.Programmed.ToString("yyyyMMdd", CultureInfo.InvariantCulture) };
            });
            Add("CNAM", r => new[] { "CNAM" + r[4] + tax(r, false).Name.PadRight(19) });
            Add("NALG", r => {
                tax(r, true);
                int kind;
                if (r.Length < 6 || !int.TryParse(r.Substring(5, 1), out kind) || kind > 4 || r.Length != (kind < 3 ? 10 : 16))
                    throw new DeviceError("SOFTPARAM");
                var value = long.Parse(r.Substring(6)) * (kind < 3 ? 1000000 : 1);
                TaxScheme t;
                if (Taxes.TryGetValue(r[4], out t) && t.Kind == kind && t.Value == value)
                    throw new DeviceError("SOFTREPL");
                Taxes[r[4]] = new TaxScheme { Kind = kind, Value = value, Name = t?.Name ?? "", Programmed = Now };
                return done(r);
            });
            Add("NNAM", r => {
                var t = tax(r, false);
                if (r.Length != 24)
                    throw new DeviceError("SOFTPARAM");
                t.Name = r.Substring(5).TrimEnd();
                return done(r);
            });
            Add("LUPC", r => {
                int row;
                if (r.Length != 4 + 3 + 108 || !int.TryParse(r.Substring(4, 3), out row) || row < 1 || row > 192
                    || r.Substring(7).Any(c => !Uri.IsHexDigit(c)))
                    throw new DeviceError("SOFTPARAM");
                logo_rows[row] = r.Substring(7);
                return done(r);
            });
            Add("AUPC", r => {
                int rows;
                if (r.Length != 7 || !int.TryParse(r.Substring(4), out rows))
                    throw new DeviceError("SOFTPARAM");
                if (rows == 0)
                    Logo = null;
                else if (logo_rows.Count != rows || logo_rows.Keys.Last() != rows) {
                    logo_rows.Clear();
                    throw new DeviceError("SOFTPARAM");
                } else
                    Logo = logo_rows.Values.ToList();
                logo_rows.Clear();
                return done(r);
            });
            Add("INSP", r => {
                var old_layout = Model == "M301";
                var rest = r.Length - 36;
                if (old_layout ? rest != 36 : rest != 36 && (rest <= 0 || rest % 43 != 0))
                    throw new DeviceError("SOFTPARAM");
                FiscalNumber = r.Substring(4, 10).Trim();
                OwnerCode = r.Substring(14, 10).Trim();
                Inn = r.Substring(24, 12).Trim();
                Address.Clear();
                var width = old_layout ? 18 : rest == 36 ? 36 : 43;
                for (int i = 36; i < r.Length; i += width)
                    Address.Add(r.Substring(i, width).Trim());
                return print(new[] { "РЕЄСТРАЦІЯ", FiscalNumber, Inn }.Concat(Address).ToArray());
            });
        }

        /// <summary>The scheme of the letter after the code; a letter without one is SOFTNOTAV.</summary>
        TaxScheme tax(string r, bool may_be_new)
        {
            if (r.Length < 5 || letters.IndexOf(r[4]) < 0)
                throw new DeviceError("SOFTPARAM");
            TaxScheme t;
            if (!Taxes.TryGetValue(r[4], out t) && !may_be_new)
                throw new DeviceError("SOFTNOTAV");
            return t;
        }
    }
}
