using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using EkkrEmulator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SC.Tests
{
    /// <summary>Runs the console's main window against a stand-in, as a user starts it.</summary>
    static class Gui
    {
        static Control marshal;

        /// <summary>One GUI thread for all tests, with its own message loop.</summary>
        static Control gui_thread()
        {
            if (marshal != null)
                return marshal;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() => {
                marshal = new Control();
                marshal.CreateControl();
                ready.Set();
                Application.Run(new ApplicationContext());
            }) { IsBackground = true, Name = "GUI" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return marshal;
        }

        static T invoke<T>(Func<T> f)
        {
            try {
                return (T)gui_thread().Invoke(f);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Opens MainForm with Settings.Remember pointing at a fresh stand-in, waits until it has
        /// connected by itself and no other window is open, then runs body on the GUI thread.
        /// </summary>
        public static void WithMainForm(Device device, Action<MainForm, Emulator> body)
        {
            using (var emulator = new Emulator(device, 0)) {
                var settings = Properties.Settings.Default;
                settings.Remember = true;
                settings.RecentProtocol = ConnectionProtocol.Tcp;
                settings.RecentIP = "127.0.0.1:" + emulator.Port;
                settings.Password = "";
                var main = invoke(() => { var f = new MainForm(); f.Show(); return f; });
                try {
                    var until = DateTime.UtcNow.AddSeconds(30);
                    while (!invoke(() => main.FR.IsConnected && Application.OpenForms.Count == 1 && main.FR.GetStateTreeRoot().Any())) {
                        Assert.True(DateTime.UtcNow < until, "the main window did not connect by itself");
                        Thread.Sleep(50);
                    }
                    invoke(() => { body(main, emulator); return 0; });
                } finally {
                    // Disposed, not closed: under Mono closing the main window ends the application.
                    invoke(() => {
                        main.FR.Disconnect();
                        foreach (var f in Application.OpenForms.Cast<Form>().ToArray())
                            f.Dispose();
                        return 0;
                    });
                }
            }
        }

        /// <summary>Opens a screen by its FormName as the menu does, Preinit included.</summary>
        public static T Open<T>(string name) where T : Control
        {
            var host = (UserControlHostForm)FormNameAttribute.CreateFormByName(name);
            ((IPreinit)host).Preinit();
            host.Show();
            return (T)host.UserControl;
        }

        /// <summary>Opens a screen as MainForm's show&lt;T&gt; does, but not modal.</summary>
        public static T OpenOfType<T>() where T : Control, new()
        {
            var host = (UserControlHostForm<T>)FormNameAttribute.CreateFormOfType<T>();
            host.Show();
            return host.UserControl;
        }

        /// <summary>Runs one of MainForm's menu handlers as a click would.</summary>
        public static void RunHandler(this MainForm main, string handler)
        {
            main.Call(handler, null, EventArgs.Empty);
        }

        public static T Field<T>(this object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Call(this object o, string name, params object[] args)
        {
            try {
                o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Presses a key on target as Mono's message loop hands it on: the shortcut pass first,
        /// then, when that leaves it, the window's own handling, posted.
        /// </summary>
        public static void PressKey(Control target, Keys key)
        {
            var m = Message.Create(target.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            if (target.PreProcessControlMessage(ref m) == PreProcessControlState.MessageProcessed)
                return;
            var post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
                .GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == "PostMessage" && x.GetParameters().Length == 4);
            post.Invoke(null, new object[] { m.HWnd, Enum.ToObject(post.GetParameters()[1].ParameterType, m.Msg), m.WParam, m.LParam });
        }

        /// <summary>Types text into a grid's cell as a user does: the cell's editor takes it and commits.</summary>
        public static void TypeInto(DataGridView grid, int row, string column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>Lets the GUI thread handle what is posted to it until done() holds.</summary>
        public static void WaitFor(Func<bool> done, int seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!done()) {
                Assert.True(DateTime.UtcNow < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static string TreeText(MainForm main)
        {
            var tree = main.Field<TreeView>("treeView1");
            return string.Join("\n", all(tree.Nodes).Select(n => n.Text));
        }

        static System.Collections.Generic.IEnumerable<TreeNode> all(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes) {
                yield return n;
                foreach (var c in all(n.Nodes))
                    yield return c;
            }
        }
    }

    /// <summary>Answers each message box that opens while it lives, and keeps their texts.</summary>
    sealed class DialogAnswers : IDisposable
    {
        public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public DialogAnswers(Func<string, DialogResult> answer)
        {
            timer.Tick += (o, e) => {
                foreach (var f in Application.OpenForms.Cast<Form>().ToArray()) {
                    var text = message_of(f);
                    if (text == null || "answered".Equals(f.Tag))
                        continue;
                    f.Tag = "answered";
                    Texts.Add(text);
                    f.DialogResult = answer(text);
                }
            };
            timer.Start();
        }

        public DialogAnswers(DialogResult result = DialogResult.OK) : this(text => result) { }

        static string message_of(Form f)
        {
            if (f.GetType().Name == "MessageBoxForm")
                return (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
            if (f is MessageBoxWithCopyButton)
                return f.Controls.OfType<TextBox>().First().Text;
            return null;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
