// The fuel station part of the register's stand-in (see Emulator.cs): products, tanks,
// dispensers and nozzles as the console's station writer programs them, their counters, and the
// station reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EkkrEmulator
{
    public partial class Device
    {
        public const int MaxProducts = 12, MaxTanks = 24, MaxDispensers = 8, MaxNozzles = 8;

        public class Product { public string ShortName, FullName, Unit; public int FracDigits; }
        public class Tank { public int Product; public string Taxes; public bool PrintIncomingRemainder; public long Price, LetOut, TakenIn; }
        public class Dispenser { public string Settings; public readonly SortedDictionary<int, Nozzle> Nozzles = new SortedDictionary<int, Nozzle>(); }
        public class Nozzle { public int Tank; public string ProductCode; public bool OpenOrder; public long[] Sums = new long[6]; }

        public readonly SortedDictionary<int, Product> Products = new SortedDictionary<int, Product>();
        public readonly SortedDictionary<int, Tank> Tanks = new SortedDictionary<int, Tank>();
        public readonly SortedDictionary<int, Dispenser> Dispensers = new SortedDictionary<int, Dispenser>();

        const string product_digits = "_123456789ABCDEFGH";

        static int in_range(string r, int ofs, int length, int max, NumberStyles style = NumberStyles.Integer)
        {
            int n;
            if (r.Length < ofs + length || !int.TryParse(r.Substring(ofs, length), style, CultureInfo.InvariantCulture, out n) || n < 1)
                throw new DeviceError("SOFTPARAM");
            if (n > max)
                throw new DeviceError("SOFTPARAM");
            return n;
        }

        /// <summary>The nozzle of the dispenser (D2 at 4) and nozzle (D2 at 6) numbers; null when not set up.</summary>
        Nozzle nozzle_at(string r)
        {
            var d = in_range(r, 4, 2, MaxDispensers);
            var n = in_range(r, 6, 2, MaxNozzles);
            Dispenser dispenser;
            Nozzle nozzle = null;
            if (Dispensers.TryGetValue(d, out dispenser))
                dispenser.Nozzles.TryGetValue(n, out nozzle);
            return nozzle;
        }

        void register_fuel()
        {
            Add("CONf", r => new[] { "CONf1" });
            Add("TRST", r => new[] { "TRST" + string.Concat(Enumerable.Range(1, MaxDispensers).Select(d => Dispensers.ContainsKey(d) ? "0" : "1")) });
            Add("CTRP", r => {
                var d = in_range(r, 4, 2, MaxDispensers);
                Dispenser dispenser;
                return new[] { "CTRP" + d.ToString("D2") + (Dispensers.TryGetValue(d, out dispenser) ? dispenser.Settings : "0000" + "1" + "00" + "1" + "00000000" + "000") };
            });
            Add("CKRP", r => {
                var nozzle = nozzle_at(r);
                return new[] { "CKRP" + (nozzle == null ? 0 : nozzle.Tank).ToString("D2") + (nozzle == null ? "00" : nozzle.ProductCode).PadLeft(18) };
            });
            Add("CREZ", r => {
                var t = in_range(r, 4, 2, MaxTanks);
                Tank tank;
                if (!Tanks.TryGetValue(t, out tank))
                    throw new DeviceError("SOFTACTIVE");
                return new[] { "CREZ" + t.ToString("D2") + product_digits[tank.Product] + tank.Price.ToString("D9") + tank.Taxes.PadRight(8)
                    + tank.LetOut.ToString("D9") + tank.TakenIn.ToString("D9") };
            });
            Add("CVPM", r => {
                var p = in_range(r, 4, 1, MaxProducts, NumberStyles.HexNumber);
                Product product;
                if (!Products.TryGetValue(p, out product))
                    product = new Product { ShortName = "", FullName = "", Unit = "" };
                return new[] { "CVPM" + product.ShortName.PadRight(5) + product.FullName.PadRight(43) + product.FracDigits + product.Unit.PadRight(5) };
            });
            Add("CTRK", r => {
                var d = in_range(r, 4, 2, MaxDispensers);
                Dispenser dispenser;
                Dispensers.TryGetValue(d, out dispenser);
                return new[] { "CTRK" + d.ToString("D2") + "+ " + string.Concat(Enumerable.Range(1, MaxNozzles).Select(n => {
                    Nozzle nozzle = null;
                    if (dispenser != null) dispenser.Nozzles.TryGetValue(n, out nozzle);
                    return nozzle == null ? "-" : nozzle.OpenOrder ? "1" : "000";
                })) };
            });
            Add("CPIS", r => {
                var nozzle = nozzle_at(r);
                return new[] { "CPIS" + string.Concat((nozzle == null ? new long[6] : nozzle.Sums).Select(s => s.ToString("D10"))) };
            });
            Add("VPMM", r => {
                var p = in_range(r, 4, 1, MaxProducts, NumberStyles.HexNumber);
                if (r.Length == 10 && r.Substring(5).Trim() == "") {
                    Products.Remove(p);
                    return done(r);
                }
                if (r.Length != 59)
                    throw new DeviceError("SOFTPARAM");
                Products[p] = new Product { ShortName = r.Substring(5, 5).Trim(), FullName = r.Substring(10, 43).Trim(), FracDigits = r[53] - '0', Unit = r.Substring(54).Trim() };
                return done(r);
            });
            Add("RENA", r => {
                var t = in_range(r, 4, 2, MaxTanks);
                if (r.Length == 6) {
                    Tanks.Remove(t);
                    return done(r);
                }
                var p = product_digits.IndexOf(r[6]);
                if (r.Length < 15 || p < 1 || !Products.ContainsKey(p))
                    throw new DeviceError("SOFTPARAM");
                Tanks[t] = new Tank { Product = p, Taxes = r.Substring(7, 8).Trim(), PrintIncomingRemainder = r.Length > 15 && r[15] == '0' };
                return done(r);
            });
            Add("REST", r => {
                var t = in_range(r, 4, 2, MaxTanks);
                long price;
                if (!Tanks.ContainsKey(t) || r.Length != 15 || !long.TryParse(r.Substring(6), out price))
                    throw new DeviceError("SOFTPARAM");
                Tanks[t].Price = price;
                return done(r);
            });
            Add("TRAD", r => {
                var d = in_range(r, 4, 2, MaxDispensers);
                if (r.Length == 6) {
                    Dispensers.Remove(d);
                    return done(r);
                }
                if (r.Length != 6 + 19)
                    throw new DeviceError("SOFTPARAM");
                Dispensers[d] = new Dispenser { Settings = r.Substring(6) };
                return done(r);
            });
            Add("ASRE", r => {
                var d = in_range(r, 4, 2, MaxDispensers);
                var n = in_range(r, 6, 2, MaxNozzles);
                var t = in_range(r, 8, 2, MaxTanks);
                if (!Dispensers.ContainsKey(d) || !Tanks.ContainsKey(t) || r.Length != 28)
                    throw new DeviceError("SOFTPARAM");
                Dispensers[d].Nozzles[n] = new Nozzle { Tank = t, ProductCode = r.Substring(26) };
                return done(r);
            });
            // A pour: the tank lets the fuel out and the nozzle counts its sum, returned, in the
            // column given.
            Func<string, int, long, long, long> pour = (r, column, ml, kopecks) => {
                var nozzle = nozzle_at(r);
                if (nozzle == null)
                    throw new DeviceError("SOFTACTIVE");
                if (nozzle.OpenOrder)
                    throw new DeviceError("SOFTINUSE");
                var tank = Tanks[nozzle.Tank];
                if (ml == 0 && tank.Price > 0)
                    ml = kopecks * 1000 / tank.Price;
                if (kopecks == 0)
                    kopecks = ml * tank.Price / 1000;
                if (ml <= 0)
                    throw new DeviceError("SOFTPARAM");
                tank.LetOut += ml;
                nozzle.Sums[column] += kopecks;
                return kopecks;
            };
            Add("THPR", r => {
                if (r.Length != 4 + 10 + 4 + 9)
                    throw new DeviceError("SOFTPARAM");
                if (r.Substring(4, 10).TrimEnd() != (TechPassword ?? ""))
                    throw new DeviceError("SOFTTHPAS");
                long ml;
                if (!long.TryParse(r.Substring(18), out ml))
                    throw new DeviceError("SOFTPARAM");
                pour(r.Remove(4, 10), 5, ml, 0);
                return print("ТЕХПРОЛИВ " + (ml / 1000m).ToString("0.000", CultureInfo.InvariantCulture));
            });
            Add("TRGO", r => {
                long ml, kopecks;
                if (r.Length != 4 + 4 + 9 + 10 || !long.TryParse(r.Substring(8, 9), out ml) || !long.TryParse(r.Substring(17), out kopecks))
                    throw new DeviceError("SOFTPARAM");
                kopecks = pour(r, 0, ml, kopecks);
                Cash += kopecks;
                DayTotal += kopecks;
                OpenShift();
                Receipts++;
                QueuedChecks++;
                return print("ЧЕК N" + Receipts, "ПАЛИВО", "СУМА " + (kopecks / 100m).ToString("0.00", CultureInfo.InvariantCulture));
            });
            Add("TTRD", r => {
                var t = in_range(r, 4, 2, MaxTanks);
                long ml;
                if (!Tanks.ContainsKey(t) || r.Length != 15 || !long.TryParse(r.Substring(6), out ml) || ml <= 0)
                    throw new DeviceError("SOFTPARAM");
                Tanks[t].TakenIn += ml;
                return print("ПРИХІД РЕЗЕРВУАР " + t + " " + (ml / 1000m).ToString("0.000", CultureInfo.InvariantCulture));
            });
            Add("emst", r => {
                if (r != "emstEMST")
                    throw new DeviceError("SOFTPARAM");
                foreach (var nozzle in Dispensers.Values.SelectMany(d => d.Nozzles.Values))
                    nozzle.OpenOrder = false;
                return done(r);
            });
            Add("STPR", r => print(new[] { "КОНФІГУРАЦІЯ АЗС" }
                .Concat(Products.Select(p => "ПАЛИВО {0} {1}".FormatWith(p.Key, p.Value.ShortName)))
                .Concat(Tanks.Select(t => "РЕЗЕРВУАР {0} ПАЛИВО {1} ЦІНА {2:0.00}".FormatWith(t.Key, t.Value.Product, t.Value.Price / 100m)))
                .Concat(Dispensers.SelectMany(d => d.Value.Nozzles.Select(n => "ТРК {0} КРАН {1} РЕЗЕРВУАР {2}".FormatWith(d.Key, n.Key, n.Value.Tank))))
                .ToArray()));
            Add("PMZV", r => {
                if (r.Length != 5 || r[4] < '0' || r[4] > '2')
                    throw new DeviceError("SOFTPARAM");
                return print(new[] { "ЗВІТ ПММ " + r[4] }.Concat(Tanks.Select(t => "РЕЗЕРВУАР {0} ВІДПУЩЕНО {1:0.000} ПРИЙНЯТО {2:0.000}"
                    .FormatWith(t.Key, t.Value.LetOut / 1000m, t.Value.TakenIn / 1000m))).ToArray());
            });
        }
    }
}
