using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.Settings
{
    /// <summary>
    /// "Названия форм оплаты": the names of the payment forms COMP pays with, cash (0) and
    /// cashless 1–3. "CHFO{n}" reads one, followed by the 16-character name it sets it.
    /// </summary>
    [FormName("Названия форм оплаты")]
    public class ФормыОплатыControl : EntitledUserControl, IPreinit
    {
        internal readonly TextBox[] names;

        public ФормыОплатыControl()
        {
            Title = "Названия форм оплаты";
            Size = new Size(410, 130);
            names = new[] { "Наличные", "Безнал 1", "Безнал 2", "Безнал 3" }
                .Select(label => AddRow(label, new TextBox { Width = 200, MaxLength = 16 })).ToArray();
        }

        void IPreinit.Preinit()
        {
            var read = BackgroundOperation.Run(Title, () => Enumerable.Range(0, names.Length).Select(i => FR.GetAnswer("CHFO" + i)).ToArray());
            for (int i = 0; i < names.Length; i++)
                names[i].Text = read[i].Substring(1).TrimEnd();
        }

        [Operation("Запись названий форм оплаты")]
        internal override void OnOK()
        {
            FR.ExecuteScriptNice(Title, names.Select((t, i) => "CHFO{0}{1}".FormatWith(i, t.Text.ForceLength(16))));
        }
    }
}
