using System.Drawing;
using System.Reflection;
using System.Windows.Forms;


namespace SC
{
    /// <summary>"О программе": the product, its version and copyright, from the assembly.</summary>
    class AboutBox1 : Form
    {
        public AboutBox1()
        {
            var asm = Assembly.GetExecutingAssembly();
            Text = "О программе";
            FormNameAttribute.configure_form(this);
            ClientSize = new Size(360, 140);
            var label = new Label {
                Dock = DockStyle.Fill, Padding = new Padding(12),
                Text = string.Join("\n",
                    asm.GetCustomAttribute<AssemblyProductAttribute>()?.Product,
                    "Версия " + asm.GetName().Version,
                    asm.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright)
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(label);
            Controls.Add(ok);
            // AcceptButton lets Enter press OK, and the button's DialogResult ends ShowDialog with
            // OK.
            AcceptButton = ok;
        }
    }
}
