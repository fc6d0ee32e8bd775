/*
 * Edits the payees of the inherited получатели list through a grid. Until loaded is set, edits are
 * not tracked; after that, each added or edited payee is flagged Программировать, and each removed
 * one is kept aside. OK sends one command per flagged payee, then one per removed payee carrying
 * only its code. On success it clears the removed list and the flags.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.ПТКС
{
    /// <summary>
    /// "ПТКС: получатели платежей": the payees in a grid. A payee added or changed is marked
    /// Программировать and sent with OK ("PRPR"); a removed one is sent with empty fields, which
    /// deletes it.
    /// </summary>
    public class PTKCDatabaseControl : ПТКСControl
    {
        internal readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        /// <summary>
        /// Removed payees are kept so OnOK can send a command carrying only their code; they are
        /// forgotten only after the script succeeds.
        /// </summary>
        internal readonly System.Collections.Generic.List<Получатель> removed = new System.Collections.Generic.List<Получатель>();
        /// <summary>
        /// False while the list is being filled, so loading the rows does not flag every payee for
        /// sending.
        /// </summary>
        bool loaded;

        public PTKCDatabaseControl()
        {
            Title = "ПТКС: получатели платежей";
            Size = new Size(760, 300);
            Controls.Add(grid);
            Controls.Add(ListButtons(() => получатели.AddNew(), () => {
                // When no row is current, DataBoundItem is null (or another type), and nothing is
                // removed.
                var current = grid.CurrentRow?.DataBoundItem as Получатель;
                if (current != null) {
                    removed.Add(current);
                    получатели.Remove(current);
                }
            }));
            grid.DataSource = получатели;
            получатели.AllowNew = true;
            получатели.ListChanged += (o, e) => {
                // The bounds check guards e.NewIndex, which is -1 for list-wide changes such as a
                // reset; an ItemAdded at index 3 flags the fourth payee.
                if (loaded && e.NewIndex >= 0 && e.NewIndex < получатели.Count
                    && (e.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged || e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded))
                    получатели[e.NewIndex].Программировать = true;
            };
            // A cell edit reaches no ListChanged: Получатель does not tell of its changes.
            grid.CellValueChanged += (o, e) => {
                // e.RowIndex is -1 for the header row; otherwise the row index is the list index,
                // because the grid is bound straight to получатели.
                if (loaded && e.RowIndex >= 0)
                    получатели[e.RowIndex].Программировать = true;
            };
        }

        /// <summary>
        /// Sets loaded, which turns on the two flagging handlers above.
        /// </summary>
        protected override void OnПолучателиЗагружены()
        {
            loaded = true;
        }

        [Operation("Запись получателей платежей")]
        internal override void OnOK()
        {
            var script = получатели.Where(п => п.Программировать).Select(п => {
                // ToArray runs the whole query before sending, so one flagged payee without a code
                // or name stops the entire script and nothing is sent.
                if (п.Внутренний_код <= 0 || string.IsNullOrWhiteSpace(п.Наименование_получателя))
                    throw new InvalidOperationException("У получателя должны быть код и наименование");
                return п.ToCommand();
            }).Concat(removed.Select(п => new Получатель { Внутренний_код = п.Внутренний_код }.ToCommand())).ToArray();
            FR.ExecuteScriptNice(Title, script);
            // Reached only if the script did not throw, so after a failure the removals and flags
            // stay and OK can send them again.
            removed.Clear();
            foreach (var п in получатели)
                п.Программировать = false;
        }
    }
}
