/*
 * Turns rows edited in a grid into one currency-totals document for the register, sent as a single
 * script that opens with RESB, has one command per row and closes with RESE. The grid, the
 * Добавить and Удалить buttons and the row-kind handler all work on the same operations list, so
 * what the grid shows is what OnOK sends. A row switched to Convertion is replaced, through
 * BeginInvokeAction, by a RegisterTotalsOperationEx copy. OnOK commits any pending cell edit, then
 * refuses an empty document or the first unfit row before anything is sent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.CurrencyExchange
{
    /// <summary>
    /// "Документ подведения итогов по валюте": rows of RegisterTotalsOperation sent between RESB
    /// and RESE, each with its ToCommand(); a row whose sums don't match its rate is refused. A row
    /// whose kind is set to Convertion becomes a RegisterTotalsOperationEx with the same values.
    /// </summary>
    public class RegisterTotalsControl : EntitledUserControl
    {
        internal readonly BindingList<RegisterTotalsOperation> operations = new Mono.Костыли.TypedBindingList<RegisterTotalsOperation> { AllowNew = true };
        internal readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };

        public RegisterTotalsControl()
        {
            Title = "Документ подведения итогов по валюте";
            Size = new Size(760, 300);
            Controls.Add(grid);
            // New rows always start as Купівля; the Convertion swap below is the only place a row
            // changes type.
            Controls.Add(ListButtons(() => operations.Add(new RegisterTotalsOperation(OperationType.Купівля)), () => {
                if (grid.CurrentRow != null)
                    operations.RemoveAt(grid.CurrentRow.Index);
            }));
            grid.DataSource = operations;
            grid.CellValueChanged += (o, e) => {
                // RowIndex is -1 for header cells, which have no row to check.
                var op = e.RowIndex >= 0 ? operations[e.RowIndex] : null;
                // The type test stops the swap from repeating: once a row is a
                // RegisterTotalsOperationEx, later edits to it leave it alone.
                if (op != null && op.OperationType == OperationType.Convertion && !(op is RegisterTotalsOperationEx))
                    this.BeginInvokeAction(() => operations[operations.IndexOf(op)] = new RegisterTotalsOperationEx {
                        CurrencyCode = op.CurrencyCode, Rate = op.Rate, DateTime = op.DateTime, Count = op.Count, SumF = op.SumF, SumN = op.SumN,
                    });
            };
        }

        [Operation("Документ подведения итогов по валюте")]
        internal override void OnOK()
        {
            // Without EndEdit, a value still being typed would not have reached its row and would
            // be checked and sent stale.
            grid.EndEdit();
            if (operations.Count == 0)
                throw new InvalidOperationException("Документ не содержит операций");
            // A row fails here when it has no currency or when IsValid is anything but true.
            var bad = operations.FirstOrDefault(o => o.CurrencyCode == null || o.IsValid != true);
            if (bad != null)
                throw new InvalidOperationException("Операция {0}: не указана валюта или сумма в гривнах не равна сумме в валюте по курсу".FormatWith(bad));
            FR.ExecuteScriptNice(Title, new[] { "RESB" }.Concat(operations.Select(o => o.ToCommand())).Concat(new[] { "RESE" }).ToArray());
        }
    }
}
