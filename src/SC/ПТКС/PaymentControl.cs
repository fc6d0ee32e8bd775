/*
 * Collects a ПТКС payment in a form and sends it to the register as one script. The constructor
 * lays out the input rows and fills the tax-mode list from the VATMode enum. OnПолучателиЗагружены
 * fills the payee list from the inherited получатели collection. OnOK checks the payee and sum,
 * builds the identification, payer and payment records from the fields, and passes their three
 * commands to FR.ExecuteScriptNice.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace SC.ПТКС
{
    /// <summary>
    /// "ПТКС: платёж": a transfer to a payee. OK sends the ПТКС identification (PPRE), the payer
    /// (PSPR) and the sums (PSUM) as one operation.
    /// </summary>
    public class PaymentControl : ПТКСControl
    {
        internal readonly ComboBox payee = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly TextBox payer, payer_code, payer_account, purpose;
        internal readonly NumericUpDown sum = new NumericUpDown { DecimalPlaces = 2, Maximum = 9999999, Width = 120 };
        internal readonly NumericUpDown fee = new NumericUpDown { DecimalPlaces = 2, Maximum = 9999999, Width = 120 };
        internal readonly ComboBox vat_mode = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };

        public PaymentControl()
        {
            Title = "ПТКС: платёж";
            Size = new Size(520, 270);
            AddRow("Получатель", payee);
            payer = AddRow("Плательщик (Ф.И.О.)", new TextBox { Width = 300 });
            payer_code = AddRow("Идентификационный код", new TextBox { Width = 150 });
            payer_account = AddRow("Реквизиты плательщика", new TextBox { Width = 300 });
            purpose = AddRow("Назначение платежа", new TextBox { Width = 300 });
            AddRow("Сумма платежа, грн", sum);
            AddRow("Налог", vat_mode);
            AddRow("Комиссия, грн", fee);
            // Enum.GetValues returns the values sorted by their numeric value, so index 0 selects
            // the lowest one as the default tax mode.
            vat_mode.Items.AddRange(Enum.GetValues(typeof(VATMode)).Cast<object>().ToArray());
            vat_mode.SelectedIndex = 0;
        }

        protected override void OnПолучателиЗагружены()
        {
            payee.Items.AddRange(получатели.Cast<object>().ToArray());
            // With no payees the box stays unselected, and OnOK then refuses to send.
            if (payee.Items.Count > 0)
                payee.SelectedIndex = 0;
        }

        [Operation("Платёж ПТКС")]
        internal override void OnOK()
        {
            // Both checks throw before anything is built or sent to the register.
            if (payee.SelectedItem == null)
                throw new InvalidOperationException("Не выбран получатель платежа");
            // The box keeps its default Minimum of 0, so zero is the only sum rejected here; a
            // zero fee is accepted.
            if (sum.Value == 0)
                throw new InvalidOperationException("Не указана сумма платежа");
            // Only the first line of the name-and-address setting is used: "Shop\r\nStreet 1"
            // gives "Shop". The operation number is the local time to the second, so two payments
            // sent within the same second get the same number.
            var id = new ПТКСID {
                Номер_ПТКС = FR.FactoryNumber,
                Адрес_размещения_ПТКС = Properties.Settings.Default.Название_и_адрес.Split('\r', '\n')[0],
                Номер_операции_ПТКС = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                Система_оператора_ПТКС = "",
                Номер_операции_в_системе_оператора_ПТКС = ""
            };
            var плательщик = new Плательщик {
                Наименование_плательщика = payer.Text,
                Идентификационный_код_плательщика = payer_code.Text,
                Реквизиты_платежного_средства_плательщика = payer_account.Text,
                Основание_платежа = purpose.Text
            };
            // The purpose text goes into both the payer record and the payment record. The fee's
            // tax mode is always Без_налога, whatever is chosen in the tax box.
            var оплата = new Оплата {
                Получатель = (Получатель)payee.SelectedItem,
                Сумма_платежа = sum.Value,
                VATmode = (VATMode)vat_mode.SelectedItem,
                Сумма_комисии = fee.Value,
                FeeVATmode = VATMode.Без_налога,
                Назначение_платежа = purpose.Text
            };
            // The three commands are sent as one script, in this order: identification, payer,
            // payment.
            FR.ExecuteScriptNice(Title, new[] { id.ToCommand(), плательщик.ToCommand(), оплата.ToCommand() });
        }
    }
}
