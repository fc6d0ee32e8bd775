/*
 * A terminal window that sends raw commands to the register and shows each request with its reply.
 * Typed commands run on a thread-pool thread. The register's CommandExecuted event echoes requests
 * and messages only while the listening flag is set, which is while a command from this window
 * runs. Errors carrying no register response are written in red. A script file, if set, runs when
 * the form is shown, and closing the form detaches it from the register.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brivato.EKKR;
using SC.Controls;

namespace SC
{
    /// <summary>
    /// "Терминал ЭККР": typed commands go to the register and its replies are shown; with
    /// ScriptFile set it runs the file's lines when it opens.
    /// </summary>
    class TerminalForm : Form, IFR
    {
        /// <summary>
        /// Each filter pairs a code page with the same extensions; the dialog only picks the file,
        /// while Encoding decides how run_script reads it.
        /// </summary>
        internal readonly OpenFileDialog openFileDialog1 = new OpenFileDialog {
            Title = "Выполнить скрипт ЭККР",
            Filter = "Скрипт ЭККР (Windows-1251)|*.txt;*.scr|Скрипт ЭККР (DOS-866)|*.txt;*.scr|Все файлы|*.*"
        };
        readonly TerminalControl terminal = new TerminalControl { Dock = DockStyle.Fill };
        Registrator fr;
        /// <summary>
        /// volatile because it is written on pool threads or the UI thread and read in
        /// on_command_executed, which runs on whatever thread raises the event.
        /// </summary>
        volatile bool listening;

        public string ScriptFile { private get; set; }
        /// <summary>
        /// Code page 1251 by default; run_script reads the file with it.
        /// </summary>
        public Encoding Encoding { private get; set; } = Encoding.GetEncoding(1251);

        public TerminalForm()
        {
            Text = "Терминал ЭККР";
            ClientSize = new Size(640, 420);
            Controls.Add(terminal);
            terminal.Command += execute;
            Shown += (o, e) => {
                if (ScriptFile != null)
                    run_script();
            };
            // Setting FR to null runs the setter, which unsubscribes the handler so the closed
            // form gets no more events.
            FormClosed += (o, e) => FR = null;
        }

        public Registrator FR
        {
            get { return fr; }
            set
            {
                // Unhooks from the old register before switching, so the handler is never attached
                // twice, even when the same register is set again.
                if (fr != null)
                    fr.CommandExecuted -= on_command_executed;
                fr = value;
                if (fr != null)
                    fr.CommandExecuted += on_command_executed;
            }
        }

        /// <summary>Shows the terminal window, opening it when there is none.</summary>
        public static TerminalForm GetInstance()
        {
            // Reuses an open terminal if there is one; a new one takes the main form's register.
            var f = Application.OpenForms.OfType<TerminalForm>().FirstOrDefault()
                ?? new TerminalForm { FR = MainForm.Instance.FR };
            f.Show();
            f.Activate();
            return f;
        }

        void on_command_executed(string request, ResponseMessageList response)
        {
            // Skips replies while no command from this window runs, and stops once the form is
            // disposed, because BeginInvoke needs a live window handle.
            if (!listening || IsDisposed)
                return;
            // The event may come from a worker thread, so the writing is marshalled to the UI
            // thread: the request in bold blue, error messages in red.
            BeginInvoke(new Action(() => {
                terminal.WriteLine("> " + request, Color.Blue, 10, FontStyle.Bold);
                foreach (var m in response)
                    terminal.WriteLine(m.ToString(), m.IsError ? Color.Red : terminal.ForeColor, 10, FontStyle.Regular);
            }));
        }

        void write_error(Exception e)
        {
            // An operation error with a Response was already printed through CommandExecuted, so
            // only other exceptions are written here.
            if (!(e is EkkrOperationErrorException && ((EkkrOperationErrorException)e).Response != null) && !IsDisposed)
                BeginInvoke(new Action(() => terminal.WriteLine(e.Message, Color.Red, 10, FontStyle.Regular)));
        }

        void execute(string cmd)
        {
            if (string.IsNullOrWhiteSpace(cmd))
                return;
            // Runs off the UI thread so a slow register reply does not freeze the window.
            ThreadPool.QueueUserWorkItem(_ => {
                // listening is on only while this command runs, so its replies are shown.
                listening = true;
                try {
                    FR.Command(cmd);
                } catch (Exception e) {
                    write_error(e);
                } finally {
                    listening = false;
                }
            });
        }

        void run_script()
        {
            // Reads the whole file before anything is sent; a missing or unreadable file throws
            // here, outside the try below.
            var lines = File.ReadAllLines(ScriptFile, Encoding);
            terminal.WriteLine("Скрипт " + ScriptFile, Color.Gray, 10, FontStyle.Italic);
            // Unlike execute, the script runs on the UI thread, in the Shown handler; the file
            // name is passed where other callers pass a form title.
            listening = true;
            try {
                FR.ExecuteScriptNice(Path.GetFileName(ScriptFile), lines);
            } catch (Exception e) {
                write_error(e);
            } finally {
                listening = false;
            }
        }
    }
}
