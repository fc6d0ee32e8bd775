// The register's own state and the commands the console's main window sends (see Emulator.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EkkrEmulator
{
    public partial class Device
    {
        public string Model = "M304";
        public string FactoryNumber = "0000012345";
        public string FiscalNumber = "";
        public string Inn = "";
        public string SoftwareVersions = " L v1.25 M v3.31";
        public bool ShiftOpen = true;
        public int ZNumber;
        public DateTime? LastZ;
        public int Receipts;
        public int ArmoMode;
        /// <summary>Cash in the drawer, in kopecks.</summary>
        public long Cash;
        public int DrawerOpened;
        bool zero_z_allowed;
        /// <summary>What the register has printed, line by line.</summary>
        public readonly List<string> Paper = new List<string>();

        static readonly Func<string, IEnumerable<string>> done = r => new string[0];

        partial void register_more()
        {
            var model = Options.FirstOrDefault(o => o.StartsWith("M3"));
            if (model != null)
                Model = model;
            Add("CONF", r => new[] { "CONF" + conf() });
            Add("drel", r => new[] { "drel" + SoftwareVersions });
            Add("ZREP", r => print("X-ОТЧЁТ", "ЧЕКОВ " + Receipts));
            Add("nrep", r => { zero_z_allowed = true; return done(r); });
            Add("NREP", r => {
                if (!ShiftOpen && !zero_z_allowed)
                    throw new DeviceError("SOFTZREPOR");
                zero_z_allowed = false;
                ShiftOpen = false;
                ZNumber++;
                LastZ = Now;
                QueuedZ++;
                journal_z(Receipts);
                var lines = print("Z-ОТЧЁТ N" + ZNumber, "ЧЕКОВ " + Receipts);
                Receipts = 0;
                DayTotal = 0;
                return lines;
            });
            Add("ARTZ", r => print("РЕАЛИЗАЦИЯ АРТИКУЛОВ"));
            Add("DIZV", r => print("СКИДКИ-НАДБАВКИ"));
            Add("HDZV", r => {
                if (r != "HDZV0" && !(r == "HDZV1" && Options.Contains("fuel")))
                    throw new DeviceError("SOFTPARAM");
                return print(r == "HDZV0" ? "ПРОТОКОЛ РЕГИСТРАТОРА" : "КАНАЛЫ СВЯЗИ");
            });
            Add("NULL", r => { OpenShift(); Receipts++; QueuedChecks++; journal_receipt(new string[0], 0); return print("НУЛЕВОЙ ЧЕК"); });
            Add("KASS", r => { DrawerOpened++; return done(r); });
            register_receipts();
            register_settings();
            register_operations();
            register_options();
        }

        partial void register_operations();

        partial void register_receipts();
        partial void register_settings();

        /// <summary>A receipt opens the shift when it is closed.</summary>
        public void OpenShift()
        {
            ShiftOpen = true;
        }

        IEnumerable<string> print(params string[] lines)
        {
            Paper.AddRange(lines);
            Paper.Add(Now.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture));
            return new string[0];
        }

        /// <summary>
        /// The CONF reply after its code: factory number (10), fiscal number (10), ИНН (12),
        /// model (10), last Z-report yyyyMMddHHmmss (14, zeros for none), Z-report number (4),
        /// receipts in the shift (6), ARMO mode (1), cash in kopecks (10), '1' while the shift is
        /// closed, '0' while open (character 77), the logo's rows (3, 000 for none), the currency
        /// documents (4).
        /// </summary>
        string conf()
        {
            return FactoryNumber.PadRight(10).Substring(0, 10)
                + FiscalNumber.PadRight(10).Substring(0, 10)
                + Inn.PadRight(12).Substring(0, 12)
                + Model.PadRight(10)
                + (LastZ.HasValue ? LastZ.Value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) : new string('0', 14))
                + ZNumber.ToString("D4")
                + Receipts.ToString("D6")
                + ArmoMode.ToString("D1")
                + Cash.ToString("D10")
                + (ShiftOpen ? "0" : "1")
                + (Logo == null ? 0 : Logo.Count).ToString("D3")
                + (ExchangeReceipts + CurrencyServiceDocuments + TotalsDocuments).ToString("D4");
        }

        /// <summary>The optional command families chosen on the command line.</summary>
        void register_options()
        {
            if (Options.Contains("fuel"))
                register_fuel();
            if (Options.Contains("guid"))
                Add("GUID", r => {
                    if (r.Length == 4)
                        return new[] { "GUID" + new Guid(FactoryNumber.PadRight(16).Substring(0, 16).Select(c => (byte)c).ToArray()).ToString("N").ToUpperInvariant()
                            + (TcpAccess ? "1" : "0") + TcpAccessPort.ToString("D5") };
                    int port;
                    if (r.Length != 10 || (r[4] != '0' && r[4] != '1') || !int.TryParse(r.Substring(5), out port) || port < 1 || port > 65535)
                        throw new DeviceError("SOFTPARAM");
                    TcpAccess = r[4] == '1';
                    TcpAccessPort = port;
                    return done(r);
                });
            if (Options.Contains("qr"))
                Add("GCPR", r => {
                    if (r.Length <= 4) throw new DeviceError("SOFTPARAM");
                    return print("QR: " + r.Substring(4));
                });
            if (Options.Contains("ptks"))
                register_ptks();
            if (Options.Contains("klef"))
                register_journal();
            if (Options.Contains("currency"))
                register_currency();
            if (Options.Contains("modem") || Options.Contains("klef")) {
                Add("MDMD", mdmd);
                Add("PRSN", r => { Personalized = true; return done(r); });
            }
        }
    }
}
