using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.Controls.Check
{
    /// <summary>
    /// "Чек...": a receipt put together by hand, its sale and return lines, texts, barcode and
    /// payments; OK prints it through the generator for the register's article mode (with a card
    /// payment on the Dalmera terminal when chosen), then the register is read again.
    /// </summary>
    [FormName("CustomCheck")]
    public class CustomCheck : EntitledUserControl
    {
        internal readonly BindingList<CheckItem> items = new BindingList<CheckItem>();
        internal readonly DataGridView grid = new DataGridView { Location = new Point(8, 8), Size = new Size(760, 180), AllowUserToAddRows = false };
        internal readonly TextBox отдел, возврат_по_чеку, штрихкод, строки_до, строки_после;
        internal readonly NumericUpDown наличные, безнал1, безнал2, безнал3;
        internal readonly ComboBox безнал_фо = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };

        public CustomCheck()
        {
            Title = "Чек";
            Size = new Size(780, 500);
            grid.DataSource = items;
            Controls.Add(grid);
            var add = new Button { Text = "Добавить строку", AutoSize = true, Location = new Point(8, 192) };
            var remove = new Button { Text = "Удалить строку", AutoSize = true, Location = new Point(150, 192) };
            // New rows start blank; a row with a blank name is ignored when printing.
            add.Click += (o, e) => items.Add(new CheckItem());
            remove.Click += (o, e) => {
                // Does nothing when no row is current.
                if (grid.CurrentRow != null)
                    items.RemoveAt(grid.CurrentRow.Index);
            };
            Controls.Add(add);
            Controls.Add(remove);
            RowsTop = 230;
            отдел = AddRow("Отдел (PREP)", new TextBox { Width = 200 });
            возврат_по_чеку = AddRow("Возврат по чеку №", new TextBox { Width = 120 });
            штрихкод = AddRow("Штрихкод", new TextBox { Width = 200 });
            строки_до = AddRow("Текст перед товарами", new TextBox { Width = 400 });
            строки_после = AddRow("Текст после товаров", new TextBox { Width = 400 });
            наличные = AddRow("Наличные", new NumericUpDown { DecimalPlaces = 2, Maximum = 99999999, Width = 120 });
            безнал1 = AddRow("Безнал 1", new NumericUpDown { DecimalPlaces = 2, Maximum = 99999999, Width = 120 });
            безнал2 = AddRow("Безнал 2", new NumericUpDown { DecimalPlaces = 2, Maximum = 99999999, Width = 120 });
            безнал3 = AddRow("Безнал 3", new NumericUpDown { DecimalPlaces = 2, Maximum = 99999999, Width = 120 });
            AddRow("Безнал 1 через", безнал_фо);
            безнал_фо.Items.AddRange(Enum.GetValues(typeof(PaymentType)).Cast<object>().ToArray());
            // The first PaymentType value is the default for the first cashless payment.
            безнал_фо.SelectedIndex = 0;
        }

        /// <summary>
        /// Rows whose name is empty or whitespace count nowhere: not in the sums and not in the
        /// empty-receipt check.
        /// </summary>
        internal IEnumerable<CheckItem> CheckItemsFiltered { get { return items.Where(i => !string.IsNullOrWhiteSpace(i.Наименование)); } }
        internal decimal СуммаРеализации { get { return CheckItemsFiltered.Where(i => !i.Возврат).Sum(i => i.Сумма); } }
        internal decimal СуммаВозврата { get { return CheckItemsFiltered.Where(i => i.Возврат).Sum(i => i.Сумма); } }
        internal decimal? Наличные { get; private set; }
        internal decimal? Безнал1 { get { return безнал1.Value; } }
        internal decimal? Безнал2 { get { return безнал2.Value; } }
        internal decimal? Безнал3 { get { return безнал3.Value; } }
        internal PaymentType БезналФО { get { return (PaymentType)безнал_фо.SelectedItem; } }
        internal string ВозвратПоЧекуNo { get { return возврат_по_чеку.Text.Trim(); } }
        internal string Отдел { get { return отдел.Text; } }
        /// <summary>
        /// A blank barcode gives null, not a barcode with an empty code.
        /// </summary>
        internal Штрихкод Barcode { get { return штрихкод.Text.Trim() == "" ? null : new Штрихкод { Код = штрихкод.Text.Trim() }; } }
        internal string[] XLinesBefore { get { return lines(строки_до); } }
        internal string[] XLinesAfter { get { return lines(строки_после); } }

        static string[] lines(TextBox box)
        {
            // Blank text gives null, not an empty array; CR and LF both split and empty lines are
            // dropped, so "a\r\n\r\nb" gives two lines.
            return box.Text.Trim() == "" ? null : box.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Operation("Печать чека")]
        internal override void OnOK()
        {
            // Commits the cell being typed into, so the filter and sums below see its value.
            grid.EndEdit();
            if (!CheckItemsFiltered.Any())
                throw new InvalidOperationException("В чеке нет товаров");
            // Without payments given the whole sum is paid in cash.
            var cashless = безнал1.Value + безнал2.Value + безнал3.Value;
            // Only when cash and all three cashless sums are zero: cash is then sales minus
            // returns, never below 0. Sales 150 and returns 20 give 130; sales 150 and returns 200
            // give 0. If any cashless sum is set, cash is taken as entered, even 0.
            Наличные = наличные.Value == 0 && cashless == 0 ? Math.Max(0, СуммаРеализации - СуммаВозврата) : наличные.Value;
            // Наличные is set before this, since the generator is given this control.
            var generator = AbstractCheckSequenceGenerator.Create(this, FR, this);
            BackgroundOperation.Run(Title, () => {
                FR.ExecuteScriptNice(Title, generator.GenerateSequence());
                FR.Reload();
            });
        }
    }
}
