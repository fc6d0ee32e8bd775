using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.CurrencyExchange
{
    /// <summary>
    /// "Классификатор валют": the register's currency table, changed with currencies from the
    /// НБУ list. OK rewrites the table in order: VCPB, "VCPC{slot:D2}{code:D3}{letters}{name,32}"
    /// for each currency, "VCPD{slot:D2}" for the slots left over, VCPE.
    /// </summary>
    public class ProgramControl : EntitledUserControl
    {
        internal readonly BindingList<Currency> table = new BindingList<Currency>();
        internal readonly ComboBox nbu = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly DataGridView grid = new DataGridView {
            Location = new Point(8, 70), Size = new Size(500, 220), ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };
        /// <summary>
        /// The number of slots the register held when last loaded or written; used to clear slots
        /// freed by removals.
        /// </summary>
        int slots_in_use;

        public ProgramControl()
        {
            Title = "Классификатор валют";
            Size = new Size(520, 300);
            AddRow("Валюта НБУ", nbu);
            var add = AddRow("", new Button { Text = "Добавить", AutoSize = true });
            var remove = new Button { Text = "Удалить", AutoSize = true, Location = new Point(add.Right + 8, add.Top) };
            Controls.Add(remove);
            Controls.Add(grid);
            nbu.Items.AddRange(Currency.НБУ.Cast<object>().ToArray());
            nbu.SelectedIndex = 0;
            grid.DataSource = table;
            add.Click += (o, e) => Add((Currency)nbu.SelectedItem);
            remove.Click += (o, e) => {
                if (grid.CurrentRow != null)
                    table.RemoveAt(grid.CurrentRow.Index);
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (var c in Currency.CurrentConfig)
                table.Add(c);
            slots_in_use = table.Count;
        }

        internal void Add(Currency c)
        {
            // A code already in the table is refused. There are at most 32 rows, matching the
            // two-digit slot numbers.
            if (table.Any(t => t.Code == c.Code))
                throw new InvalidOperationException("Валюта {0} уже есть в таблице".FormatWith(c.CC));
            if (table.Count == 32)
                throw new InvalidOperationException("В таблице не больше 32 валют");
            table.Add(c);
        }

        [Operation("Запись классификатора валют")]
        internal override void OnOK()
        {
            // Slots are numbered from 1 in table order, so removing a row shifts the later
            // currencies down. With 5 loaded and 3 left, this writes VCPC01 to VCPC03, then VCPD04
            // and VCPD05. The letters are left-aligned in 3 places and the name is forced to 32.
            var script = new[] { "VCPB" }
                .Concat(table.Select((c, i) => "VCPC{0:D2}{1:D3}{2,-3}{3}".FormatWith(i + 1, c.Code, c.CC, c.Name.ForceLength(32))))
                .Concat(Enumerable.Range(table.Count + 1, Math.Max(0, slots_in_use - table.Count)).Select(slot => "VCPD{0:D2}".FormatWith(slot)))
                .Concat(new[] { "VCPE" });
            FR.ExecuteScriptNice(Title, script.ToArray());
            // After writing, the register holds exactly the table's slots.
            slots_in_use = table.Count;
        }
    }
}
