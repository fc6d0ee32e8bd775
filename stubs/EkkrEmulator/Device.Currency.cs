// The currency exchange part of the register's stand-in (see Emulator.cs): the currency table,
// rates and cross rates, and the exchange, service and totals documents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EkkrEmulator
{
    public partial class Device
    {
        public class CurrencySlot
        {
            public int Code;
            public string Letters, Name;
        }

        /// <summary>The currency table by slot (1-32).</summary>
        public SortedDictionary<int, CurrencySlot> Currencies = new SortedDictionary<int, CurrencySlot>();
        SortedDictionary<int, CurrencySlot> currencies_pending;
        /// <summary>Buy, sale and regulator rates by currency code, in 10^-8.</summary>
        public readonly Dictionary<int, long[]> Rates = new Dictionary<int, long[]>();
        public readonly Dictionary<Tuple<int, int>, long> CrossRates = new Dictionary<Tuple<int, int>, long>();
        /// <summary>Currency in the drawer by code, in hundredths.</summary>
        public readonly Dictionary<int, long> CurrencyCash = new Dictionary<int, long>();
        public int ExchangeReceipts, CurrencyServiceDocuments, TotalsDocuments;
        List<string> service_document, totals_document;

        bool programmed(int code)
        {
            return Currencies.Values.Any(c => c.Code == code);
        }

        static int number(string r, int ofs, int length)
        {
            int n;
            if (r.Length < ofs + length || !int.TryParse(r.Substring(ofs, length), out n))
                throw new DeviceError("SOFTPARAM");
            return n;
        }

        static long amount(string r, int ofs, int length)
        {
            long n;
            if (r.Length < ofs + length || !long.TryParse(r.Substring(ofs, length), out n))
                throw new DeviceError("SOFTPARAM");
            return n;
        }

        /// <summary>Rates can't change while a business day is open.</summary>
        void rates_may_change()
        {
            if (ShiftOpen)
                throw new DeviceError("SOFTPROTOC");
        }

        void register_currency()
        {
            Add("VCPG", r => {
                CurrencySlot c;
                if (!Currencies.TryGetValue(number(r, 4, 2), out c))
                    throw new DeviceError("SOFTNOTAV");
                return new[] { "VCPG" + r.Substring(4, 2) + c.Code.ToString("D3") + c.Letters.PadRight(3) + c.Name.PadRight(32) };
            });
            Add("VCPB", r => { currencies_pending = new SortedDictionary<int, CurrencySlot>(Currencies); return done(r); });
            Add("VCPC", r => {
                if (currencies_pending == null || r.Length != 4 + 2 + 3 + 3 + 32)
                    throw new DeviceError("SOFTPARAM");
                var slot = number(r, 4, 2);
                if (slot < 1 || slot > 32)
                    throw new DeviceError("SOFTPARAM");
                currencies_pending[slot] = new CurrencySlot { Code = number(r, 6, 3), Letters = r.Substring(9, 3).Trim(), Name = r.Substring(12).TrimEnd() };
                return done(r);
            });
            Add("VCPD", r => {
                if (currencies_pending == null)
                    throw new DeviceError("SOFTPARAM");
                currencies_pending.Remove(number(r, 4, 2));
                return done(r);
            });
            Add("VCPE", r => {
                if (currencies_pending == null)
                    throw new DeviceError("SOFTPARAM");
                Currencies = currencies_pending;
                currencies_pending = null;
                return done(r);
            });
            Add("CVLG", r => {
                if (r.Length == 8 && r[4] == '1') {
                    var code = number(r, 5, 3);
                    if (!programmed(code))
                        throw new DeviceError("SOFTNOTAV");
                    long[] rates;
                    Rates.TryGetValue(code, out rates);
                    return new[] { r + string.Concat((rates ?? new long[3]).Select(v => v.ToString("D12"))) };
                }
                if (r.Length == 11 && r[4] == '2') {
                    int c1 = number(r, 5, 3), c2 = number(r, 8, 3);
                    if (!programmed(c1) || !programmed(c2))
                        throw new DeviceError("SOFTNOTAV");
                    long rate;
                    CrossRates.TryGetValue(Tuple.Create(c1, c2), out rate);
                    return new[] { r + rate.ToString("D12") };
                }
                throw new DeviceError("SOFTPARAM");
            });
            Add("CVLP", r => {
                if (r.Length == 8 + 36 && r[4] == '1') {
                    var code = number(r, 5, 3);
                    if (!programmed(code))
                        throw new DeviceError("SOFTPARAM");
                    rates_may_change();
                    Rates[code] = new[] { amount(r, 8, 12), amount(r, 20, 12), amount(r, 32, 12) };
                    return done(r);
                }
                if (r.Length == 11 + 12 && r[4] == '2') {
                    int c1 = number(r, 5, 3), c2 = number(r, 8, 3);
                    if (!programmed(c1) || !programmed(c2) || c1 == c2)
                        throw new DeviceError("SOFTPARAM");
                    rates_may_change();
                    CrossRates[Tuple.Create(c1, c2)] = amount(r, 11, 12);
                    return done(r);
                }
                throw new DeviceError("SOFTPARAM");
            });
            Add("VLOP", r => {
                if (r.Length != 4 + 1 + 3 + 3 + 12 + 12)
                    throw new DeviceError("SOFTPARAM");
                int op = number(r, 4, 1), code = number(r, 5, 3), code2 = number(r, 8, 3);
                long sum = amount(r, 11, 12), rate = amount(r, 23, 12);
                if (!programmed(code) || (op == 6) != (code2 != 0) || (code2 != 0 && !programmed(code2)) || sum == 0 || rate == 0)
                    throw new DeviceError("SOFTPARAM");
                var hryvnias = (long)Math.Round(sum * (decimal)rate / 100000000m);
                long held;
                CurrencyCash.TryGetValue(code, out held);
                if (op == 2 && held < sum)
                    throw new DeviceError("SOFTNEED");
                CurrencyCash[code] = held + (op == 2 ? -sum : sum);
                OpenShift();
                ExchangeReceipts++;
                return print("ОБМІН ВАЛЮТ " + code + " " + (sum / 100m).ToString("0.00", CultureInfo.InvariantCulture),
                    "ГРН " + (hryvnias / 100m).ToString("0.00", CultureInfo.InvariantCulture));
            });
            Add("SVOB", r => { service_document = new List<string>(); return done(r); });
            Add("SVOP", r => {
                if (service_document == null || r.Length != 4 + 3 + 1 + 12)
                    throw new DeviceError("SOFTPARAM");
                int code = number(r, 4, 3), direction = number(r, 7, 1);
                long sum = amount(r, 8, 12), held;
                if (!programmed(code) || direction > 1)
                    throw new DeviceError("SOFTPARAM");
                CurrencyCash.TryGetValue(code, out held);
                if (direction == 1 && held < sum)
                    throw new DeviceError("SOFTNEED");
                CurrencyCash[code] = held + (direction == 1 ? -sum : sum);
                service_document.Add((direction == 1 ? "ВИДАЧА " : "ВНЕСЕННЯ ") + code + " " + (sum / 100m).ToString("0.00", CultureInfo.InvariantCulture));
                return done(r);
            });
            Add("SVOE", r => {
                if (service_document == null || service_document.Count == 0)
                    throw new DeviceError("SOFTPARAM");
                CurrencyServiceDocuments++;
                var lines = service_document;
                service_document = null;
                return print(lines.ToArray());
            });
            Add("RESB", r => { totals_document = new List<string>(); return done(r); });
            Add("RESP", r => {
                // Kind, code, rate, date, count, both sums; a conversion (6) has its second
                // currency before the sums and its fee after them.
                var op = number(r, 4, 1);
                if (totals_document == null || !(op >= 1 && op <= 4 || op == 6) || !programmed(number(r, 5, 3))
                    || r.Length != 4 + 1 + 3 + 12 + 12 + 4 + 20 + (op == 6 ? 3 + 10 : 0) || op == 6 && !programmed(number(r, 36, 3)))
                    throw new DeviceError("SOFTPARAM");
                totals_document.Add(r.Substring(4));
                return done(r);
            });
            Add("RESE", r => {
                if (totals_document == null || totals_document.Count == 0)
                    throw new DeviceError("SOFTPARAM");
                TotalsDocuments++;
                var lines = new[] { "ПІДСУМКИ ОБМІНУ: " + totals_document.Count };
                totals_document = null;
                return print(lines);
            });
        }
    }
}
