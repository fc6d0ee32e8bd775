/*
 * Opens operation screens by their FormName through Gui.Open, fills their input controls directly,
 * and calls OnOK as the OK button would. Each test then checks the emulated device's paper, cash
 * or settings. Tests cover an accepted input and a refused one: the screen itself refuses with
 * InvalidOperationException, and the device refuses with EkkrOperationErrorException.
 */
using System;
using System.Linq;
using Brivato.EKKR;
using EkkrEmulator;
using SC.Operations;
using Xunit;

namespace SC.Tests
{
    /// <summary>The operation screens, opened by their FormName and confirmed with OK.</summary>
    public class OperationScreensTests
    {
        [Fact]
        public void Periodic_report_by_dates_and_numbers_refuses_a_reversed_range()
        {
            Gui.WithMainForm(new Device { ZNumber = 3 }, (main, emulator) => {
                var screen = Gui.Open<ПериодическийОтчётControl>("периодический отчёт");
                // The date range is sent as given, and the printed header joins both dates as
                // yyyyMMdd.
                screen.date_from.Value = new DateTime(2026, 1, 1);
                screen.date_to.Value = new DateTime(2026, 1, 31);
                screen.OnOK();
                Assert.Contains("ПЕРІОДИЧНИЙ ЗВІТ 20260101-20260131", emulator.Device.Paper);

                // Moving the start past the end is caught on the client, before any request is
                // made.
                screen.date_from.Value = new DateTime(2026, 2, 1);
                Assert.Equal("Начало периода позже его конца", Assert.Throws<InvalidOperationException>(() => screen.OnOK()).Message);

                screen.by_numbers.Checked = true;
                // With by_numbers checked, the number range replaces the dates. Z2..Z3 lies within
                // the device's ZNumber of 3, while 4 exceeds it, so the device refuses.
                screen.number_from.Value = 2;
                screen.number_to.Value = 3;
                screen.OnOK();
                Assert.Contains("ПЕРІОДИЧНИЙ ЗВІТ Z2-Z3", emulator.Device.Paper);
                screen.number_to.Value = 4;
                Assert.Throws<EkkrOperationErrorException>(() => screen.OnOK());
            });
        }

        [Fact]
        public void Cash_in_and_out_change_the_drawer_and_out_above_it_is_refused()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var cash_in = Gui.Open<ВнесениеControl>("Внесение");
                Assert.Equal("Внесение денег в кассу", cash_in.Title);
                // Amounts are entered in hryvnias and stored in kopecks: 150.50 becomes 15050. The
                // tree view must refresh to show the new cash.
                cash_in.amount.Value = 150.50m;
                cash_in.OnOK();
                Assert.Equal(15050, emulator.Device.Cash);
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Наличные в кассе: 150,50"));

                // The same control serves withdrawal under another FormName. 200 exceeds the
                // 150.50 in the drawer, so the device answers with SOFTNEED, and withdrawing 50.50
                // then leaves 10000.
                var cash_out = Gui.Open<ВнесениеControl>("Изъятие");
                cash_out.amount.Value = 200;
                Assert.True(Assert.Throws<EkkrOperationErrorException>(() => cash_out.OnOK()).Response.ContainsMessage("SOFTNEED"));
                cash_out.amount.Value = 50.50m;
                cash_out.OnOK();
                Assert.Equal(10000, emulator.Device.Cash);
            });
        }

        [Fact]
        public void Ping_shows_each_round_trip_and_the_average()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var screen = Gui.Open<ПингControl>("ping");
                // Three round trips are requested. The text lists each one, so the third appears
                // as SYNC 3, followed by the average.
                screen.count.Value = 3;
                using (var answers = new DialogAnswers()) {
                    screen.OnOK();
                    var text = answers.Texts.Single();
                    Assert.Contains("SYNC 3:", text);
                    Assert.Contains("Среднее:", text);
                }
            });
        }

        [Fact]
        public void QR_code_is_printed_and_an_empty_text_refused()
        {
            Gui.WithMainForm(new Device("qr"), (main, emulator) => {
                // With the "qr" feature, the registrator reports the GCPR support that the QR
                // screen relies on.
                Assert.True(main.FR.GCPR_supported);
                var screen = Gui.Open<QrControl>("qr");
                screen.text.Text = "https://example.com/чек/1";
                screen.OnOK();
                Assert.Contains("QR: https://example.com/чек/1", emulator.Device.Paper);
                // An empty text is passed on to the device, which rejects it.
                screen.text.Text = "";
                Assert.Throws<EkkrOperationErrorException>(() => screen.OnOK());
            });
        }

        [Fact]
        public void Display_settings_are_read_and_written()
        {
            Gui.WithMainForm(new Device { IdleText = "ПРИВЕТ" }, (main, emulator) => {
                var screen = Gui.Open<ИндикаторControl>("indicator304");
                // The screen loads the current idle text when it opens, before anything is
                // changed.
                Assert.Equal("ПРИВЕТ", screen.text.Text);
                screen.text.Text = "КАСА 1";
                screen.brightness.Value = 7;
                screen.OnOK();
                Assert.Equal("КАСА 1", emulator.Device.IdleText);
                Assert.Equal(7, emulator.Device.Brightness);
            });
        }

        [Fact]
        public void Tcp_access_is_read_and_written()
        {
            Gui.WithMainForm(new Device("guid", "modem", "klef"), (main, emulator) => {
                Assert.True(main.FR.GUID_supported && main.FR.КЛЭФ);
                var screen = Gui.Open<TcpServerControl>("tcpserver");
                // The GUID is shown as 32 characters, and TCP access starts disabled on a fresh
                // device.
                Assert.Equal(32, screen.guid.Text.Length);
                Assert.False(screen.enabled.Checked);
                screen.enabled.Checked = true;
                screen.port.Value = 5050;
                screen.OnOK();
                Assert.True(emulator.Device.TcpAccess);
                Assert.Equal(5050, emulator.Device.TcpAccessPort);
            });
        }
    }
}
