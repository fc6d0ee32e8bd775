/*
 * Shows message boxes from any thread, turns any answer other than Yes into a cancellation, and
 * offers a dialog whose text can be copied. Show runs the box on the owner's thread through
 * Control.Invoke when the caller is on another thread. Confirm builds on Show, and
 * MessageBoxWithCopyButton builds its own form and shows it modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC
{
    /// <summary>Message boxes shown on the owner's thread.</summary>
    static class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Only a Control owner can be marshalled; any other IWin32Window, or null, shows the
            // box directly on the calling thread.
            var control = owner as Control;
            if (control != null && control.InvokeRequired)
                return (DialogResult)control.Invoke(new Func<DialogResult>(() => MessageBox.Show(owner, text, caption, buttons, icon)));
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        /// <summary>Asks Yes/No; No cancels the operation with OperationCanceledException.</summary>
        public static DialogResult Confirm(IWin32Window owner, string text, MessageBoxIcon icon)
        {
            var result = Show(owner, text, "Подтверждение", MessageBoxButtons.YesNo, icon);
            // No, or a box closed any other way, throws, so a caller that returns normally has
            // always had Yes.
            if (result != DialogResult.Yes)
                throw new OperationCanceledException();
            return result;
        }
    }

    /// <summary>A message whose text can be copied to the clipboard.</summary>
    class MessageBoxWithCopyButton : Form
    {
        MessageBoxWithCopyButton(string text, string caption)
        {
            Text = caption;
            FormNameAttribute.configure_form(this);
            ClientSize = new Size(480, 320);
            // Line breaks are normalised in two steps, "\r\n" to "\n" and then every "\n" to
            // Environment.NewLine, so text with bare "\n" still shows as separate lines.
            var box = new TextBox {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill,
                Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine),
                Font = new Font(SC.Controls.MonospacedFont.FontFamily, 10)
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var copy = new Button { Text = "Копировать", AutoSize = true };
            // The clipboard gets the text as passed in, not the normalised copy in the box.
            copy.Click += (o, e) => Clipboard.SetText(text);
            buttons.Controls.Add(ok);
            buttons.Controls.Add(copy);
            Controls.Add(box);
            Controls.Add(buttons);
            // Enter presses OK, whose DialogResult closes the form and becomes ShowDialog's
            // result.
            AcceptButton = ok;
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            using (var f = new MessageBoxWithCopyButton(text, caption))
                return f.ShowDialog(owner);
        }
    }
}
