/*
 * Serves two screens, a test pour and a fuel release, switched by Mode. Mode must be set before
 * Preinit runs, because Preinit sets the title, renames the hosting form and enables either the
 * sum or the password field. OnOK then sends THPR directly for a test pour, or sends TRGO and
 * reloads the register in the background for a release. Volumes go as millilitres and sums as
 * kopecks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC
{
    /// <summary>
    /// "Техпролив..." (Tech: fuel poured for a check of the dispenser, no sale; needs the pour
    /// password, "THPR{password,10}{dispenser:D2}{nozzle:D2}{ml:D9}") and "Отпуск топлива..."
    /// (Check: fuel released with a receipt, "TRGO{dispenser:D2}{nozzle:D2}{ml:D9}{kopecks:D10}",
    /// the volume or the sum given, the register working out the other from the tank's price).
    /// </summary>
    public class ТехпроливUserControl : EntitledUserControl, IPreinit
    {
        public enum FuellingMode
        {
            Tech,
            Check
        }

        /// <summary>
        /// Defaults to Tech, so a screen whose Mode is never set works as a test pour.
        /// </summary>
        public FuellingMode Mode { get; set; }

        internal readonly NumericUpDown dispenser = new NumericUpDown { Minimum = 1, Maximum = 8, Width = 60 };
        internal readonly NumericUpDown nozzle = new NumericUpDown { Minimum = 1, Maximum = 8, Width = 60 };
        internal readonly NumericUpDown volume = new NumericUpDown { DecimalPlaces = 3, Maximum = 999999, Width = 120 };
        internal readonly NumericUpDown sum = new NumericUpDown { DecimalPlaces = 2, Maximum = 99999999, Width = 120 };
        internal readonly TextBox password = new TextBox { Width = 140, MaxLength = 10, UseSystemPasswordChar = true };

        public ТехпроливUserControl()
        {
            Title = "Техпролив";
            Size = new Size(360, 160);
            AddRow("ТРК", dispenser);
            AddRow("Пистолет", nozzle);
            AddRow("Объём, л", volume);
            AddRow("Сумма, грн", sum);
            AddRow("Пароль на техпролив", password);
        }

        void IPreinit.Preinit()
        {
            Title = Mode == FuellingMode.Tech ? "Техпролив" : "Отпуск топлива";
            // The host form copies Title into its caption when it is built, which happens before
            // Preinit, so the caption has to be updated here.
            if (Parent is Form)
                Parent.Text = Title;
            sum.Enabled = Mode == FuellingMode.Check;
            password.Enabled = Mode == FuellingMode.Tech;
        }

        [Operation("Отпуск топлива")]
        internal override void OnOK()
        {
            // A test pour needs a volume; a release accepts either a volume or a sum.
            if (volume.Value == 0 && (Mode == FuellingMode.Tech || sum.Value == 0))
                throw new InvalidOperationException("Не указан объём или сумма");
            if (Mode == FuellingMode.Tech)
                FR.CommandNice("THPR{0}{1:D2}{2:D2}{3:D9}".FormatWith(password.Text.PadRight(10), (int)dispenser.Value, (int)nozzle.Value, (long)(volume.Value * 1000)), Title);
            else
                BackgroundOperation.Run(Title, () => {
                    // A field left at zero is sent as zeros. For example, dispenser 1, nozzle 2,
                    // 20 l and no sum give "TRGO01020000200000000000000".
                    FR.Command("TRGO{0:D2}{1:D2}{2:D9}{3:D10}", (int)dispenser.Value, (int)nozzle.Value, (long)(volume.Value * 1000), (long)(sum.Value * 100));
                    FR.Reload();
                });
        }
    }
}
