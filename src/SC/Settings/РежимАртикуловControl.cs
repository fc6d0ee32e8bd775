/*
 * Lets the user pick the article-table mode from every ArtikulMode value. Preinit selects the
 * register's current mode. OnOK sends the chosen mode and then reloads the register, both in one
 * background operation.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.Settings
{
    /// <summary>"Режим артикульной таблицы": "ARMO{mode}", then the register is read again.</summary>
    [FormName("ARMO")]
    public class РежимАртикуловControl : EntitledUserControl, IPreinit
    {
        internal readonly ComboBox mode = new ComboBox { Width = 320, DropDownStyle = ComboBoxStyle.DropDownList };

        public РежимАртикуловControl()
        {
            Title = "Режим артикульной таблицы";
            Size = new Size(530, 45);
            mode.Items.AddRange(Enum.GetValues(typeof(ArtikulMode)).Cast<object>().ToArray());
            // Only the shown text changes, with underscores becoming spaces; the items stay
            // ArtikulMode values, so the cast in OnOK works.
            mode.Format += (o, e) => e.Value = e.Value.ToString().Replace('_', ' ');
            AddRow("Режим", mode);
        }

        void IPreinit.Preinit()
        {
            mode.SelectedItem = FR.Режим_артикульной_таблицы;
        }

        [Operation("Установка режима артикульной таблицы")]
        internal override void OnOK()
        {
            BackgroundOperation.Run(() => {
                // {0:D} formats the enum as its integer value, so a mode with value 2 sends
                // "ARMO2"; Reload follows so the register's state is read again after the change.
                FR.Command("ARMO{0:D}", (ArtikulMode)mode.SelectedItem);
                FR.Reload();
            });
        }
    }
}
