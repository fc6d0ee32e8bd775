/*
 * Changes one of three register passwords, the one chosen by the form name. The FormName setter
 * picks the title and the command prefix. OnOK checks that the two new entries match, then sends
 * the prefix with the old and new passwords, each padded to ten characters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Settings
{
    /// <summary>
    /// The passwords: the cashier's ("SPAS0"), the service one ("SPAS1") and the one for technical
    /// pours ("CTPW"), each followed by the old and the new password, 10 characters each.
    /// </summary>
    [FormName("user password")]
    [FormName("service password")]
    [FormName("t.password")]
    public class ПарольControl : EntitledUserControl, IFormName
    {
        internal readonly TextBox old_password, new_password, new_again;
        /// <summary>
        /// The command prefix, set only by the FormName setter.
        /// </summary>
        string command;

        public ПарольControl()
        {
            Size = new Size(350, 100);
            old_password = AddRow("Старый пароль", new TextBox { Width = 140, MaxLength = 10, UseSystemPasswordChar = true });
            new_password = AddRow("Новый пароль", new TextBox { Width = 140, MaxLength = 10, UseSystemPasswordChar = true });
            new_again = AddRow("Новый пароль ещё раз", new TextBox { Width = 140, MaxLength = 10, UseSystemPasswordChar = true });
        }

        public string FormName
        {
            set
            {
                switch (value) {
                    case "user password": Title = "Пароль кассира"; command = "SPAS0"; break;
                    case "service password": Title = "Сервисный пароль"; command = "SPAS1"; break;
                    // Any name other than the two above, including "t.password", gives the
                    // technical-pour password.
                    default: Title = "Пароль на техпролив"; command = "CTPW"; break;
                }
            }
        }

        [Operation("Смена пароля")]
        internal override void OnOK()
        {
            // Checked before anything is sent, so a mismatch sends no command to the register.
            if (new_password.Text != new_again.Text)
                throw new InvalidOperationException("Новые пароли не совпадают");
            // MaxLength 10 keeps each box at most ten characters, so PadRight only adds spaces:
            // "abc" becomes "abc" plus seven spaces, and the two fields sit at fixed offsets.
            FR.CommandNice(command + old_password.Text.PadRight(10) + new_password.Text.PadRight(10), Title);
        }
    }
}
