/*
 * Builds a single currency service operation, putting into or taking out of the drawer, and sends
 * it as a three-command script. The currency list is filled from Currency.CurrentConfig when the
 * screen loads, not in the constructor. OnOK needs a chosen currency and a non-zero sum, then
 * writes the code, the direction and the sum in hundredths into the SVOP command.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.CurrencyExchange
{
    /// <summary>
    /// "Служебная операция с валютой": currency put into or taken out of the drawer, a document
    /// of SVOB, "SVOP{code:D3}{0 in|1 out}{sum×100:D12}" and SVOE.
    /// </summary>
    public class ServiceOperationControl : EntitledUserControl
    {
        internal readonly ComboBox currency = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly RadioButton put_in = new RadioButton { Text = "внесение", Checked = true, AutoSize = true };
        internal readonly RadioButton take_out = new RadioButton { Text = "изъятие", AutoSize = true };
        internal readonly NumericUpDown amount = new NumericUpDown { DecimalPlaces = 2, Maximum = 999999999, Width = 140 };

        public ServiceOperationControl()
        {
            Title = "Служебная операция с валютой";
            Size = new Size(510, 130);
            AddRow("Валюта", currency);
            AddRow("", put_in);
            AddRow("", take_out);
            AddRow("Сумма в валюте", amount);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The first configured currency is preselected, so OnOK's currency check only fails
            // when the configuration lists none.
            currency.Items.AddRange(Currency.CurrentConfig.Cast<object>().ToArray());
            if (currency.Items.Count > 0)
                currency.SelectedIndex = 0;
        }

        [Operation("Служебная операция с валютой")]
        internal override void OnOK()
        {
            if (currency.SelectedItem == null)
                throw new InvalidOperationException("Не выбрана валюта");
            // The box's Minimum stays at its default of zero, so zero is the only value to refuse
            // here.
            if (amount.Value == 0)
                throw new InvalidOperationException("Не указана сумма");
            FR.ExecuteScriptNice(Title, new[] {
                "SVOB",
                "SVOP{0:D3}{1}{2:D12}".FormatWith(((Currency)currency.SelectedItem).Code, take_out.Checked ? 1 : 0, (long)(amount.Value * 100)),
                "SVOE"
            });
        }
    }
}
