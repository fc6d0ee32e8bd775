using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Helpers.Winforms;

namespace SC
{
    /// <summary>Names an operation; BackgroundOperation.Run takes it as its caption.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    class OperationAttribute : Attribute
    {
        public string Name { get; private set; }

        public OperationAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Runs an action on a worker thread behind a modal progress window and rethrows its exception
    /// on the caller's thread. Without a title the caption comes from the nearest calling method
    /// marked [Operation]. Inside an operation, or off the GUI thread, Run simply calls the action.
    /// </summary>
    static class BackgroundOperation
    {
        [ThreadStatic] static ProgressForm current;

        public static void Run(Action action) { run(null, null, action); }
        public static void Run(string title, Action action) { run(null, title, action); }
        public static void Run(IWin32Window owner, Action action) { run(owner, null, action); }

        public static T Run<T>(string title, Func<T> func)
        {
            T result = default(T);
            run(null, title, () => result = func());
            return result;
        }

        static void run(IWin32Window owner, string title, Action action)
        {
            var main = MainForm.Instance;
            if (current != null || (main != null && main.InvokeRequired)) {
                action();
                return;
            }
            Exception error = null;
            using (var form = new ProgressForm(title ?? caption() ?? "Выполнение операции")) {
                var worker = new Thread(() => {
                    current = form;
                    try {
                        action();
                    } catch (Exception e) {
                        error = e;
                    } finally {
                        current = null;
                        form.Finish();
                    }
                }) { IsBackground = true, Name = "BackgroundOperation" };
                form.Shown += (o, e) => worker.Start();
                form.ShowDialog(owner ?? main);
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        static string caption()
        {
            return new StackTrace().GetFrames()
                .Select(f => f.GetMethod())
                .Where(m => m != null)
                .Select(m => m.GetCustomAttribute<OperationAttribute>())
                .Where(a => a != null)
                .Select(a => a.Name)
                .FirstOrDefault();
        }

        /// <summary>Shows the Abort button of the running operation.</summary>
        public static bool CanAbort
        {
            set { current?.SetCanAbort(value); }
        }

        /// <summary>True once the user asked to abort the running operation.</summary>
        public static bool Aborting
        {
            get { return current != null && current.Aborting; }
        }

        public static void ReportProgress(string text)
        {
            current?.SetText(text);
        }

        public static void ReportProgress(string format, params object[] args)
        {
            ReportProgress(string.Format(format, args));
        }

        /// <summary>Waits ms milliseconds, less when the operation is aborted.</summary>
        public static void Sleep(int ms)
        {
            var until = DateTime.UtcNow.AddMilliseconds(ms);
            while (DateTime.UtcNow < until && !Aborting)
                Thread.Sleep(Math.Max(0, Math.Min(100, (int)(until - DateTime.UtcNow).TotalMilliseconds)));
        }

        /// <summary>
        /// The progress window. The worker only sets fields; a timer on the window's own thread
        /// shows them and closes the window once the worker is done.
        /// </summary>
        class ProgressForm : Form
        {
            readonly Throbber throbber = new Throbber { Dock = DockStyle.Fill };
            readonly Button abort = new Button { Text = "Прервать", Dock = DockStyle.Bottom, Visible = false };
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            volatile bool finished, can_abort;
            volatile string text;
            public volatile bool Aborting;

            public ProgressForm(string title)
            {
                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                ControlBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(throbber.Width, throbber.Height);
                Controls.Add(throbber);
                Controls.Add(abort);
                throbber.Text = text = title;
                abort.Click += (o, e) => { Aborting = true; abort.Enabled = false; };
                FormClosing += (o, e) => e.Cancel = !finished;
                timer.Tick += (o, e) => update();
                timer.Start();
                FormClosed += (o, e) => timer.Dispose();
            }

            void update()
            {
                if (throbber.Text != text)
                    throbber.Text = text;
                if (abort.Visible != can_abort) {
                    ClientSize = new Size(ClientSize.Width, throbber.Height + (can_abort ? abort.Height : 0));
                    abort.Visible = can_abort;
                }
                if (finished)
                    Close();
            }

            public void SetText(string value) { text = value; }

            public void SetCanAbort(bool value) { can_abort = value; }

            public void Finish() { finished = true; }
        }
    }
}
