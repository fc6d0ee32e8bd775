// Receipts, the customer display and the passwords of the register's stand-in (see Emulator.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace EkkrEmulator
{
    public partial class Device
    {
        public bool ReceiptOpen;
        public readonly List<string> ReceiptItems = new List<string>();
        /// <summary>The day's takings, in kopecks.</summary>
        public long DayTotal;
        public string DisplayText = "";
        public string ServicePassword, TechPassword;
        public bool Personalized;

        partial void register_receipts()
        {
            Add("CANC", r => { ReceiptOpen = false; ReceiptItems.Clear(); return done(r); });
            Add("BCHN", r => { ReceiptOpen = true; ReceiptItems.Clear(); sales = returns = lines_in_receipt = 0; return done(r); });
            // PREP also opens a receipt when no BCHN came before it.
            Add("PREP", r => {
                if (!ReceiptOpen) { ReceiptOpen = true; ReceiptItems.Clear(); sales = returns = lines_in_receipt = 0; }
                return done(r);
            });
            // Mode 0 sells with FISC and returns with BFIS, mode 2 with FICD and BFCD.
            Add("FISC", r => item(r, ArmoMode != 2, 12, false));
            Add("BFIS", r => item(r, ArmoMode != 2, 12, true));
            Add("FICD", r => item(r, ArmoMode == 2, 24, false));
            Add("BFCD", r => item(r, ArmoMode == 2, 24, true));
            Add("TEXT", r => { open_receipt(); ReceiptItems.Add(r.Substring(7).Trim()); return done(r); });
            Add("PCOD", r => { open_receipt(); ReceiptItems.Add("ШТРИХКОД " + r.Substring(6)); return done(r); });
            Add("NLPR", r => { open_receipt(); return done(r); });
            Add("PSDT", r => { open_receipt(); CardPayments.Add(r.Substring(4)); ReceiptItems.Add("ОПЛАТА КАРТКОЮ"); return done(r); });
            Add("COMP", r => {
                open_receipt();
                if (r.Length != 4 + 6 * 10)
                    throw new DeviceError("SOFTPARAM");
                var fields = Enumerable.Range(0, 6).Select(i => long.Parse(r.Substring(4 + 10 * i, 10))).ToArray();
                var paid = fields.Skip(2).Sum();
                if (lines_in_receipt == 0 || fields[0] != sales || fields[1] != returns || paid < sales - returns)
                    throw new DeviceError("SOFTPARAM");
                OpenShift();
                Receipts++;
                QueuedChecks++;
                DayTotal += sales - returns;
                // The change goes back from the drawer; a refund is paid out of it.
                Cash += fields[5] - (paid - (sales - returns));
                ReceiptOpen = false;
                journal_receipt(ReceiptItems, sales - returns);
                var lines = new List<string> { "ЧЕК N" + Receipts };
                lines.AddRange(ReceiptItems);
                lines.Add("СУМА " + ((sales - returns) / 100m).ToString("0.00"));
                ReceiptItems.Clear();
                return print(lines.ToArray());
            });
            Add("ARMO", r => {
                int mode;
                if (r.Length != 5 || !int.TryParse(r.Substring(4), out mode) || mode > 2)
                    throw new DeviceError("SOFTPARAM");
                if (ShiftOpen)
                    throw new DeviceError("SOFTNREP");
                ArmoMode = mode;
                return done(r);
            });
            Add("DISp", r => { DisplayText = r.Length > 4 ? r.Substring(5) : ""; return done(r); });
            Add("cusp", r => { CashierPassword = ServicePassword = TechPassword = null; return done(r); });
        }

        void open_receipt()
        {
            if (!ReceiptOpen)
                throw new DeviceError("SOFTPARAM");
        }

        long sales, returns;
        int lines_in_receipt;
        /// <summary>The PSDT lines of card payments, after the code.</summary>
        public readonly List<string> CardPayments = new List<string>();

        /// <summary>
        /// An item line, which must fit the article table mode: the name, its amount in kopecks
        /// (D9), then, at the end of the fixed fields, the discount or surcharge (sign, 13
        /// characters of text, kopecks D9).
        /// </summary>
        IEnumerable<string> item(string r, bool mode_fits, int name_length, bool is_return)
        {
            open_receipt();
            if (!mode_fits)
                throw new DeviceError("SOFTARTMODE");
            var discount_at = name_length == 12 ? 93 : 65;
            long amount, discount;
            if (r.Length < discount_at + 23 || !long.TryParse(r.Substring(4 + name_length, 9), out amount)
                || (r[discount_at] != '-' && r[discount_at] != '+') || !long.TryParse(r.Substring(discount_at + 14, 9), out discount))
                throw new DeviceError("SOFTPARAM");
            var net = amount + (r[discount_at] == '-' ? -discount : discount);
            if (is_return) returns += net; else sales += net;
            lines_in_receipt++;
            ReceiptItems.Add((is_return ? "ПОВЕРНЕННЯ " : "") + r.Substring(4, name_length).Trim() + " " + (net / 100m).ToString("0.00"));
            return done(r);
        }
    }
}
