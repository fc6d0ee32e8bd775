/*
 * Prints the fiscal memory report for a range given either by dates or by Z-report numbers. OnOK
 * picks the mode from the radio buttons, rejects a reversed range, builds one command string and
 * sends it with CommandNice.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SC.Operations
{
    /// <summary>
    /// "Периодический отчёт": the fiscal memory report between two dates
    /// ("FIRP{full}{yyyyMMdd}{yyyyMMdd}") or two Z-report numbers ("FIRN{full}{D4}{D4}").
    /// </summary>
    [FormName("периодический отчёт")]
    public class ПериодическийОтчётControl : EntitledUserControl
    {
        internal readonly RadioButton by_dates = new RadioButton { Text = "по датам", Checked = true, AutoSize = true };
        internal readonly DateTimePicker date_from = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        internal readonly DateTimePicker date_to = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        internal readonly RadioButton by_numbers = new RadioButton { Text = "по номерам Z-отчётов", AutoSize = true };
        internal readonly NumericUpDown number_from = new NumericUpDown { Minimum = 1, Maximum = 9999, Width = 80 };
        internal readonly NumericUpDown number_to = new NumericUpDown { Minimum = 1, Maximum = 9999, Width = 80 };
        internal readonly CheckBox full = new CheckBox { Text = "полный", AutoSize = true };

        public ПериодическийОтчётControl()
        {
            Title = "Периодический отчёт";
            Size = new Size(330, 200);
            AddRow("", by_dates);
            AddRow("с", date_from);
            AddRow("по", date_to);
            AddRow("", by_numbers);
            AddRow("с", number_from);
            AddRow("по", number_to);
            AddRow("", full);
            // Starts the period on the first of the current month: on the 17th, AddDays(1 - 17)
            // goes back 16 days to the 1st.
            date_from.Value = DateTime.Today.AddDays(1 - DateTime.Today.Day);
        }

        [Operation("Печать периодического отчёта")]
        internal override void OnOK()
        {
            string command;
            if (by_dates.Checked) {
                // Only the dates are compared, so a time of day on the pickers cannot make the
                // same day look reversed; equal ends are allowed.
                if (date_from.Value.Date > date_to.Value.Date)
                    throw new InvalidOperationException("Начало периода позже его конца");
                // The invariant culture keeps the dates as Gregorian yyyyMMdd digits whatever the
                // user's culture; a short report is "FIRP0" followed by two eight-digit dates.
                command = "FIRP{0}{1}{2}".FormatWith(full.Checked ? 1 : 0,
                    date_from.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), date_to.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            } else {
                if (number_from.Value > number_to.Value)
                    throw new InvalidOperationException("Начало периода позже его конца");
                // Numbers are zero-padded to four digits: a full report from Z-report 5 to 120 is
                // "FIRN100050120".
                command = "FIRN{0}{1:D4}{2:D4}".FormatWith(full.Checked ? 1 : 0, (int)number_from.Value, (int)number_to.Value);
            }
            FR.CommandNice(command, Title);
        }
    }
}
