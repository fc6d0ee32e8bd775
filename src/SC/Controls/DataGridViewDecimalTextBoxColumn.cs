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
            // Before and After are copied here; a cloned column would otherwise have 0 and 0.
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
            // An unset override falls back to the column's After, and to 0 when the cell is not in
            // a decimal column.
            get { return a ?? (OwningColumn as DataGridViewDecimalTextBoxColumn)?.After ?? 0; }
            set { a = value; }
        }

        public int B
        {
            // Same fallback as A, through the column's Before.
            get { return b ?? (OwningColumn as DataGridViewDecimalTextBoxColumn)?.Before ?? 0; }
            set { b = value; }
        }

        public override object Clone()
        {
            var c = (DataGridViewDecimalTextBoxCell)base.Clone();
            // Copies the fields, not the properties, so an unset override stays unset and the
            // clone keeps following its column.
            c.a = a;
            c.b = b;
            return c;
        }

        /// <summary>Either decimal separator is accepted.</summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Spaces are dropped and a comma becomes a point before parsing with the invariant
            // culture, so "1 234,5" gives 1234.5. Empty or unparsable text goes to the base
            // parser.
            var text = ((formattedValue as string) ?? "").Trim().Replace(" ", "").Replace(',', '.');
            decimal value;
            if (text != "" && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                return value;
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>Typing is limited to B digits before the point and A after it.</summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var box = DataGridView.EditingControl as TextBox;
            if (box != null) {
                // Removed before being added, so the handler is attached only once each time the
                // editing box is set up.
                box.KeyPress -= limit_digits;
                box.KeyPress += limit_digits;
            }
        }

        static void limit_digits(object sender, KeyPressEventArgs e)
        {
            var box = (TextBox)sender;
            // The limits come from the current cell, since the static handler has no cell of its
            // own.
            var cell = ((IDataGridViewEditingControl)box).EditingControlDataGridView?.CurrentCell as DataGridViewDecimalTextBoxCell;
            if (cell == null || char.IsControl(e.KeyChar))
                return;
            // Checks the text as it would be after the key replaces the selection. Control keys
            // such as Backspace always pass.
            var text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.KeyChar.ToString()).Replace(',', '.');
            var parts = text.TrimStart('-').Split('.');
            // A leading minus is skipped when counting digits, but typing '-' itself is refused.
            // With B = 4 and A = 8, a fifth digit before the point or a ninth after it is refused.
            // With B = 0, every digit before the point is refused.
            e.Handled = !(char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == ',')
                || parts.Length > 2 || parts[0].Length > cell.B || (parts.Length == 2 && parts[1].Length > cell.A);
        }
    }
}
