/*
 * Shows and writes the cross rates between every pair of configured currencies. On load it reads
 * both directions of each pair from the register in the background and lists one row per pair. The
 * two rate columns are editable and the code columns are not. OnOK writes both directions of every
 * row back in one script, each rate as a whole number of hundred-millionths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brivato.EKKR;
using SC.Controls;

namespace SC.CurrencyExchange
{
    /// <summary>
    /// "Кросс-курсы валют": the rates between two programmed currencies, each pair read both ways
    /// with "CVLG2{code1:D3}{code2:D3}" and written with "CVLP2{code1:D3}{code2:D3}{rate×10^8:D12}".
    /// </summary>
    public class SetExchangeRateC2CControl : EntitledUserControl
    {
        internal readonly BindingList<XExchangeRate> rates = new BindingList<XExchangeRate>();
        internal readonly DataGridView grid = new DataGridView {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false
        };

        public SetExchangeRateC2CControl()
        {
            Title = "Кросс-курсы валют";
            Size = new Size(620, 300);
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Code1", HeaderText = "Валюта 1", ReadOnly = true });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Code2", HeaderText = "Валюта 2", ReadOnly = true });
            grid.Columns.Add(new DataGridViewDecimalTextBoxColumn { DataPropertyName = "ExchangeRate12", HeaderText = "Курс 1→2", Before = 4, After = 8, Width = 180 });
            grid.Columns.Add(new DataGridViewDecimalTextBoxColumn { DataPropertyName = "ExchangeRate21", HeaderText = "Курс 2→1", Before = 4, After = 8, Width = 180 });
            grid.DataSource = rates;
            Controls.Add(grid);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The currency order here fixes which code of a pair is Code1 and which is Code2.
            var codes = Currency.CurrentConfig.Select(c => c.Code).ToArray();
            // Only pairs with i less than j are taken, so each unordered pair gives one row. For
            // example, three currencies give three rows and six CVLG2 reads, all made before the
            // grid is filled.
            var pairs = BackgroundOperation.Run(Title, () =>
                (from i in Enumerable.Range(0, codes.Length)
                 from j in Enumerable.Range(i + 1, codes.Length - i - 1)
                 select XExchangeRate.From(FR.Command("CVLG2{0:D3}{1:D3}", codes[i], codes[j]), FR.Command("CVLG2{0:D3}{1:D3}", codes[j], codes[i]))).ToArray());
            foreach (var pair in pairs)
                rates.Add(pair);
        }

        [Operation("Запись кросс-курсов")]
        internal override void OnOK()
        {
            grid.EndEdit();
            // A rate left empty passes this check, because a comparison with null is false, and is
            // then written as zero by GetValueOrDefault.
            if (rates.Any(r => r.ExchangeRate12 < 0 || r.ExchangeRate21 < 0))
                throw new InvalidOperationException("Курс не может быть отрицательным");
            // Each row yields two commands, so the script has twice as many lines as the grid. A
            // rate of 1.25 is sent as 125000000, padded to "000125000000".
            FR.ExecuteScriptNice(Title, rates.SelectMany(r => new[] {
                "CVLP2{0:D3}{1:D3}{2:D12}".FormatWith(r.Code1, r.Code2, (long)(r.ExchangeRate12.GetValueOrDefault() * 100000000)),
                "CVLP2{0:D3}{1:D3}{2:D12}".FormatWith(r.Code2, r.Code1, (long)(r.ExchangeRate21.GetValueOrDefault() * 100000000))
            }).ToArray());
        }
    }
}
