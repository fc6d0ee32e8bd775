/*
 * Drives the modem menu handlers of MainForm against an emulated device and checks the dialog
 * texts and device state they leave. Each test builds a Device with the "modem" feature, plus
 * "klef" where that variant matters, and runs handlers inside Gui.WithMainForm. Message boxes are
 * read through a DialogAnswers scope, which is opened before the handler runs so that its texts
 * are captured. Handlers are invoked by method name with RunHandler, or through PerformClick on
 * the menu item field when the item itself is exercised.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EkkrEmulator;
using SC.Internals;
using Xunit;

namespace SC.Tests
{
    /// <summary>The modem menu's handlers in MainForm.</summary>
    public class ModemTests
    {
        [Fact]
        public void Device_info_shows_the_modem_block_and_the_versions()
        {
            // Texts.Single requires exactly one dialog, and that dialog must hold the modem block
            // values, the firmware versions and the acquirer server address.
            Gui.WithMainForm(new Device("modem", "klef"), (main, emulator) => {
                using (var answers = new DialogAnswers()) {
                    main.RunHandler("информацияОМодемеToolStripMenuItem_Click");
                    var text = answers.Texts.Single();
                    Assert.Contains("UID: 4D4F4445-4D000000-00000000-00003039", text);
                    Assert.Contains("MAC: 02:00:00:12:34:5A", text);
                    Assert.Contains("Версия ПО устройства: L:1.25, M:3.31", text);
                    Assert.Contains("IP-адрес: 10.0.2.50", text);
                    Assert.Contains("Адрес сервера эквайера: 127.0.0.1:5000", text);
                }
            });
        }

        [Fact]
        public void Status_reads_the_queue_of_a_local_modem_and_the_full_status_of_a_klef()
        {
            // A modem without "klef" reports only its local queue: 1 Z-report plus 2 checks gives
            // the ВСЕГО line of 3.
            var modem = new Device("modem") { QueuedZ = 1, QueuedChecks = 2 };
            Gui.WithMainForm(modem, (main, emulator) => {
                using (var answers = new DialogAnswers()) {
                    main.RunHandler("состояниеToolStripMenuItem_Click");
                    var text = answers.Texts.Single();
                    Assert.Contains("Z-отчёты: 1", text);
                    Assert.Contains("Чеки: 2", text);
                    Assert.Contains("ВСЕГО: 3", text);
                    Assert.Contains("До блокировки ЭККА осталось: 70ч", text);
                }
            });
            // A negative LockAfter puts the lock time in the past, so the status reports the
            // device as blocked instead of showing hours left.
            var klef = new Device("modem", "klef") { QueuedChecks = 4, LockAfter = TimeSpan.FromHours(-1) };
            Gui.WithMainForm(klef, (main, emulator) => {
                using (var answers = new DialogAnswers()) {
                    main.RunHandler("состояниеToolStripMenuItem_Click");
                    var text = answers.Texts.Single();
                    Assert.Contains("Память КЛЭФ: использовано 25%", text);
                    Assert.Contains("Пакетов данных для передачи: 4", text);
                    Assert.Contains("ЭККА ЗАБЛОКИРОВАН", text);
                }
            });
        }

        [Fact]
        public void Server_check_fails_while_nothing_listens_at_the_statistics_server_and_passes_once_one_does()
        {
            // Binding port 0 lets the OS pick a free port. Stopping at once leaves that port known
            // but with nothing listening on it, so the first check must fail.
            var server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            server.Start();
            var port = ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
            server.Stop();
            var device = new Device("modem");
            // The statistics server port is written into the modem block at byte offset 62 as a
            // two-byte value.
            BitConverter.GetBytes((ushort)port).CopyTo(device.ModemBlock, 62);
            Gui.WithMainForm(device, (main, emulator) => {
                var check = main.Field<EkkrCmdToolStripMenuItem>("проверкаСвязиССерверомСтатистикиToolStripMenuItem");
                // The failing check surfaces as an exception, not as a dialog.
                var e = Assert.Throws<BadMDMDAnswerException>(() => check.PerformClick());
                Assert.Equal("Ошибка выполнения операции 'Проверка связи с сервером статистики'", e.Message);
                // Listening again on the same port makes the second click succeed, and the finally
                // stops the listener even if the assertion fails.
                server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
                server.Start();
                try {
                    using (var answers = new DialogAnswers()) {
                        check.PerformClick();
                        Assert.Equal("Проверка связи с сервером статистики пройдена успешно", answers.Texts.Single());
                    }
                } finally {
                    server.Stop();
                }
            });
        }

        [Fact]
        public void Transfers_send_the_queue_and_say_when_it_is_empty()
        {
            Gui.WithMainForm(new Device("modem") { QueuedZ = 1, QueuedChecks = 1 }, (main, emulator) => {
                using (var answers = new DialogAnswers()) {
                    // The first handler sends the queue and empties QueuedZ. The acquirer transfer
                    // then finds 1 document left, and a repeat of it finds none.
                    main.RunHandler("toolStripMenuItem15_Click");
                    Assert.Equal("Данные переданы", answers.Texts.Last());
                    Assert.Equal(0, emulator.Device.QueuedZ);
                    main.RunHandler("инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem_Click");
                    Assert.Equal("Все документы (1) переданы", answers.Texts.Last());
                    main.RunHandler("инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem_Click");
                    Assert.Equal("Нет документов для передачи", answers.Texts.Last());
                }
            });
        }

        [Fact]
        public void Personalization_is_confirmed_then_requested()
        {
            Gui.WithMainForm(new Device("modem"), (main, emulator) => {
                // Answering No to the confirmation aborts with OperationCanceledException and
                // leaves the device unpersonalized.
                using (new DialogAnswers(DialogResult.No))
                    Assert.Throws<OperationCanceledException>(() => main.RunHandler("персонализацияУстройстваToolStripMenuItem_Click"));
                Assert.False(emulator.Device.Personalized);
                using (var answers = new DialogAnswers(DialogResult.Yes)) {
                    main.RunHandler("персонализацияУстройстваToolStripMenuItem_Click");
                    Assert.Equal("Запрос на персонализацию отправлен", answers.Texts.Last());
                }
                Assert.True(emulator.Device.Personalized);
            });
        }
    }
}
