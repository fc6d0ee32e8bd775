using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SC
{
    /// <summary>A screen that works with the register.</summary>
    interface IFR
    {
        Registrator FR { get; set; }
    }

    /// <summary>A screen that reads the register before it is shown.</summary>
    interface IPreinit
    {
        void Preinit();
    }

    /// <summary>A screen told the name it was opened by.</summary>
    interface IFormName
    {
        string FormName { set; }
    }

    /// <summary>A screen with a title, hosted in a dialog whose OK calls OnOK.</summary>
    public class EntitledUserControl : UserControl, IFR
    {
        [DefaultValue("")]
        public string Title { get; set; } = "";

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Registrator FR { get; set; }

        /// <summary>Does the screen's work; an exception keeps the dialog open.</summary>
        internal virtual void OnOK()
        {
        }

        /// <summary>"Добавить" and "Удалить" under a list, for the screens that edit one.</summary>
        protected static FlowLayoutPanel ListButtons(Action add, Action remove)
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            var add_button = new Button { Text = "Добавить", AutoSize = true };
            var remove_button = new Button { Text = "Удалить", AutoSize = true };
            add_button.Click += (o, e) => add();
            remove_button.Click += (o, e) => remove();
            buttons.Controls.AddRange(new Control[] { add_button, remove_button });
            return buttons;
        }

        int rows;

        /// <summary>Where AddRow puts its first row.</summary>
        protected int RowsTop = 10;

        /// <summary>Adds a labelled control below the ones before it, for the small settings screens.</summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            var y = RowsTop + 28 * rows++;
            Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(8, y + 3) });
            control.Location = new Point(190, y);
            Controls.Add(control);
            return control;
        }
    }

    /// <summary>
    /// A dialog that hosts a screen above its OK and Cancel buttons (in flowLayoutPanel1) and
    /// passes the register and Preinit on to it.
    /// </summary>
    class UserControlHostForm : Form, IFR, IPreinit
    {
        public Control UserControl { get; private set; }
        internal readonly FlowLayoutPanel flowLayoutPanel1;

        public UserControlHostForm(Control control)
        {
            UserControl = control;
            Text = (control as EntitledUserControl)?.Title;
            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            flowLayoutPanel1 = new FlowLayoutPanel {
                Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4)
            };
            flowLayoutPanel1.Controls.Add(cancel);
            flowLayoutPanel1.Controls.Add(ok);
            control.Dock = DockStyle.Fill;
            ClientSize = new Size(control.Width, control.Height + ok.Height + 16);
            Controls.Add(control);
            Controls.Add(flowLayoutPanel1);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (o, e) => {
                (UserControl as EntitledUserControl)?.OnOK();
                DialogResult = DialogResult.OK;
            };
        }

        public Registrator FR
        {
            get { return (UserControl as IFR)?.FR; }
            set
            {
                if (UserControl is IFR)
                    ((IFR)UserControl).FR = value;
            }
        }

        void IPreinit.Preinit()
        {
            (UserControl as IPreinit)?.Preinit();
        }
    }

    class UserControlHostForm<T> : UserControlHostForm where T : Control, new()
    {
        public UserControlHostForm() : this(new T()) { }

        public UserControlHostForm(T control) : base(control) { }

        public new T UserControl { get { return (T)base.UserControl; } }
    }
}
