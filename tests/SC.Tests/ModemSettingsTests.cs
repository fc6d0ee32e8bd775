/*
 * Tests modem settings: converting between modem_config and modem_config_64 in both directions,
 * then the TCP/IP and server-address screens on a "modem" emulator, each saved, reopened and
 * checked with a bad value.
 */
using System;
using System.Linq;
using System.Net;
using EkkrEmulator;
using SC.Modem;
using Xunit;

namespace SC.Tests
{
    public class ModemSettingsTests
    {
        [Fact]
        public void Block_round_trips_through_modem_config()
        {
            var config = new modem_config {
                Static_IP = IPAddress.Parse("192.0.2.10"), Static_Mask = IPAddress.Parse("255.255.255.0"),
                Acquirer_host = "acq.example:7000", Report_server = "192.0.2.20:7001"
            };
            // A config with a static address becomes a block with SETUP_FLG 2, and converting back
            // restores the addresses and both servers.
            var block = (modem_config_64)config;
            Assert.Equal((ushort)2, block.SETUP_FLG);
            var back = (modem_config)block;
            Assert.False(back.UseDHCP);
            Assert.Equal("192.0.2.10", back.Static_IP.ToString());
            Assert.Equal("acq.example:7000", back.Acquirer_host);
            Assert.Equal("192.0.2.20:7001", back.Report_server);

            config.UseDHCP = true;
            config.Acquirer_host = "192.0.2.30:7000";
            back = (modem_config)(modem_config_64)config;
            Assert.True(back.UseDHCP);
            Assert.Equal("0.0.0.0", back.Static_IP.ToString());
            Assert.Equal("192.0.2.30:7000", back.Acquirer_host);

            // A host name is accepted for the acquirer but not for the report server, where the
            // conversion throws.
            config.Report_server = "stat.example:7001";
            Assert.Throws<InvalidOperationException>(() => (modem_config_64)config);
            // Port 99999 is above 65535, so endpoint.Parse returns null.
            Assert.Null(endpoint.Parse("host:99999"));
        }

        [Fact]
        public void Static_settings_are_saved_and_shown_again_and_in_the_device_info()
        {
            Gui.WithMainForm(new Device("modem"), (main, emulator) => {
                // The screen opens showing the emulator's current address, 10.0.2.50.
                var screen = Gui.Open<НастройкаTcpIpControl>("extmodem");
                Assert.Equal("10.0.2.50", screen.ip.Text);
                screen.ip.Text = "10.0.3.7";
                screen.gateway.Text = "10.0.3.1";
                screen.OnOK();

                var again = Gui.Open<НастройкаTcpIpControl>("extmodem");
                Assert.Equal("10.0.3.7", again.ip.Text);
                Assert.Equal("10.0.3.1", again.gateway.Text);
                // An address with only three parts is refused on OnOK with "Недопустимый адрес".
                again.dns1.Text = "10.0.3";
                Assert.StartsWith("Недопустимый адрес", Assert.Throws<InvalidOperationException>(() => again.OnOK()).Message);

                // The modem information item shows a message box that includes the newly saved
                // address.
                using (var answers = new DialogAnswers()) {
                    main.RunHandler("информацияОМодемеToolStripMenuItem_Click");
                    Assert.Contains("IP-адрес: 10.0.3.7", answers.Texts.Single());
                }
            });
        }

        [Fact]
        public void Server_addresses_are_saved_and_a_malformed_one_refused()
        {
            Gui.WithMainForm(new Device("modem"), (main, emulator) => {
                var screen = Gui.Open<АдресСервераControl>("mtm01servers");
                Assert.Equal("127.0.0.1:5000", screen.acquirer.Text);
                screen.acquirer.Text = "acquirer.example:6000";
                screen.OnOK();
                Assert.Equal("acquirer.example:6000", Gui.Open<АдресСервераControl>("mtm01servers").acquirer.Text);

                // A port above 65535 in the statistics address is refused on OnOK.
                screen.statistics.Text = "127.0.0.1:99999";
                Assert.Throws<InvalidOperationException>(() => screen.OnOK());
            });
        }
    }
}
