/*
 * A ContextMenuStrip subclass whose Opening override only calls the base, so it behaves like
 * ContextMenuStrip.
 */
using SC.Controls;
using Helpers;
using System.Windows.Forms;
using System.ComponentModel;
using Helpers.Controls;
using SC.Internals;

namespace SC.Internals
{
    class MyContextMenuStrip: ContextMenuStrip
    {
        public MyContextMenuStrip() { }
        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);
        }
    }
}
