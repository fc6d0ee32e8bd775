/*
 * Runs MainForm's own device operations by handler name against an emulated register and checks
 * the counters, paper and tree view they change. Values the form caches, such as the article mode,
 * are changed on the emulator and then pulled in with FR.Reload before the next handler runs.
 * Modal steps are driven by DialogAnswers, or in the display test by a WinForms timer that ticks
 * inside the modal loop. The last test checks that BackgroundOperation.Run titles its progress
 * form from its caller's Operation attribute and rethrows the worker's exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Brivato.EKKR;
using EkkrEmulator;
using Xunit;

namespace SC.Tests
{
    /// <summary>MainForm's own device operations, run through its handlers.</summary>
    public class OperationsTests
    {
        [Fact]
        public void Test_receipt_prints_in_article_modes_0_and_2_and_is_refused_in_mode_1()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                main.RunHandler("фискальныйЧекToolStripMenuItem_Click");
                Assert.Equal(1, emulator.Device.Receipts);
                Assert.Contains(emulator.Device.Paper, l => l.Contains("тест"));
                // The tree view updates asynchronously, so the test waits for the shift's receipt
                // count instead of reading it at once.
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Чеков в смене: 1"));

                emulator.Device.ArmoMode = 2;
                // Without Reload, the form would keep acting on the mode it had already read.
                main.FR.Reload();
                main.RunHandler("фискальныйЧекToolStripMenuItem_Click");
                Assert.Equal(2, emulator.Device.Receipts);

                emulator.Device.ArmoMode = 1;
                main.FR.Reload();
                // In article mode 1 the test receipt is refused with EkkrNotSupportedException.
                Assert.Throws<EkkrNotSupportedException>(() => main.RunHandler("фискальныйЧекToolStripMenuItem_Click"));
            });
        }

        [Fact]
        public void Zero_Z_report_is_refused_while_a_shift_is_open_and_runs_once_it_is_closed()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                // A fresh Device has an open shift, so the form refuses the zero Z-report and
                // ZNumber stays 0.
                var e = Assert.Throws<InvalidOperationException>(() => main.RunHandler("нулевойZотчётToolStripMenuItem_Click"));
                Assert.Contains("открытая смена", e.Message);
                Assert.Equal(0, emulator.Device.ZNumber);

                emulator.Device.ShiftOpen = false;
                main.RunHandler("нулевойZотчётToolStripMenuItem_Click");
                Assert.Equal(1, emulator.Device.ZNumber);
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Последний Z-отчёт: 1"));
            });
        }

        [Fact]
        public void Zero_Z_report_needs_a_newer_model()
        {
            Gui.WithMainForm(new Device("M301"), (main, emulator) => {
                emulator.Device.ShiftOpen = false;
                // Even with the shift closed, an M301 is refused as too old and no Z-report is
                // made.
                Assert.Throws<EkkrNotSupportedException>(() => main.RunHandler("нулевойZотчётToolStripMenuItem_Click"));
                Assert.Equal(0, emulator.Device.ZNumber);
            });
        }

        [Fact]
        public void Display_test_steps_until_aborted()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var texts = new List<string>();
                // The timer ticks on the UI thread while the handler's modal window runs. Each
                // tick records any new non-empty display text, and after two texts it clicks the
                // only button on the topmost form to abort.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (o, e) => {
                    if (emulator.Device.DisplayText != "" && !texts.Contains(emulator.Device.DisplayText))
                        texts.Add(emulator.Device.DisplayText);
                    if (texts.Count < 2) return;
                    timer.Stop();
                    var abort = Application.OpenForms.Cast<Form>().Last().Controls.OfType<Button>().Single();
                    abort.PerformClick();
                };
                timer.Start();
                main.RunHandler("тестВстроенногоИндикатораToolStripMenuItem_Click");
                // The first two steps seen, and a blank display afterwards, show that the test
                // advanced and then cleared the display.
                Assert.Equal(new[] { "10000000000", "21111111111" }, texts.Take(2));
                Assert.Equal("", emulator.Device.DisplayText);
            });
        }

        [Fact]
        public void Password_reset_asks_first()
        {
            Gui.WithMainForm(new Device { ServicePassword = "123" }, (main, emulator) => {
                // Answering No returns without an exception and leaves the password as it was,
                // while Yes clears it to null.
                using (new DialogAnswers(DialogResult.No))
                    main.RunHandler("сбросПаролейToolStripMenuItem_Click");
                Assert.Equal("123", emulator.Device.ServicePassword);
                using (var answers = new DialogAnswers(DialogResult.Yes)) {
                    main.RunHandler("сбросПаролейToolStripMenuItem_Click");
                    Assert.Equal("Пароли сброшены", answers.Texts.Last());
                }
                Assert.Null(emulator.Device.ServicePassword);
            });
        }

        [Fact]
        public void Background_operation_takes_its_caption_from_the_operation_and_rethrows()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var captions = new List<string>();
                // The caption is read inside the worker, at a point where the progress form is the
                // last open form.
                var e = Assert.Throws<TimeoutException>(() => failing_operation(captions));
                Assert.Equal("сбой", e.Message);
                Assert.Equal(new[] { "Проверка операции" }, captions);
            });
        }

        [Operation("Проверка операции")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void failing_operation(List<string> captions)
        {
            BackgroundOperation.Run(() => {
                captions.Add(Application.OpenForms.Cast<Form>().Last().Text);
                throw new TimeoutException("сбой");
            });
        }
    }
}
