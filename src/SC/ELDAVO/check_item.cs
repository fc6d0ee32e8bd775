/*
 * Builds one receipt line from an XML element whose sums and prices are integer hundredths and
 * whose quantities are integer thousandths. AddDiscount then takes a discount or surcharge element
 * only when its NI attribute matches this line's Index. SumAndDiscount prints the sum, with any
 * nonzero adjustment on a second line.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace SC.ELDAVO
{
    class check_item
    {
        public int Index { get; private set; }
        public string Name { get; private set; }
        public int Code { get; private set; }
        public decimal? Sum { get; private set; }
        public decimal? Amount { get; private set; }
        public decimal? Price { get; private set; }
        public decimal? Discount { get; private set; }
        public check_item(XElement P)
        {
            var NAttr = P.Attribute("N");
            var NMAttr = P.Attribute("NM");
            var SMAttr = P.Attribute("SM");
            var CAttr = P.Attribute("C");
            var QAttr = P.Attribute("Q");
            var PRCAttr = P.Attribute("PRC");
            // N, NM and C are required, and a missing one throws when its Value is read;
            // NumberStyles.None accepts only plain digits, so a sign or whitespace makes parsing
            // fail.
            Index = int.Parse(NAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture);
            Name = NMAttr.Value;
            Code = int.Parse(CAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture);
            if(SMAttr != null)
                Sum = long.Parse(SMAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture) * 0.01M;
            if(QAttr != null)
                Amount = long.Parse(QAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture) * 0.001M;
            if(PRCAttr != null)
                Price = long.Parse(PRCAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture) * 0.01M;
        }
        public void AddDiscount(XElement DS)
        {
            var NIAttr = DS.Attribute("NI");
            // An element with no NI, or one for another line, is ignored; a later matching element
            // overwrites an earlier Discount.
            if(NIAttr == null || int.Parse(NIAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture) != Index) return;
            var SMAttr = DS.Attribute("SM");
            if(SMAttr == null) return;
            var s = long.Parse(SMAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture) * 0.01M;
            switch(DS.Name.LocalName)
            {
                // A "D" element is stored negated and an "S" element positive, so SM="500" gives
                // -5.00 or 5.00; any other element name leaves Discount unchanged.
                case "D": Discount = -s; break;
                case "S": Discount = s; break;
            }
        }

        public string SumAndDiscount
        {
            get
            {
                // The condition reduces to "null or zero", so only the sum is shown, or an empty
                // string when Sum is null.
                if(Discount == null || Discount == 0 && Discount != null) return Sum == null ? "" : Sum.Value.ToString("N2");
                // A negative discount already carries its minus sign from N2, while a positive one
                // needs an explicit '+'.
                if(Discount <= 0) return "{0:N2}{1}{2:N2}".FormatWith(Sum, Environment.NewLine, Discount);
                return "{0:N2}{1}+{2:N2}".FormatWith(Sum, Environment.NewLine, Discount);
            }
        }
    }
}
