using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace SC.Controls
{
    /// <summary>
    /// "Соединение...": a serial port and rate, or a tcp/ip host[:port], and the password. The
    /// choices are kept in Settings, which MainForm reads to reconnect at start when Remember is set.
    /// </summary>
    [FormName("connect2", EnsureEkkrIsConnected = false)]
    class connect2 : EntitledUserControl
    {
        /// <summary>
        /// Shown in the port list in place of a port name, and saved as an empty Port.
        /// </summary>
        const string auto = "(автоопределение)";
        static Properties.Settings settings { get { return Properties.Settings.Default; } }

        internal readonly RadioButton serial = new RadioButton { Text = "COM-порт", AutoSize = true };
        internal readonly RadioButton tcp = new RadioButton { Text = "tcp/ip", AutoSize = true };
        internal readonly ComboBox port = new ComboBox { Width = 160 };
        internal readonly ComboBox rate = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly TextBox host = new TextBox { Width = 160 };
        internal readonly TextBox password = new TextBox { Width = 160, UseSystemPasswordChar = true };
        internal readonly CheckBox remember = new CheckBox { Text = "Подключаться при запуске", AutoSize = true };

        public connect2()
        {
            Title = "Соединение с ЭККР";
            Size = new Size(330, 220);
            port.Items.Add(auto);
            // Ports are read once when the control is built and sorted by name.
            port.Items.AddRange(SerialPort.GetPortNames().OrderBy(p => p).ToArray());
            rate.Items.AddRange(new object[] { 9600, 19200, 38400, 57600, 115200 });

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.Controls.Add(serial, 0, 0);
            table.Controls.Add(port, 1, 0);
            table.Controls.Add(new Label { Text = "Скорость", AutoSize = true }, 0, 1);
            table.Controls.Add(rate, 1, 1);
            table.Controls.Add(tcp, 0, 2);
            table.Controls.Add(host, 1, 2);
            table.Controls.Add(new Label { Text = "Пароль", AutoSize = true }, 0, 3);
            table.Controls.Add(password, 1, 3);
            table.Controls.Add(remember, 0, 4);
            table.SetColumnSpan(remember, 2);
            Controls.Add(table);

            serial.CheckedChanged += (o, e) => port.Enabled = rate.Enabled = serial.Checked;
            tcp.CheckedChanged += (o, e) => host.Enabled = tcp.Checked;
            serial.Checked = settings.RecentProtocol == ConnectionProtocol.Serial;
            // Exactly one protocol is checked; any saved protocol other than Serial selects
            // tcp/ip.
            tcp.Checked = !serial.Checked;
            port.Text = string.IsNullOrEmpty(settings.Port) ? auto : settings.Port;
            // A saved rate that is not in the list leaves nothing selected, so 115200 is used.
            rate.SelectedItem = settings.Rate;
            if (rate.SelectedIndex < 0)
                rate.SelectedItem = 115200;
            host.Text = settings.RecentIP;
            password.Text = settings.Password;
            remember.Checked = settings.Remember;
        }

        [Operation("Подключение ЭККР")]
        internal override void OnOK()
        {
            settings.RecentProtocol = tcp.Checked ? ConnectionProtocol.Tcp : ConnectionProtocol.Serial;
            // The placeholder is saved as an empty string and shown again as the placeholder on
            // the next open.
            settings.Port = port.Text == auto ? "" : port.Text.Trim();
            settings.Rate = (int)rate.SelectedItem;
            settings.RecentIP = host.Text.Trim();
            // The password is saved as typed, without trimming.
            settings.Password = password.Text;
            settings.Remember = remember.Checked;
            // Saved before connecting, so the choices are kept even if the connection fails.
            settings.Save();

            // Copied to locals so the background connection uses exactly the values saved here.
            string p = settings.Port, h = settings.RecentIP, pwd = settings.Password;
            int r = settings.Rate;
            if (tcp.Checked)
                BackgroundOperation.Run("Подключение ЭККР: " + h, () => FR.Connect(h, pwd));
            else
                BackgroundOperation.Run("Подключение ЭККР: " + (p == "" ? auto : p), () => FR.Connect(p, r, pwd));
        }
    }
}
