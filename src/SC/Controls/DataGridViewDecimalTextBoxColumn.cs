using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace SC.Controls
{
    /// <summary>A column of decimals with at most Before digits before the point and After after it.</summary>
    public class DataGridViewDecimalTextBoxColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewDecimalTextBoxColumn()
        {
            CellTemplate = new DataGridViewDecimalTextBoxCell();
        }

        [DefaultValue(0)]
        public int Before { get; set; }

        [DefaultValue(0)]
        public int After { get; set; }

        public override object Clone()
        {
            var c = (DataGridViewDecimalTextBoxColumn)base.Clone();
            c.Before = Before;
            c.After = After;
            return c;
        }
    }

    /// <summary>A decimal cell; B and A, when set, override the column's Before and After.</summary>
    public class DataGridViewDecimalTextBoxCell : DataGridViewTextBoxCell
    {
        int? a, b;

        public int A
        {
            get { return a ?? (OwningColumn as DataGridViewDecimalTextBoxColumn)?.After ?? 0; }
            set { a = value; }
        }

        public int B
        {
            get { return b ?? (OwningColumn as DataGridViewDecimalTextBoxColumn)?.Before ?? 0; }
            set { b = value; }
        }

        public override object Clone()
        {
            var c = (DataGridViewDecimalTextBoxCell)base.Clone();
            c.a = a;
            c.b = b;
            return c;
        }

        /// <summary>Either decimal separator is accepted; too many digits on either side is refused.</summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            var text = ((formattedValue as string) ?? "").Trim().Replace(" ", "").Replace('\u00a0'.ToString(), "").Replace(',', '.');
            if (text == "")
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            decimal value;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                throw new FormatException("'{0}' не является числом".FormatWith(formattedValue));
            var parts = text.TrimStart('-').Split('.');
            if (parts[0].TrimStart('0').Length > B || (parts.Length > 1 && parts[1].Length > A))
                throw new FormatException("Допускается не более {0} знаков до запятой и {1} после".FormatWith(B, A));
            return value;
        }
    }
}
