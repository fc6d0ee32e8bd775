// The ПТКС (money transfer) part of the register's stand-in (see Emulator.cs): the payee table,
// the transfer commands and their report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EkkrEmulator
{
    public partial class Device
    {
        /// <summary>The payees by code: name, tax code, bank code, bank name, account, payment details.</summary>
        public readonly SortedDictionary<int, string[]> Payees = new SortedDictionary<int, string[]>();
        public int Transfers;
        /// <summary>Sums of the transfers and their fees, in kopecks.</summary>
        public long TransfersSum, TransfersFees;
        string[] transfer_id, transfer_payer;

        /// <summary>count fields, each its length in two digits and its text, from pos on.</summary>
        static string[] lv_fields(string r, int pos, int count)
        {
            var result = new string[count];
            for (int i = 0; i < count; i++) {
                int length;
                if (pos + 2 > r.Length || !int.TryParse(r.Substring(pos, 2), out length) || pos + 2 + length > r.Length)
                    throw new DeviceError("SOFTPARAM");
                result[i] = r.Substring(pos + 2, length);
                pos += 2 + length;
            }
            if (pos != r.Length)
                throw new DeviceError("SOFTPARAM");
            return result;
        }

        void register_ptks()
        {
            Add("PRGT", r => {
                int n;
                if (r.Length != 9 || !int.TryParse(r.Substring(4), out n))
                    throw new DeviceError("SOFTPARAM");
                if (n < 1 || n > Payees.Count)
                    return new[] { "PRGT000000000" };
                var payee = Payees.ElementAt(n - 1);
                return new[] { "PRGT" + payee.Key.ToString("D9") + string.Concat(payee.Value.Select(f => f.Length.ToString("D2") + f)) };
            });
            Add("PRPR", r => {
                int code;
                if (r.Length < 13 || !int.TryParse(r.Substring(4, 9), out code) || code == 0)
                    throw new DeviceError("SOFTPARAM");
                var fields = lv_fields(r, 13, 6);
                if (fields.All(f => f == ""))
                    Payees.Remove(code);
                else
                    Payees[code] = fields;
                return done(r);
            });
            Add("PPRE", r => { transfer_id = lv_fields(r, 4, 5); return done(r); });
            Add("PSPR", r => { transfer_payer = lv_fields(r, 4, 4); return done(r); });
            Add("PSUM", r => {
                int payee;
                long sum, fee;
                if (r.Length < 38 || !int.TryParse(r.Substring(4, 9), out payee) || !long.TryParse(r.Substring(13, 9), out sum)
                    || !long.TryParse(r.Substring(25, 9), out fee) || !Payees.ContainsKey(payee) || sum == 0 || transfer_id == null || transfer_payer == null)
                    throw new DeviceError("SOFTPARAM");
                var details = lv_fields(r, 38, 3);
                OpenShift();
                Transfers++;
                TransfersSum += sum;
                TransfersFees += fee;
                transfer_id = transfer_payer = null;
                return print("ПЕРЕКАЗ " + Payees[payee][0], details[0], "СУМА " + (sum / 100m).ToString("0.00", CultureInfo.InvariantCulture));
            });
            Add("PRZV", r => print("ПЕРЕКАЗІВ " + Transfers, "СУМА " + (TransfersSum / 100m).ToString("0.00", CultureInfo.InvariantCulture),
                "КОМІСІЯ " + (TransfersFees / 100m).ToString("0.00", CultureInfo.InvariantCulture)));
        }
    }
}
