/*
 * Entry point: sets the debug flag from the arguments, prepares Windows Forms, calls
 * FormNameAttribute.Init and runs the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace SC
{
    static class Program
    {
        /// <summary>Non-zero (SC.exe -debug) writes GUI thread exceptions to the console.</summary>
        public static int Debug;

        [STAThread]
        static void Main(string[] args)
        {
            if (Array.IndexOf(args, "-debug") >= 0)
                Debug = 1;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FormNameAttribute.Init();
            Application.Run(new MainForm());
        }
    }
}
