using System.Windows.Forms;

namespace SC.Controls
{
    /// <summary>
    /// The console's grid: Enter ends the edit of a cell and stays on it instead of moving down a
    /// row, so a value is entered and then sent with OK.
    /// </summary>
    public class DataGridViewM : DataGridView
    {
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter) {
                EndEdit();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
    }
}
