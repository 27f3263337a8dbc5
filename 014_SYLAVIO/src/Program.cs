using System;
using System.Configuration;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Apps.SwitchTest;

namespace SYLAVIO
{
    public static class Program
    {
        /// <summary>
        /// Sets the language, registers the applications and runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Start();
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }

        /// <summary>
        /// Everything the program sets going before its main window opens.
        /// </summary>
        public static void Start()
        {
            StringsManager.SetCurrentLanguage(ConfigurationManager.AppSettings["Language"] ?? "en-US");
            Applications.Register(new SwitchTestApp());
        }
    }
}
