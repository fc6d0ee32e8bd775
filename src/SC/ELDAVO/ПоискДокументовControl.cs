/*
 * Searches the electronic journal by dates, or for one document by number and kind, and lists what
 * it finds. The documents list and the ListView rows are filled together in the same order, so a
 * selected row's index is also the document's index in the list. Choosing exactly one row shows
 * that document's lines in the text box below. The search runs from the Найти button, not from OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.ELDAVO
{
    /// <summary>
    /// "Поиск документов в КЛЭФ...": documents of the electronic journal found by dates or by
    /// number; the selected one's lines are shown below the list.
    /// </summary>
    [FormName("ELDAVO2")]
    public class ПоискДокументовControl : EntitledUserControl
    {
        internal readonly RadioButton by_dates = new RadioButton { Text = "по датам", Checked = true, AutoSize = true };
        internal readonly DateTimePicker date_from = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        internal readonly DateTimePicker date_to = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        internal readonly RadioButton by_number = new RadioButton { Text = "по номеру", AutoSize = true };
        internal readonly NumericUpDown number = new NumericUpDown { Minimum = 1, Maximum = 9999999999, Width = 120 };
        internal readonly ComboBox kind = new ComboBox { Width = 140, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ListView found = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, Location = new Point(8, 150), Size = new Size(560, 150) };
        internal readonly TextBox lines = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(8, 305), Size = new Size(560, 120) };
        /// <summary>
        /// This is replaced by each search and must stay index-aligned with found's rows.
        /// </summary>
        internal List<xmlitem> documents = new List<xmlitem>();

        public ПоискДокументовControl()
        {
            Title = "Поиск документов в КЛЭФ";
            Size = new Size(580, 435);
            AddRow("", by_dates);
            AddRow("с / по", date_from);
            // date_to is placed beside date_from by hand rather than through AddRow, so it takes
            // no row of its own.
            date_to.Location = new Point(date_from.Right + 8, date_from.Top);
            Controls.Add(date_to);
            AddRow("", by_number);
            AddRow("Номер", number);
            // The order of these entries matters: SelectedIndex plus one is the kind passed to
            // ByNumber, so it follows the 1 to 3 order that ByNumber takes.
            kind.Items.AddRange(new object[] { "чек", "Z-отчёт", "другой документ" });
            kind.SelectedIndex = 0;
            kind.Location = new Point(number.Right + 8, number.Top);
            Controls.Add(kind);
            // AddRow returns the control it placed, which is how the button is reached for its
            // Click handler.
            var search = AddRow("", new Button { Text = "Найти", AutoSize = true });
            search.Click += (o, e) => Search();
            foreach (var column in new[] { "Документ", "Дата", "Сумма" })
                found.Columns.Add(column, column == "Документ" ? 240 : 150);
            // When no row or more than one row is selected, null is passed and the detail box is
            // cleared.
            found.SelectedIndexChanged += (o, e) => show(found.SelectedIndices.Count == 1 ? documents[found.SelectedIndices[0]] : null);
            Controls.Add(found);
            Controls.Add(lines);
        }

        [Operation("Поиск документов в КЛЭФ")]
        internal void Search()
        {
            // Only the date mode has a range to check; a number search asks for a single document.
            if (by_dates.Checked && date_from.Value.Date > date_to.Value.Date)
                throw new InvalidOperationException("Начало периода позже его конца");
            // A number search gives zero documents or one, because a null from ByNumber is
            // filtered out.
            documents = BackgroundOperation.Run(Title, () => by_dates.Checked
                ? Журнал.ByDates(FR, date_from.Value, date_to.Value).ToList()
                : new[] { Журнал.ByNumber(FR, (long)number.Value, kind.SelectedIndex + 1) }.Where(d => d != null).ToList());
            found.Items.Clear();
            foreach (var d in documents)
                found.Items.Add(new ListViewItem(new[] { d.Description, "{0:dd.MM.yyyy HH:mm}".FormatWith(d.DateTime), "{0:N2}".FormatWith(d.Sum) }));
            // Refilling the list drops the old selection, so the detail box is cleared to match.
            show(null);
            if (documents.Count == 0)
                MessageBoxEx.Show(this, "Документы не найдены", Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Builds the detail text from four optional parts in a fixed order: receipt items,
        /// Z-report items, exchange items, then plain text lines. Each part is skipped when it is
        /// null.
        /// </summary>
        void show(xmlitem d)
        {
            if (d == null) {
                lines.Text = "";
                return;
            }
            // Each receipt line has the form "name  amount x price = sum". Any line breaks inside
            // SumAndDiscount are turned into spaces so each item stays on one line.
            var text = (d.items ?? new check_item[0]).Select(i => "{0}  {1} x {2:N2} = {3}".FormatWith(i.Name, i.Amount, i.Price, i.SumAndDiscount.Replace(Environment.NewLine, " ")))
                .Concat((d.zitems ?? new zitem[0]).Select(z => "{0}: {1}".FormatWith(z.Name, z.Движение)))
                .Concat((d.fxitems ?? new fxitem[0]).Select(f => "{0}: {1} / {2}".FormatWith(f.Name, f.SC1, f.SC2)))
                .Concat(d.text_lines ?? new string[0]);
            lines.Text = string.Join(Environment.NewLine, text);
        }
    }
}
