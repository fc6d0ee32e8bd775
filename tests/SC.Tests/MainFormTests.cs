/*
 * Tests the main window against the emulator: reconnecting at start, the connect dialog,
 * disconnecting, menu commands and shortcuts, the terminal and its scripts, and copying the state
 * tree. Tree updates that follow a command arrive through posted messages, so those checks wait
 * with Gui.WaitFor.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brivato.EKKR;
using EkkrEmulator;
using SC.Controls;
using SC.Internals;
using Xunit;

namespace SC.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void Start_reconnects_by_itself_and_shows_the_device()
        {
            // By the time the body runs, WithMainForm has waited for the window to connect by
            // itself from the remembered settings, so the tree is already filled.
            Gui.WithMainForm(new Device("M303"), (main, emulator) => {
                var tree = Gui.TreeText(main);
                Assert.Contains("Заводской номер: 0000012345", tree);
                Assert.Contains("Модель: M303", tree);
                Assert.Contains("Состояние: открыта", tree);
                Assert.Equal(Model.M303, main.FR.Model);
            });
        }

        [Fact]
        public void Connect_dialog_connects_and_remembers_its_choices()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                // Disconnects first so that the dialog has to make a new connection.
                main.FR.Disconnect();
                var form = (UserControlHostForm)FormNameAttribute.CreateFormByName("connect2");
                var dialog = (connect2)form.UserControl;
                dialog.tcp.Checked = true;
                dialog.host.Text = "127.0.0.1:" + emulator.Port;
                dialog.password.Text = "";
                // OnOK connects and stores the host and protocol in the settings for the next
                // start.
                dialog.OnOK();
                Assert.True(main.FR.IsConnected);
                Assert.Equal("127.0.0.1:" + emulator.Port, Properties.Settings.Default.RecentIP);
                Assert.Equal(ConnectionProtocol.Tcp, Properties.Settings.Default.RecentProtocol);
                // The tree fills after the connection, so the test pumps messages until the
                // factory number shows.
                Gui.WaitFor(() => Gui.TreeText(main).Contains("0000012345"));
            });
        }

        [Fact]
        public void Disconnect_clears_the_tree_and_the_device_state()
        {
            Gui.WithMainForm(new Device("ptks"), (main, emulator) => {
                // A "ptks" device reports PRGT support; disconnecting must reset it, clear the
                // factory number and hide the payment menu item.
                Assert.True(main.FR.PRGT_Supported);
                main.RunHandler("отключитьЭККРToolStripMenuItem_Click");
                Gui.WaitFor(() => main.Field<TreeView>("treeView1").Nodes.Count == 0);
                Assert.False(main.FR.IsConnected);
                Assert.False(main.FR.PRGT_Supported);
                Assert.Null(main.FR.FactoryNumber);
                Assert.False(main.Field<ToolStripMenuItem>("пТКСПлажёжToolStripMenuItem").Visible);
            });
        }

        [Fact]
        public void Reports_from_the_menu_reach_the_device_and_Z_changes_the_tree()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                // PerformClick on a command item sends the command to the device; the Z-report
                // raises the Z number to 1 and closes the shift.
                main.Field<EkkrCmdToolStripMenuItem>("xотчётToolStripMenuItem").PerformClick();
                Assert.Contains("X-ОТЧЁТ", emulator.Device.Paper);
                main.Field<EkkrCmdToolStripMenuItem>("zотчётToolStripMenuItem").PerformClick();
                Assert.Equal(1, emulator.Device.ZNumber);
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Последний Z-отчёт: 1"));
                Assert.Contains("Состояние: закрыта", Gui.TreeText(main));
            });
        }

        [Fact]
        public void Shortcuts_run_their_items_and_an_error_in_one_is_shown_and_the_console_goes_on()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var tree = main.Field<TreeView>("treeView1");
                // PressKey runs the shortcut pass as Mono's loop does; F2 yields one receipt in
                // the shift.
                Gui.PressKey(tree, Keys.F2);
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Чеков в смене: 1"));

                using (var answers = new DialogAnswers()) {
                    // F3 fails while the shift is open; the error must appear in a message box,
                    // and the window and connection must survive it.
                    Gui.PressKey(tree, Keys.F3);
                    Gui.WaitFor(() => answers.Texts.Any());
                    Assert.Contains("открытая смена", answers.Texts[0]);
                }
                Assert.False(main.IsDisposed);
                Assert.True(main.FR.IsConnected);
            });
        }

        [Fact]
        public void Zero_receipt_and_cash_drawer()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                main.Field<EkkrCmdToolStripMenuItem>("нулевойЧекToolStripMenuItem").PerformClick();
                main.Field<EkkrCmdToolStripMenuItem>("открытьДенежныйЯщикToolStripMenuItem").PerformClick();
                Assert.Equal(1, emulator.Device.Receipts);
                Assert.Equal(1, emulator.Device.DrawerOpened);
            });
        }

        [Fact]
        public void Terminal_sends_typed_commands_and_runs_scripts()
        {
            var script = Path.GetTempFileName();
            // The script is in code page 866; its CTIM line moves the device clock, which the last
            // assert reads as hour 23.
            File.WriteAllText(script, "CTIM235900\r\nGETD\r\n", Encoding.GetEncoding(866));
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var terminal = TerminalForm.GetInstance();
                var control = terminal.Field<TerminalControl>("terminal");
                // A command typed into the shared terminal instance is sent, and its reply appears
                // in the control's text.
                control.EnterCommand("GETD");
                Gui.WaitFor(() => control.Text.Contains("GETD2"));

                // A second terminal form given a script file runs it when shown and echoes each
                // command after "> ".
                var tf = (TerminalForm)FormNameAttribute.CreateFormOfType<TerminalForm>();
                tf.ScriptFile = script;
                tf.Encoding = Encoding.GetEncoding(866);
                tf.Show(main);
                Gui.WaitFor(() => tf.Field<TerminalControl>("terminal").Text.Contains("> GETD"));
                Assert.Equal(23, emulator.Device.Now.Hour);
            });
        }

        [Fact]
        public void Copy_all_and_save_write_the_tree()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                main.RunHandler("копироватьToolStripMenuItem_Click");
                // The copied tree indents child nodes by four spaces.
                Assert.Contains("    Заводской номер: 0000012345", Clipboard.GetText());

                var sw = new StringWriter();
                // save_state_to is private, so it is called by reflection; the text starts with
                // the root node "ЭККР".
                main.Call("save_state_to", new IndentedTextWriter(sw), main.FR.GetStateTreeRoot());
                Assert.StartsWith("ЭККР", sw.ToString());

                // Copying must not throw when there is no connection.
                main.FR.Disconnect();
                main.RunHandler("копироватьToolStripMenuItem_Click");
            });
        }
    }
}
