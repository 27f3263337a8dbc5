using System;
using System.Windows.Forms;

namespace Tools.ScreenCheck
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // MainForm receives the test requests and opens the test forms.
            Application.Run(new MainForm());
        }
    }
}
