/*
 * Prints a line of text as a QR code: the text box's contents, at most 200 characters, follow
 * "GCPR" in the command sent when the dialog's OK is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Operations
{
    /// <summary>"Печать QR-кода": a line of text printed as a QR code, "GCPR{text}".</summary>
    [FormName("qr")]
    public class QrControl : EntitledUserControl
    {
        internal readonly TextBox text = new TextBox { Width = 300, MaxLength = 200 };

        public QrControl()
        {
            Title = "Печать QR-кода";
            Size = new Size(510, 45);
            // AddRow places the box at x 190, so its 300-pixel width ends at 490, inside the
            // screen's 510.
            AddRow("Текст QR-кода", text);
        }

        [Operation("Печать QR-кода")]
        internal override void OnOK()
        {
            FR.CommandNice("GCPR" + text.Text, Title);
        }
    }
}
