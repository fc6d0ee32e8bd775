/*
 * Shows and edits exchange rates for each configured currency in a grid bound to the rates list,
 * reading from and writing to the device through FR. OnLoad starts load on a pool thread, which
 * queries each currency and hands each parsed rate to the UI thread. OnOK turns every row into a
 * command string through script() and runs them as one script. If the device reports a protocol
 * error while the business day is open, it offers to retry with "NREP" placed in front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SC.IPOS;
using NLog;
using SC.Controls;
using System.Threading;
using Brivato.EKKR;
using SC.Utils;
using System.Linq;


namespace SC.CurrencyExchange
{
    public partial class SetExchangeRateControl : EntitledUserControl
    {
        /// <summary>
        /// Bound to the grid through bindingSource1; it is changed only on the UI thread.
        /// </summary>
        readonly BindingList<UAH2XXXExchangeRate> rates = new BindingList<UAH2XXXExchangeRate>();

        public SetExchangeRateControl()
        {
            InitializeComponent();

            {
                var currencies = Currency.CurrentConfig.ToList();
                // An empty Currency at index 0 gives the combo box column an item for rows without
                // a set code.
                currencies.Insert(0, new Currency());
                currencyBindingSource.DataSource = currencies;
            }
            bindingSource1.DataSource = rates;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;    
            // On Mono, Column1 is passed to Mono.Костыли.Применить.
            if (Mono.Detected)
                Mono.Костыли.Применить(Column1);

            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                col.HeaderCell.Style.Font = new Font(dataGridView1.Font.FontFamily, 8);
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ThreadPool.QueueUserWorkItem(load);
        }

        void load(object _unused_)
        {
            foreach (var currency in Currency.CurrentConfig)
            {
                try
                {
                    // The code is padded to three digits, so code 5 sends "CVLG1005".
                    var response = FR.Command(string.Format("CVLG1{0:D3}", currency.Code));
                    var rate = UAH2XXXExchangeRate.From(response);
                    // The BindingList feeds the grid, so rows are added on the UI thread.
                    this.BeginInvokeAction(() =>
                    {
                        rates.Add(rate);
                    });
                    
                }
                catch (Exception ex)
                {
                    // A response containing SOFTNOTAV skips only this currency.
                    if (ex is EkkrOperationErrorException ekkr_err && ekkr_err.Response != null && ekkr_err.Response.ContainsMessage("SOFTNOTAV"))
                    {
                        // пропускаем
                        continue;
                    }
                    try
                    {
                        // Any other error is rethrown on the UI thread and loading stops. If the
                        // posting itself fails, that failure is ignored.
                        this.BeginInvoke(@throw(ex));
                    }
                    catch
                    { }
                    break;
                }
            }
        }

        static Action @throw(Exception E)
        {
            return () => { throw E; };
        }

        static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

        internal override void OnOK()
        {
            // Built once, so a retry sends the same commands.
            var script = this.script().ToArray();
            try
            {
                FR.ExecuteScriptNice("Сохранение...", script);
            }
            catch (EkkrOperationErrorException e)
            {
                if (e.Response != null
                    && e.Response.ContainsMessage("SOFTPROTOC")
                    && FR.IsBussinessDayOpen())
                {
                    if (MessageBoxEx.Show(this,
                              "Ошибка выполнения команды. Закрыть смену и попробовать ещё раз?",
                              "Ошибка", MessageBoxButtons.YesNo, MessageBoxIcon.Error)
                        == DialogResult.Yes)
                    {
                        // The retry runs the whole script again after the "NREP" command.
                        var script2 = Enumerable.Repeat("NREP", 1).Concat(script).ToArray();
                        FR.ExecuteScriptNice("Сохранение...", script2);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        IEnumerable<string> script()
        {
            foreach (UAH2XXXExchangeRate row in rates)
            {
                // Rates are scaled to integers with eight implied decimals, and a null rate
                // becomes 0. For example, 27.5 becomes 2750000000, which D12 writes as
                // "002750000000".
                long buy = (long)(row.BuyRate.GetValueOrDefault(0) * 100000000);
                long sale = (long)(row.SaleRate.GetValueOrDefault(0) * 100000000);
                long reg = (long)(row.RegulatorRate.GetValueOrDefault(0) * 100000000);
                yield return "CVLP1{0:D3}{1:D12}{2:D12}{3:D12}".FormatWith(row.CurrencyCode,
                    buy, sale, reg);
            }
        }

        private void uAH2XXXExchangeRateDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError suppresses the grid's default error dialog; here bad cell input
            // is only logged.
            logger.Error("cell[{0},{1}]: {2}: {3}", e.ColumnIndex, e.RowIndex, e.Exception.GetType().Name, e.Exception.Message);
        }

        private void bindingNavigatorDeleteItem_Click_1(object sender, EventArgs e)
        {
            // The selection is copied first, so removing rows does not change the sequence being
            // looped over.
            foreach (var item in dataGridView1.SelectedRows<UAH2XXXExchangeRate>().ToArray())
            {
                rates.Remove(item);
            }
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative row indexes are header cells and are left alone.
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex.In(dataGridViewTextBoxColumn2.Index, dataGridViewTextBoxColumn3.Index, dataGridViewTextBoxColumn4.Index)
                    && e.Value is decimal)
                {
                    e.Value = Currency.FormatExchangeRate((decimal)e.Value);
                    // Marks the value as final, so the column's N8 style is not applied on top of
                    // it.
                    e.FormattingApplied = true;
                }
            }
        }
    }
}
