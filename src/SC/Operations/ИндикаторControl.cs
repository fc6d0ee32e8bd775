using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Operations
{
    /// <summary>
    /// "Индикатор": what the built-in customer display shows while idle ("DISP" reads it, followed
    /// by 20 characters sets it) and its brightness ("DIsp" reads it, "DIsp{1-8}" sets it).
    /// </summary>
    [FormName("indicator304")]
    public class ИндикаторControl : EntitledUserControl, IPreinit
    {
        internal readonly TextBox text = new TextBox { Width = 200, MaxLength = 20 };
        internal readonly NumericUpDown brightness = new NumericUpDown { Minimum = 1, Maximum = 8, Value = 4, Width = 60 };

        public ИндикаторControl()
        {
            Title = "Индикатор";
            Size = new Size(410, 75);
            AddRow("Текст в режиме ожидания", text);
            AddRow("Яркость", brightness);
        }

        void IPreinit.Preinit()
        {
            var read = BackgroundOperation.Run(Title, () => new[] { FR.GetAnswer("DISP"), FR.GetAnswer("DIsp") });
            text.Text = read[0].TrimEnd();
            brightness.Value = int.Parse(read[1]);
        }

        [Operation("Настройка индикатора")]
        internal override void OnOK()
        {
            FR.ExecuteScriptNice(Title, new[] { "DISP" + text.Text.ForceLength(20), "DIsp" + brightness.Value });
        }
    }
}
