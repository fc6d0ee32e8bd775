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
            Add("BCHN", r => { ReceiptOpen = true; ReceiptItems.Clear(); return done(r); });
            Add("PREP", r => { open_receipt(); return done(r); });
            Add("BFIS", r => item(r, ArmoMode != 2, 12));
            Add("BFCD", r => item(r, ArmoMode == 2, 24));
            Add("COMP", r => {
                open_receipt();
                if (ReceiptItems.Count == 0 || r.Length != 4 + 6 * 10)
                    throw new DeviceError("SOFTPARAM");
                var payments = Enumerable.Range(0, 6).Select(i => long.Parse(r.Substring(4 + 10 * i, 10))).ToArray();
                OpenShift();
                Receipts++;
                QueuedChecks++;
                DayTotal += payments.Sum();
                Cash += payments[0];
                ReceiptOpen = false;
                journal_receipt(ReceiptItems, payments.Sum());
                var lines = new List<string> { "ЧЕК N" + Receipts };
                lines.AddRange(ReceiptItems);
                lines.Add("СУМА " + (payments.Sum() / 100m).ToString("0.00"));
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

        /// <summary>An item line; the command must fit the article table mode.</summary>
        IEnumerable<string> item(string r, bool mode_fits, int name_length)
        {
            open_receipt();
            if (!mode_fits)
                throw new DeviceError("SOFTARTMODE");
            if (r.Length < 4 + name_length)
                throw new DeviceError("SOFTPARAM");
            ReceiptItems.Add(r.Substring(4, name_length).Trim());
            return done(r);
        }
    }
}
