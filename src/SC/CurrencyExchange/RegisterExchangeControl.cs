using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.CurrencyExchange
{
    /// <summary>
    /// "Обмен валют": one exchange receipt, "VLOP{operation:D1}{code:D3}{code2:D3}{sum×100:D12}{rate×10^8:D12}";
    /// the second currency only for a conversion, else 000.
    /// </summary>
    public class RegisterExchangeControl : EntitledUserControl
    {
        internal readonly ComboBox operation = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox currency = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox currency2 = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly NumericUpDown amount = new NumericUpDown { DecimalPlaces = 2, Maximum = 999999999, Width = 140 };
        internal readonly NumericUpDown rate = new NumericUpDown { DecimalPlaces = 8, Maximum = 9999, Width = 140 };

        public RegisterExchangeControl()
        {
            Title = "Обмен валют";
            Size = new Size(510, 160);
            AddRow("Операция", operation);
            AddRow("Валюта", currency);
            AddRow("Валюта (конвертация)", currency2);
            AddRow("Сумма в валюте", amount);
            AddRow("Курс", rate);
            operation.Items.AddRange(new object[] { OperationType.Купівля, OperationType.Продаж, OperationType.Convertion });
            operation.SelectedIndex = 0;
            // The second currency is only enabled for a conversion; otherwise its choice is
            // ignored and 000 is sent.
            operation.SelectedIndexChanged += (o, e) => currency2.Enabled = (OperationType)operation.SelectedItem == OperationType.Convertion;
            currency2.Enabled = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var config = Currency.CurrentConfig.Cast<object>().ToArray();
            currency.Items.AddRange(config);
            currency2.Items.AddRange(config);
            // With no currencies programmed nothing is selected, and OK refuses.
            if (config.Length > 0)
                currency.SelectedIndex = currency2.SelectedIndex = 0;
        }

        [Operation("Обмен валют")]
        internal override void OnOK()
        {
            var op = (OperationType)operation.SelectedItem;
            if (currency.SelectedItem == null || (op == OperationType.Convertion && currency2.SelectedItem == null))
                throw new InvalidOperationException("Не выбрана валюта");
            if (amount.Value == 0 || rate.Value == 0)
                throw new InvalidOperationException("Не указаны сумма или курс");
            BackgroundOperation.Run(Title, () => {
                // Fixed-point values are truncated by the cast. A sum of 150.25 gives
                // 000000015025, and a rate of 41.12345678 gives 004112345678. The limits keep both
                // within 12 digits: 9999.99999999 becomes 999999999999.
                FR.Command("VLOP{0:D1}{1:D3}{2:D3}{3:D12}{4:D12}", (int)op, ((Currency)currency.SelectedItem).Code,
                    op == OperationType.Convertion ? ((Currency)currency2.SelectedItem).Code : 0, (long)(amount.Value * 100), (long)(rate.Value * 100000000));
                // Reloaded in the same background run, after the command.
                FR.Reload();
            });
        }
    }
}
