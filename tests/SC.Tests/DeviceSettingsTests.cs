/*
 * Covers the small settings screens one by one. Each test seeds or keeps a Device's defaults,
 * checks that the screen shows what the device holds, changes a value, confirms with OK and checks
 * the device. Several tests also check that a bad value is refused, either by the screen or by the
 * device with an error code.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brivato.EKKR;
using EkkrEmulator;
using SC.Settings;
using Xunit;

namespace SC.Tests
{
    /// <summary>The small settings screens, opened by their FormName and confirmed with OK.</summary>
    public class DeviceSettingsTests
    {
        [Fact]
        public void Receipt_text_is_read_and_written()
        {
            var device = new Device();
            // Set before the window opens, so the screen has to read it from the device.
            device.Header[0] = "МАГАЗИН";
            Gui.WithMainForm(device, (main, emulator) => {
                var screen = Gui.Open<ЧекиControl>("checks2");
                Assert.Equal("МАГАЗИН", screen.head[0].Text);
                screen.foot[3].Text = "ДЯКУЄМО!";
                screen.OnOK();
                Assert.Equal("ДЯКУЄМО!", emulator.Device.Footer[3]);
                // OK sends the header back along with the footer, and the preset line must survive
                // the write.
                Assert.Equal("МАГАЗИН", emulator.Device.Header[0]);
            });
        }

        [Fact]
        public void Payment_form_names_are_read_and_written()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var screen = Gui.Open<ФормыОплатыControl>("Названия форм оплаты");
                // A fresh Device is expected to name payment form 1 КАРТКА.
                Assert.Equal("КАРТКА", screen.names[1].Text);
                screen.names[3].Text = "ВАУЧЕР";
                screen.OnOK();
                Assert.Equal("ВАУЧЕР", emulator.Device.PaymentNames[3]);
            });
        }

        [Fact]
        public void Service_limit_is_set_and_a_past_date_refused()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var screen = Gui.Open<СервисЛимитControl>("Сервис-лимит");
                Assert.Equal(emulator.Device.ServiceLimit, screen.date.Value);
                screen.date.Value = DateTime.Today.AddDays(100);
                screen.OnOK();
                Assert.Equal(DateTime.Today.AddDays(100), emulator.Device.ServiceLimit);
                screen.date.Value = DateTime.Today.AddDays(-1);
                // A date in the past is refused by the device with SOFTPARAM, not by the screen.
                Assert.True(Assert.Throws<EkkrOperationErrorException>(() => screen.OnOK()).Response.ContainsMessage("SOFTPARAM"));
            });
        }

        [Fact]
        public void Money_unit_is_set_and_a_blank_one_refused()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var screen = Gui.Open<ДенежнаяЕдиницаControl>("Финансовые настройки");
                Assert.Equal("грн", screen.unit.Text);
                screen.unit.Text = "UAH";
                screen.OnOK();
                Assert.Equal("UAH", emulator.Device.MoneyUnit);
                screen.unit.Text = " ";
                // A blank money unit gets past the screen and is refused by the device.
                Assert.Throws<EkkrOperationErrorException>(() => screen.OnOK());
            });
        }

        [Fact]
        public void Article_mode_changes_with_the_shift_closed_and_the_tree_shows_it()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var screen = Gui.Open<РежимАртикуловControl>("ARMO");
                Assert.Equal(ArtikulMode.Регистрация_новых, screen.mode.SelectedItem);
                screen.mode.SelectedItem = ArtikulMode.Регистрация_новых_по_бухгалтерским_кодам;
                // The mode can't change while the shift is open; the device answers SOFTNREP until
                // ShiftOpen is cleared.
                Assert.True(Assert.Throws<EkkrOperationErrorException>(() => screen.OnOK()).Response.ContainsMessage("SOFTNREP"));
                emulator.Device.ShiftOpen = false;
                screen.OnOK();
                Assert.Equal(2, emulator.Device.ArmoMode);
                // After a successful OK, the main form's FR and its tree are expected to show the
                // new mode.
                Assert.Equal(ArtikulMode.Регистрация_новых_по_бухгалтерским_кодам, main.FR.Режим_артикульной_таблицы);
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Режим артикульной таблицы: Регистрация новых по бухгалтерским кодам"));
            });
        }

        [Fact]
        public void Passwords_change_only_with_the_old_one_and_matching_new_ones()
        {
            // The cashier password starts unset, so no old one is needed for it, while the
            // technician password is 7.
            Gui.WithMainForm(new Device { TechPassword = "7" }, (main, emulator) => {
                var cashier = Gui.Open<ПарольControl>("user password");
                Assert.Equal("Пароль кассира", cashier.Title);
                cashier.new_password.Text = "4321";
                cashier.new_again.Text = "4312";
                // Mismatched new passwords are caught by the screen, so nothing reaches the
                // device.
                Assert.Equal("Новые пароли не совпадают", Assert.Throws<InvalidOperationException>(() => cashier.OnOK()).Message);
                cashier.new_again.Text = "4321";
                cashier.OnOK();
                Assert.Equal("4321", emulator.Device.CashierPassword);

                var tech = Gui.Open<ПарольControl>("t.password");
                tech.old_password.Text = "8";
                tech.new_password.Text = tech.new_again.Text = "9";
                // Old password 8 doesn't match 7, so the device refuses with SOFTTHPAS.
                Assert.True(Assert.Throws<EkkrOperationErrorException>(() => tech.OnOK()).Response.ContainsMessage("SOFTTHPAS"));

                main.FR.Disconnect();
                // With 4321 now set, UPAS compares the padded password field against it, so
                // logging in again fails with an empty password and passes with 4321.
                Assert.Throws<EkkrOperationErrorException>(() => main.FR.Connect("127.0.0.1:" + emulator.Port, ""));
                main.FR.Connect("127.0.0.1:" + emulator.Port, "4321");
            });
        }
    }
}
