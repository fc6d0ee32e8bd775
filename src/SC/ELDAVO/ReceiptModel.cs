/*
 * Turns XML report elements into display rows. zitem.parse reads the M, TXS and NC children of one
 * element, in that order, and builds one zitem from each. Money attributes are read as integer
 * cents through the extension methods at the end of the file. Each zitem holds two amounts and
 * derives Движение from them. fxitem reads one element's attributes once, in its constructor, and
 * exposes its two sums as text with a currency code or the hryvnia suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Helpers;
using Helpers.Attr;
using SC.CurrencyExchange;
using System.Security.Cryptography;
using Helpers.Serialization;

namespace SC.ELDAVO
{
    class zitem
    {
        public string Name { get; private set; }
        public decimal? Реализация { get; private set; }
        public decimal? Возврат { get; private set; }
        /// <summary>
        /// Returns д when the constructor got one. Otherwise it returns null when both amounts are
        /// missing, and a missing side counts as zero. With Бабло true, 100.00 and 20.00 give
        /// 80.00; with Бабло false, counts 5 and 2 give 7.
        /// </summary>
        public string Движение
        {
            get
            {
                if (д != null) return д;
                if (Реализация == null && Возврат == null) return null;
                if (Бабло) return ((Реализация ?? 0) - (Возврат ?? 0)).ToString();
                return ((Реализация ?? 0) + (Возврат ?? 0)).ToString();
            }
        }
        private readonly string д;
        /// <summary>
        /// Picks subtraction in Движение; only CountsItems sets it to false.
        /// </summary>
        public bool Бабло = true;

        public zitem(string name, decimal? р, decimal? в, string д = null)
        {
            Name = name;
            Реализация = р;
            Возврат = в;
            this.д = д;
        }
        /// <summary>
        /// Rows come out in a fixed order: payment movements, then tax rows, then receipt counts.
        /// </summary>
        internal static zitem[] parse(XElement Z)
        {
            return MovementItems(Z).Concat(
                TaxItems(Z)).Concat(
                CountsItems(Z)
                ).ToArray();
        }

        /// <summary>
        /// Each TXS element needs a TX attribute, or reading its Value throws. A row is kept only
        /// when SMI or SMO is above zero; a missing sum compares as false, so an element with
        /// neither attribute yields no row.
        /// </summary>
        private static IEnumerable<zitem> TaxItems(XElement Z)
        {
            return Z.Elements("TXS")
                .Select(item => new { item, tx = item.Attribute("TX") })
                .Select(a => new { a, налог = налог(a.tx.Value) })
                .Select(a => new { a, smi = a.a.item.AttributeAsSum("SMI") })
                .Select(a => new { a, smo = a.a.a.item.AttributeAsSum("SMO") })
                .Where(a => a.a.smi > 0 || a.smo > 0)
                .Select(a => new zitem(a.a.a.налог, a.a.smi, a.smo));
        }

        /// <summary>
        /// Same shape as TaxItems, over M elements: T is required, and NM is optional and used only
        /// for the label.
        /// </summary>
        private static IEnumerable<zitem> MovementItems(XElement Z)
        {
            return Z.Elements("M")
                .Select(item => new { item, T = item.Attribute("T") })
                .Select(a => new { a, NM = a.item.Attribute("NM") })
                .Select(a => new { a, фо = фо(a.a.T.Value, a.NM == null ? null : a.NM.Value) })
                .Select(a => new { a, SMI = a.a.a.item.AttributeAsSum("SMI") })
                .Select(a => new { a, SMO = a.a.a.a.item.AttributeAsSum("SMO") })
                .Where(a => a.a.SMI > 0 || a.SMO > 0)
                .Select(a => new zitem(a.a.a.фо, a.a.SMI, a.SMO));
        }

        /// <summary>
        /// Counts are not filtered. A zero or missing NI or NO becomes null through zero_as_empty,
        /// so a row with both zero has a null Движение.
        /// </summary>
        private static IEnumerable<zitem> CountsItems(XElement Z)
        {
            return Z.Elements("NC")
                .Select(item => new { item, NI = item.AttributeAsInt("NI", true) })
                .Select(a => new { a, NO = a.item.AttributeAsInt("NO", true) })
                .Select(a => new zitem("Фискальных чеков", a.a.NI, a.NO) { Бабло = false });
        }

        /// <summary>
        /// "0" and "-1" have fixed labels. Any other value is parsed as a 1-based index into the
        /// letter string, so "3" picks "В"; a value outside 1 to 8, or text that is not a number,
        /// throws.
        /// </summary>
        private static string налог(string tx)
        {
            switch (tx)
            {
                case "0":
                    return "Освобождены от налогообложения";
                case "-1":
                    return "Не является объектом налогообложения";
                default:
                    return "Налоговая ставка '{0}'".FormatWith("АБВГДЕЖЗ".Substring(int.Parse(tx) - 1, 1));
            }
        }
        /// <summary>
        /// Code "0" is cash. Otherwise a non-empty NM is used, and failing that the numeric code,
        /// so p "4" with no NM gives "Форма оплаты №4".
        /// </summary>
        private static string фо(string p, string nm)
        {
            if (p == "0") return "Наличные";
            if (nm != null && nm != "") return "Форма оплаты '{0}'".FormatWith(nm);
            return "Форма оплаты №{0}".FormatWith(p);
        }

        public override string ToString()
        {
            return Name;
        }
    }
    class fxitem
    {
        private readonly XElement P;

        public string Name { get; set; }
        public decimal? Sum1 { get; set; }
        public string CC1 { get; set; }
        public decimal? Sum2 { get; set; }
        public string CC2 { get; set; }
        public decimal XRate { get; set; }

        public string SC1
        {
            get
            {
                if (CC1 != null) return "{0:N2} {1}".FormatWith(Sum1, CC1);
                return "{0:N2} грн".FormatWith(Sum1);
            }
        }
        public string SC2
        {
            get
            {
                if (CC2 != null) return "{0:N2} {1}".FormatWith(Sum2, CC2);
                return "{0:N2} грн".FormatWith(Sum2);
            }
        }
        public fxitem(XElement P)
        {
            this.P = P;

            P.Attribute("N");
            var NM = P.Attribute("NM");
            P.Attribute("SM");
            P.Attribute("C");
            var OP = P.AttributeAs<OperationType>("OP");
            var OPD = OP == null ? null : OP.Value.GetAttributeValue<System.ComponentModel.DescriptionAttribute, string>(a => a.Description);
            var NM_s = NM == null ? null : NM.Value;
            // For conversions the label pairs both sides as "NM↔PNM", but only when both
            // attributes exist.
            if (OP == OperationType.Convertion)
            {
                var PNM_s = P.AttributeValue("PNM");
                if (NM_s != null && PNM_s != null) NM_s = NM_s + "↔" + PNM_s;
            }
            // When both parts exist, the description and the name go on separate lines, with the
            // name led by a non-breaking space. Otherwise the two are joined directly.
            if (OPD != null && NM_s != null)
                Name = "{0}{1}\u00A0{2}".FormatWith(OPD, Environment.NewLine, NM_s);
            else
                Name = "{0}{1}".FormatWith(OPD, NM_s);
            var QR = P.Attribute("QR");
            // Parsed with the invariant culture so the decimal separator does not depend on the
            // machine. Without QR, XRate keeps its default of zero.
            if (QR != null) XRate = decimal.Parse(QR.Value, System.Globalization.CultureInfo.InvariantCulture);
            Sum1 = P.AttributeAsSum("SI");
            Sum2 = P.AttributeAsSum("SJ");
            CC1 = P.AttributeValue("NC");
            CC2 = P.AttributeValue("PNC");
        }
    }

    static class extention_methods
    {
        public static string AttributeValue(this XElement A, XName N)
        {
            var a = A.Attribute(N);
            if (a == null) return null;
            return a.Value;
        }
        /// <summary>
        /// Values are whole cents: "12345" gives 123.45, and negative text gives a negative sum.
        /// Non-numeric text throws.
        /// </summary>
        public static decimal? AttributeAsSum(this XElement E, XName attributeName)
        {
            var a = E.Attribute(attributeName);
            if (a != null) return long.Parse(a.Value) * 0.01m;
            return null;
        }
        public static int? AttributeAsInt(this XElement E, XName attributeName, bool zero_as_empty = false)
        {
            var a = E.Attribute(attributeName);
            if (a != null)
            {
                int value = int.Parse(a.Value);
                // With zero_as_empty, "0" becomes null, so callers see zero and absent alike.
                return value == 0 && zero_as_empty ? null : (int?)value;
            }
            return null;
        }
        public static T? AttributeAs<T>(this XElement E, XName name) where T : struct
        {
            var a = E.Attribute(name);
            if (a != null)
            {
                // NumberStyles.None accepts only plain digits, so a sign or surrounding whitespace
                // throws. The int is boxed and then unboxed to T, which suits an enum backed by
                // int.
                int result = int.Parse(a.Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture);
                return (T)((object)result);
            }
            return null;
        }
    }
}
