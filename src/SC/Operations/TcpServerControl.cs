using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Operations
{
    /// <summary>
    /// "Доступ по tcp/ip": the register's own tcp/ip access. "GUID" reads its identifier (32 hex
    /// digits), whether access is on (1) and the port (5 digits); "GUID{0|1}{port:D5}" sets them.
    /// </summary>
    [FormName("tcpserver")]
    public class TcpServerControl : EntitledUserControl, IPreinit
    {
        internal readonly TextBox guid = new TextBox { Width = 260, ReadOnly = true };
        internal readonly CheckBox enabled = new CheckBox { Text = "разрешён", AutoSize = true };
        internal readonly NumericUpDown port = new NumericUpDown { Minimum = 1, Maximum = 65535, Width = 80 };

        public TcpServerControl()
        {
            Title = "Доступ по tcp/ip";
            Size = new Size(470, 100);
            AddRow("Идентификатор ЭККР", guid);
            AddRow("Доступ по tcp/ip", enabled);
            AddRow("Порт", port);
        }

        void IPreinit.Preinit()
        {
            var answer = FR.GetAnswerNice("GUID", Title);
            guid.Text = answer.Substring(0, 32);
            enabled.Checked = answer[32] == '1';
            port.Value = int.Parse(answer.Substring(33, 5));
        }

        [Operation("Настройка доступа по tcp/ip")]
        internal override void OnOK()
        {
            FR.CommandNice("GUID{0}{1:D5}".FormatWith(enabled.Checked ? 1 : 0, (int)port.Value), Title);
        }
    }
}
