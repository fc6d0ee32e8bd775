using System.Drawing;
using System.Windows.Forms;

namespace SC.Operations
{
    /// <summary>
    /// "Внесение" and "Изъятие": money put into or taken out of the drawer, "CAIO{0|1}{kopecks:D10}";
    /// the register refuses to take out more than it holds (SOFTNEED).
    /// </summary>
    [FormName("Внесение")]
    [FormName("Изъятие")]
    public class ВнесениеControl : EntitledUserControl, IFormName
    {
        internal readonly NumericUpDown amount = new NumericUpDown { DecimalPlaces = 2, Maximum = 99999999, Width = 120, ThousandsSeparator = true };
        bool take_out;

        public ВнесениеControl()
        {
            Size = new Size(330, 45);
            AddRow("Сумма, грн", amount);
        }

        public string FormName
        {
            set
            {
                take_out = value == "Изъятие";
                Title = take_out ? "Изъятие денег из кассы" : "Внесение денег в кассу";
            }
        }

        [Operation("Внесение или изъятие денег")]
        internal override void OnOK()
        {
            BackgroundOperation.Run(Title, () => {
                FR.Command("CAIO{0}{1:D10}", take_out ? 1 : 0, (long)(amount.Value * 100));
                FR.Reload();
            });
        }
    }
}
