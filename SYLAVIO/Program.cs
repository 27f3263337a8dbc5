using System;
using System.Configuration;
using System.Net;
using System.Windows.Forms;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Apps.PowerQuality;
using SYLAVIO.Apps.TemperatureControlDataLogging;
using SYLAVIO.Apps.Snapshot;
using SYLAVIO.Core.FunctionKeys;
using SYLAVIO.Apps.ThermalCalculator;
using SYLAVIO.Diagnosis;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using SYLAVIO.Apps.Dehumidification;
using SYLAVIO.Apps.StepTest;
using SYLAVIO.Apps.TPWRealization;
using SYLAVIO.Resources;
using SYLAVIO.Apps.SwitchTest;
using SYLAVIO.CloudClient.LinkToServer;
using SYLAVIO.Core.Settings;
using SYLAVIO.SCPI;
using SelreFen.Communication.TcpIp;
using SelreFen.Protocols.SCPI;

namespace SYLAVIO
{
    public static class Program
    {
        private static bool scpiCommandsAdded;

        /// <summary>
        /// Sets the language, registers the applications and runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Start();
            // The remote commands come in as lines on the SCPI port.
            new TcpServer(IPAddress.Parse(ConfigurationManager.AppSettings["ScpiAddress"]), int.Parse(ConfigurationManager.AppSettings["ScpiPort"]), SCPICommandRegister.ScpiListener.Entity.Execute).Start();
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }

        /// <summary>
        /// Everything the program sets going before its main window opens.
        /// </summary>
        public static void Start()
        {
            StringsManager.SetCurrentLanguage(DRADETOHost.Get("Language") ?? ConfigurationManager.AppSettings["Language"] ?? "en-US");
            // The device modules, on their stand-ins (stubs/Devices).
            GC.KeepAlive(Controller.Entity);
            GC.KeepAlive(Electricity.Entity);

            Applications.Register(new ThermalCalculatorApp());
            Applications.Register(new SnapshotApp());
            Applications.Register(new PowerQualityApp());
            Applications.Register(new TemControlDataLoggingApp());
            Applications.Register(new SwitchTestApp());
            Applications.Register(new TPWRealizationApp());
            Applications.Register(new DehumidificationApp());
            Applications.Register(new StepTestApp());
            Applications.Register(new SYLAVIO.UI.Documenting.DocumentingApp());

            // Power-on self test, then the running diagnosis of the supply rails; faults go to the
            // diagnosis logs.
            SelfTestManager.InitialRunningDiagnosis(int.Parse(ConfigurationManager.AppSettings["ControllerType"] ?? "1"));
            MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
            SelfTestManager.StartRunningDiagnosis();

            // The function keys, e.g. the snapshot key, on every screen.
            FunctionKeysManager.Start();
            // The key lock of remote operation (SYST:KLOC), in front of the messages of this (the UI) thread.
            Application.AddMessageFilter(new SYLAVIO.Windows.ScreenLocker.InputFilter());

            AddScpiCommands();

            // The box the remote captcha command shows.
            SCPICommand.RegisterCaptchaBox(SCPICommand.ShowCaptchaBox);

            // The cloud link (MQTT broker of LinkProfile), when enabled.
            ClientWrapper.Start();
            // The BLE module (stubs/BLEModule); the app's lines run as remote commands.
            BLELink.Start();
        }

        /// <summary>
        /// Registers the remote commands, once (tests start the program more than once).
        /// </summary>
        public static void AddScpiCommands()
        {
            if (scpiCommandsAdded)
                return;
            scpiCommandsAdded = true;
            SCPICommand.InitialApplicationCommands();
        }
    }
}
