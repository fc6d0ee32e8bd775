/*
 * Edits the modem's network settings. Preinit reads the configuration block in the background and
 * fills the boxes from it. OnOK puts the DHCP choice and, with DHCP off, the five addresses into
 * that same block and writes it back, so its other fields go back as they were read.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace SC.Modem
{
    /// <summary>"Настройка tcp/ip...": DHCP or the modem's static address, gateway, mask and DNS servers.</summary>
    [FormName("extmodem")]
    public class НастройкаTcpIpControl : EntitledUserControl, IPreinit
    {
        internal readonly CheckBox dhcp = new CheckBox { Text = "получать по DHCP", AutoSize = true };
        internal readonly TextBox ip, gateway, mask, dns1, dns2;
        modem_config config;

        public НастройкаTcpIpControl()
        {
            Title = "Настройка tcp/ip";
            Size = new Size(360, 185);
            AddRow("Сетевые настройки", dhcp);
            ip = AddRow("IP-адрес", new TextBox { Width = 140 });
            mask = AddRow("Маска", new TextBox { Width = 140 });
            gateway = AddRow("Шлюз", new TextBox { Width = 140 });
            dns1 = AddRow("DNS1", new TextBox { Width = 140 });
            dns2 = AddRow("DNS2", new TextBox { Width = 140 });
            // The address boxes can be edited only while DHCP is off, including after Preinit
            // ticks the box.
            dhcp.CheckedChanged += (o, e) => ip.Enabled = mask.Enabled = gateway.Enabled = dns1.Enabled = dns2.Enabled = !dhcp.Checked;
        }

        void IPreinit.Preinit()
        {
            config = BackgroundOperation.Run(Title, () => modem_config.Read(FR));
            dhcp.Checked = config.UseDHCP;
            ip.Text = config.Static_IP.ToString();
            mask.Text = config.Static_Mask.ToString();
            gateway.Text = config.Static_GW.ToString();
            dns1.Text = config.DNS1.ToString();
            dns2.Text = config.DNS2.ToString();
        }

        /// <summary>
        /// Returns the text as a four-byte IPv4 address or throws with the field's name; an IPv6
        /// text passes TryParse but fails the byte count.
        /// </summary>
        static IP address(TextBox box, string name)
        {
            IPAddress a;
            // Four numbers: IPAddress alone would also take "10.0.3" as 10.0.0.3.
            if (box.Text.Trim().Split('.').Length != 4 || !IPAddress.TryParse(box.Text.Trim(), out a) || a.GetAddressBytes().Length != 4)
                throw new InvalidOperationException("Недопустимый адрес: " + name);
            return a;
        }

        [Operation("Запись настроек tcp/ip")]
        internal override void OnOK()
        {
            config.UseDHCP = dhcp.Checked;
            // With DHCP on, the static fields stay as read, and text in the disabled boxes is
            // neither checked nor written.
            if (!dhcp.Checked) {
                // The first bad address throws before Write runs, so nothing is sent to the modem.
                config.Static_IP = address(ip, "IP-адрес");
                config.Static_Mask = address(mask, "маска");
                config.Static_GW = address(gateway, "шлюз");
                config.DNS1 = address(dns1, "DNS1");
                config.DNS2 = address(dns2, "DNS2");
            }
            BackgroundOperation.Run(Title, () => config.Write(FR));
        }
    }
}
