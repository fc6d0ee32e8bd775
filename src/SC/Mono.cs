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

        /// <summary>Work-arounds for Mono's Windows Forms.</summary>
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
