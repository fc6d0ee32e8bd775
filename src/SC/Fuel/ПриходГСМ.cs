/*
 * Records fuel received into a tank: the litres become millilitres in one TTRD command, so, for
 * example, tank 3 and 12.5 l give "TTRD03000012500".
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Fuel
{
    /// <summary>"Приход ГСМ": fuel taken into a tank, "TTRD{tank:D2}{ml:D9}"; CREZ's Принято grows by it.</summary>
    [FormName("ПриходГСМ")]
    public class ПриходГСМ : EntitledUserControl
    {
        internal readonly NumericUpDown tank = new NumericUpDown { Minimum = 1, Maximum = 24, Width = 60 };
        internal readonly NumericUpDown volume = new NumericUpDown { DecimalPlaces = 3, Maximum = 999999, Width = 120 };

        public ПриходГСМ()
        {
            Title = "Приход ГСМ";
            Size = new Size(330, 75);
            AddRow("Резервуар", tank);
            AddRow("Принято, л", volume);
        }

        [Operation("Приход ГСМ")]
        internal override void OnOK()
        {
            // The volume's minimum is zero, so zero is the only value this check has to refuse.
            if (volume.Value == 0)
                throw new InvalidOperationException("Не указан объём");
            FR.CommandNice("TTRD{0:D2}{1:D9}".FormatWith((int)tank.Value, (long)(volume.Value * 1000)), Title);
        }
    }
}
