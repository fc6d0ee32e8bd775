using System;
using System.Windows.Forms;

namespace SC
{
    /// <summary>What differs when the console runs under Mono.</summary>
    static class Mono
    {
        public static readonly bool Detected = Type.GetType("Mono.Runtime") != null;

        /// <summary>True on the thread that runs the main window.</summary>
        public static bool IsGuiThread
        {
            get
            {
                var main = MainForm.Instance;
                return main != null && !main.InvokeRequired;
            }
        }

        /// <summary>
        /// Work-arounds for Mono's Windows Forms, applied to the main window's tree and menu and to
        /// each screen opened by name. Under Mono 6.8 the tree, the menu (shortcuts included) and
        /// the screens showed nothing that needed one, so these change nothing yet; what Mono did
        /// need is mended where it showed (Регистрация's grid, the decimal cells, the progress window).
        /// </summary>
        public static class Костыли
        {
            public static void Применить(TreeView tv)
            {
            }

            public static void Применить(MenuStrip menu)
            {
            }

            public static void Применить(Control control, string formName)
            {
            }
        }
    }
}
