using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Settings
{
    /// <summary>
    /// "Денежная единица": the money unit the register prints with sums. "CVAL" reads it, "CVAL"
    /// followed by the 5-character name sets it.
    /// </summary>
    [FormName("Финансовые настройки")]
    public class ДенежнаяЕдиницаControl : EntitledUserControl, IPreinit
    {
        internal readonly TextBox unit = new TextBox { Width = 100, MaxLength = 5 };

        public ДенежнаяЕдиницаControl()
        {
            Title = "Денежная единица";
            Size = new Size(310, 45);
            AddRow("Денежная единица", unit);
        }

        void IPreinit.Preinit()
        {
            unit.Text = FR.GetAnswerNice("CVAL", Title).TrimEnd();
        }

        [Operation("Установка денежной единицы")]
        internal override void OnOK()
        {
            FR.CommandNice("CVAL" + unit.Text.ForceLength(5), Title);
        }
    }
}
