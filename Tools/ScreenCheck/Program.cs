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
        static void Main(string[] args)
        {
            // "--send <test id>" sends the id to the running tool, as another process does with WM_COPYDATA.
            if (args.Length == 2 && args[0] == "--send")
            {
                SelreFen.OS.CopyDataSender.Send("ScreenAndAudioChecker", IntPtr.Zero, System.Text.Encoding.Default.GetBytes(args[1]));
                return;
            }

            // MainForm receives the test requests and opens the test forms.
            Application.Run(new MainForm());
        }
    }
}
