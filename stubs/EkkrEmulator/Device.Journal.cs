// The electronic journal (КЛЭФ) of the register's stand-in (see Emulator.cs): every receipt,
// Z-report and cash document it performs, kept in the XML form the console reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;

namespace EkkrEmulator
{
    public partial class Device
    {
        public class Document
        {
            /// <summary>1 receipts, 2 Z-reports, 3 other documents (as PCNS numbers them).</summary>
            public int Kind;
            public long Number;
            public DateTime Time;
            public string Xml;
        }

        public readonly List<Document> Journal = new List<Document>();
        /// <summary>The number of the last receipt and of the last other document.</summary>
        public long LastReceiptNumber, LastDocumentNumber;
        List<Document> search;

        string ts { get { return Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture); } }

        void journal_receipt(IList<string> items, long sum)
        {
            var lines = string.Concat(items.Select((name, i) => "<P N=\"{0}\" NM=\"{1}\" C=\"{0}\" SM=\"0\"/>".FormatWith(i + 1, SecurityElement.Escape(name))));
            Journal.Add(new Document { Kind = 1, Number = ++LastReceiptNumber, Time = Now,
                Xml = "<DAT><C T=\"0\">{0}<E NO=\"{1}\" TS=\"{2}\" SM=\"{3}\"/></C></DAT>".FormatWith(lines, LastReceiptNumber, ts, sum) });
        }

        void journal_z(long receipts)
        {
            Journal.Add(new Document { Kind = 2, Number = ZNumber, Time = Now,
                Xml = "<DAT><Z NO=\"{0}\"><M T=\"0\" SMI=\"{1}\" SMO=\"0\"/><NC NI=\"{2}\" NO=\"0\"/></Z><TS>{3}</TS></DAT>".FormatWith(ZNumber, DayTotal, receipts, ts) });
        }

        void journal_cash(bool take_out, long amount)
        {
            Journal.Add(new Document { Kind = 3, Number = ++LastDocumentNumber, Time = Now,
                Xml = "<DAT><C T=\"2\"><{0} SM=\"{1}\"/><E NO=\"{2}\" TS=\"{3}\"/></C></DAT>".FormatWith(take_out ? "O" : "I", amount, LastDocumentNumber, ts) });
        }

        /// <summary>The document's XML in frames of at most 200 characters, each after the code.</summary>
        static IEnumerable<string> frames(string code, string xml)
        {
            for (int i = 0; i < xml.Length; i += 200)
                yield return code + xml.Substring(i, Math.Min(200, xml.Length - i));
        }

        Document find(string r)
        {
            long number;
            int kind;
            if (r.Length != 15 || !long.TryParse(r.Substring(4, 10), out number) || !int.TryParse(r.Substring(14), out kind))
                throw new DeviceError("SOFTPARAM");
            var d = Journal.FirstOrDefault(j => j.Number == number && j.Kind == kind);
            if (d == null)
                throw new DeviceError("SOFTpNODATA");
            return d;
        }

        void register_journal()
        {
            Add("XMLN", r => frames("XMLN", find(r).Xml));
            Add("XMLS", r => {
                DateTime from, to;
                if (r.Length != 20 || !DateTime.TryParseExact(r.Substring(4, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                    || !DateTime.TryParseExact(r.Substring(12), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out to) || from > to)
                    throw new DeviceError("SOFTPARAM");
                search = Journal.Where(j => j.Time.Date >= from && j.Time.Date <= to).ToList();
                return done(r);
            });
            Add("XMLX", r => {
                if (search == null || search.Count == 0)
                    throw new DeviceError("SOFTpNODATA");
                var d = search[0];
                search.RemoveAt(0);
                return frames("XMLX", d.Xml);
            });
            Add("PCNS", r => {
                var d = find(r);
                return print("КОПІЯ " + (d.Kind == 2 ? "Z" : "N") + d.Number);
            });
        }
    }

    static class StringExtensions
    {
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
