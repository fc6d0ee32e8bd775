/*
 * Prints journal documents again, chosen either by a range of dates or by a range of receipt
 * numbers. The radio buttons pick which pair of fields is used and how the range is checked. The
 * documents are fetched in the background through Журнал, and each document's PrintScript becomes
 * one line of a single script sent to the register.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.ELDAVO
{
    /// <summary>
    /// "Печать документов из КЛЭФ...": the journal's documents of a range of dates or of receipt
    /// numbers printed again, one PCNS each.
    /// </summary>
    [FormName("ELDAVO")]
    public class ПечатьДокументовControl : EntitledUserControl
    {
        internal readonly RadioButton by_dates = new RadioButton { Text = "по датам", Checked = true, AutoSize = true };
        internal readonly DateTimePicker date_from = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        internal readonly DateTimePicker date_to = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        internal readonly RadioButton by_numbers = new RadioButton { Text = "по номерам чеков", AutoSize = true };
        /// <summary>
        /// The upper bound is ten nines, the most that fits the ten-digit number in the XMLN
        /// request.
        /// </summary>
        internal readonly NumericUpDown number_from = new NumericUpDown { Minimum = 1, Maximum = 9999999999, Width = 120 };
        internal readonly NumericUpDown number_to = new NumericUpDown { Minimum = 1, Maximum = 9999999999, Width = 120 };

        public ПечатьДокументовControl()
        {
            Title = "Печать документов из КЛЭФ";
            Size = new Size(340, 185);
            AddRow("", by_dates);
            AddRow("с", date_from);
            AddRow("по", date_to);
            AddRow("", by_numbers);
            AddRow("с", number_from);
            AddRow("по", number_to);
        }

        [Operation("Печать документов из КЛЭФ")]
        internal override void OnOK()
        {
            // Only the pair of fields for the chosen mode is compared; the other pair is ignored.
            if (by_dates.Checked ? date_from.Value.Date > date_to.Value.Date : number_from.Value > number_to.Value)
                throw new InvalidOperationException("Начало периода позже его конца");
            // By numbers, one ByNumber call is made for each receipt number in the range,
            // inclusive, with kind 1 for receipts. For example, 5 to 7 queries 5, 6 and 7, and
            // numbers the journal does not hold come back null and are dropped.
            var documents = BackgroundOperation.Run(Title, () => by_dates.Checked
                ? Журнал.ByDates(FR, date_from.Value, date_to.Value).ToList()
                : Enumerable.Range(0, (int)(number_to.Value - number_from.Value) + 1)
                    .Select(i => Журнал.ByNumber(FR, (long)number_from.Value + i, 1)).Where(d => d != null).ToList());
            // This fires when the whole range holds no documents, so nothing is printed.
            if (documents.Count == 0)
                throw new InvalidOperationException("Документы не найдены");
            FR.ExecuteScriptNice(Title, documents.Select(d => d.PrintScript).ToArray());
        }
    }
}
