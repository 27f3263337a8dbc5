using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.OS.IPC;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Core.Platform;
using SYLAVIO.Core.Settings;
using SYLAVIO.Diagnosis;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The display (backlight, language, theme, decimals, home screen, message and captcha boxes), the
    /// virtual diagnosis and the screen and audio check.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        private static Form captchaForm;

        #region 显示设置
        private static bool SetDisplayBrightness(CommandInfo commandInfo)
        {
            bool percentage = commandInfo.ParamInfo[0].Value == "Percentage";
            int value = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[1].Value, CultureInfo.InvariantCulture));
            if (value < 0 || value > (percentage ? 100 : Backlight.MaxLevel))
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            Backlight.Level = percentage ? (int)Math.Round(value * Backlight.MaxLevel / 100.0) : value;
            return true;
        }

        private static bool QueryDisplayBrightness(CommandInfo commandInfo)
        {
            int level = Backlight.Level;
            ScpiListener.Entity.WriteToOutBuffer((commandInfo.ParamInfo[0].Value == "Percentage" ? (int)Math.Round(level * 100.0 / Backlight.MaxLevel) : level).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Sets the language of a file in the lang folder and keeps it for the next start; with 1 the open
        /// screens close so that they come back in the new language.
        /// </summary>
        private static bool SetLanguage(CommandInfo commandInfo)
        {
            string name = commandInfo.ParamInfo[0].Value;
            try
            {
                StringsManager.LoadStringResourceInfo(name);
            }
            catch (IOException)
            {
                AddMessageToErrorQueue(CustomError.Language_is_not_existed, commandInfo);
                return false;
            }
            StringsManager.SetCurrentLanguage(name);
            DRADETOHost.Set("Language", name);
            return commandInfo.ParamInfo[1].Value != "1" || SetDisplayBackToHome(commandInfo);
        }

        private static bool QueryLanguage(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(StringsManager.GetCurrentLanguage());
            return true;
        }

        private static bool SetLanguageStr(CommandInfo commandInfo)
        {
            DRADETOHost.Set("LanguageConfig", TrimQuoteStr(commandInfo.ParamInfo[0].Value));
            return true;
        }

        /// <summary>
        /// The kept language configuration, by default the languages of the lang folder: "en-US,...".
        /// </summary>
        private static bool QueryLanguageStr(CommandInfo commandInfo)
        {
            string config = DRADETOHost.Get("LanguageConfig");
            if (config == null)
            {
                string folder = Path.Combine(Path.GetDirectoryName(typeof(StringsManager).Assembly.Location), "lang");
                config = string.Join(",", Directory.GetFiles(folder, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", config));
            return true;
        }

        /// <summary>
        /// Shows the text in a box on the screen; the command does not wait for the answer.
        /// </summary>
        private static bool DisplayMessagebox(CommandInfo commandInfo)
        {
            string text = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            return OnUIThread(commandInfo, false, () => IMessageBox.Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information));
        }

        private static bool GetDisplayControllerDecimal(CommandInfo commandInfo)
        {
            return QueryDecimals(ControlConfigSettings.ControlResolution);
        }

        private static bool SetDisplayControllerDecimal(CommandInfo commandInfo)
        {
            return SetDecimals(commandInfo, "ControlResolution", d => ControlConfigSettings.ControlResolution = d);
        }

        private static bool GetDisplayRefDecimals(CommandInfo commandInfo)
        {
            return QueryDecimals(ControlConfigSettings.ExternalResolution);
        }

        private static bool SetDisplayRefDecimals(CommandInfo commandInfo)
        {
            return SetDecimals(commandInfo, "ExternalResolution", d => ControlConfigSettings.ExternalResolution = d);
        }

        private static bool GetCHTempDecimals(CommandInfo commandInfo)
        {
            return QueryDecimals(ControlConfigSettings.ChannelTemperatureResolution);
        }

        private static bool SetCHTempDecimals(CommandInfo commandInfo)
        {
            return SetDecimals(commandInfo, "ChannelTemperatureResolution", d => ControlConfigSettings.ChannelTemperatureResolution = d);
        }

        private static bool GetCHElectricItemsDecimals(CommandInfo commandInfo)
        {
            return QueryDecimals(ControlConfigSettings.ElectricResolution);
        }

        private static bool SetCHElectricItemsDecimals(CommandInfo commandInfo)
        {
            return SetDecimals(commandInfo, "ElectricResolution", d => ControlConfigSettings.ElectricResolution = d);
        }

        private static bool QueryDecimals(int decimals)
        {
            ScpiListener.Entity.WriteToOutBuffer(decimals.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Sets the decimals the screens read and keeps them in the host profile for the next start.
        /// </summary>
        private static bool SetDecimals(CommandInfo commandInfo, string name, Action<int> set)
        {
            set(int.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture));
            DRADETOHost.Set(name, commandInfo.ParamInfo[0].Value);
            return true;
        }

        /// <summary>
        /// 1 while no screen is open over the main window.
        /// </summary>
        private static bool QueryDisplayBackToHome(CommandInfo commandInfo)
        {
            Form main = Application.OpenForms.OfType<MainWindow>().FirstOrDefault();
            ScpiListener.Entity.WriteToOutBuffer(main != null && Application.OpenForms.Cast<Form>().All(f => f == main || !f.Visible) ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Closes the open screens, the last opened first, back to the main window.
        /// </summary>
        private static bool SetDisplayBackToHome(CommandInfo commandInfo)
        {
            return OnUIThread(commandInfo, true, () =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().Where(f => !(f is MainWindow) && f.Visible).ToArray())
                    form.Close();
                Application.OpenForms.OfType<MainWindow>().First().RefreshTiles();
            });
        }

        /// <summary>
        /// Runs an action on the thread of the main window, waiting for it or not; an error when no main
        /// window is open.
        /// </summary>
        private static bool OnUIThread(CommandInfo commandInfo, bool wait, Action action)
        {
            Form main = Application.OpenForms.OfType<MainWindow>().FirstOrDefault();
            if (main == null)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            if (wait)
                main.Invoke(action);
            else
                main.BeginInvoke(action);
            return true;
        }

        private static bool GetSystemThemeName(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ThemesManager.Theme.Name);
            return true;
        }

        /// <summary>
        /// The themes the theme manager knows: the one it holds.
        /// </summary>
        private static bool GetSystemThemesAllName(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ThemesManager.Theme.Name);
            return true;
        }

        /// <summary>
        /// Only a theme the theme manager knows is taken; it is the one in use.
        /// </summary>
        private static bool SetSystemTheme(CommandInfo commandInfo)
        {
            if (!string.Equals(commandInfo.ParamInfo[0].Value, ThemesManager.Theme.Name, StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return true;
        }
        #endregion

        #region 云验证码
        /// <summary>
        /// Registers the box that DISPlay:ACLOud:CAPTcha shows (1) or hides (0); the program registers
        /// ShowCaptchaBox at its start.
        /// </summary>
        public static void RegisterCaptchaBox(CaptchaBoxEventHandler handler)
        {
            captchaHandler = handler;
        }

        private static bool DisplayCaptcha(CommandInfo commandInfo)
        {
            if (captchaHandler == null)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            captchaHandler(commandInfo.ParamInfo[0].Value == "1", commandInfo.ParamInfo[1].Value, ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[2].Value, CultureInfo.InvariantCulture)));
            return true;
        }

        /// <summary>
        /// A plain box over the main window with the pairing code, closed after timeout seconds (0: never)
        /// or when hidden.
        /// </summary>
        public static void ShowCaptchaBox(bool show, string captcha, int timeout)
        {
            Form main = Application.OpenForms.OfType<MainWindow>().FirstOrDefault();
            if (main == null)
                return;
            main.BeginInvoke((Action)(() =>
            {
                if (captchaForm != null)
                    captchaForm.Close();
                captchaForm = null;
                if (!show)
                    return;
                Form box = new MessageBoxForm(captcha, string.Empty, MessageBoxIcon.Information, DialogResult.OK);
                box.FormClosed += (s, e) => { if (captchaForm == box) captchaForm = null; };
                box.Show();
                captchaForm = box;
                if (timeout > 0)
                {
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = timeout * 1000 };
                    timer.Tick += (s, e) => { timer.Dispose(); box.Close(); };
                    timer.Start();
                }
            }));
        }
        #endregion

        #region 虚拟诊断
        private static bool SetVirtualDiagnosisState(CommandInfo commandInfo)
        {
            VirtualDiagnosisManager.IsVirtualStateOn = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        /// <summary>
        /// Marks the diagnosis codes of the quoted list ("104,105") as faulty (1) or sound (0) for the
        /// virtual diagnosis; the running diagnosis logs them at its next check.
        /// </summary>
        private static bool SetVirtualDiagnosisItems(CommandInfo commandInfo)
        {
            int[] codes = new int[0];
            try
            {
                codes = TrimQuoteStr(commandInfo.ParamInfo[1].Value).Split(',').Select(c => int.Parse(c.Trim(), CultureInfo.InvariantCulture)).ToArray();
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            foreach (int code in codes)
                VirtualDiagnosisManager.SetItemState(code, commandInfo.ParamInfo[0].Value == "1");
            return true;
        }
        #endregion

        #region 屏幕及音频检测
        private const string ScreenCheckWindow = "ScreenAndAudioChecker";
        private static readonly string[] screenCheckTests = { "DEAD_PIXEL_TEST", "DRAWER_TEST", "AUDIO_TEST" };
        private static Process screenCheckProcess;

        /// <summary>
        /// DIAG:SCRE:CHEC &lt;test&gt;: starts Tools.ScreenCheck when it does not run and opens the test there
        /// (0 dead pixels, 1 drawer, 2 audio); DIAG:SCRE:CHEC &lt;test&gt;,1 only asks. Both answer the state the
        /// tool keeps in the shared memory: test,answered,passed.
        /// </summary>
        private static bool ScreenAndAudioCheckCommand(CommandInfo commandInfo)
        {
            int test = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture));
            if (test < 0 || test >= screenCheckTests.Length)
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            string isChecking = commandInfo.ParamInfo[1].Value;
            if (isChecking == string.Empty || ScpiListener.DecimalRound(float.Parse(isChecking, CultureInfo.InvariantCulture)) == 0)
            {
                if (!SendScreenCheckRequest(screenCheckTests[test]))
                {
                    AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                    return false;
                }
            }
            byte[] state = new byte[3];
            using (MemoryMappedFile memory = new MemoryMappedFile("DRADETO_Screen_Audio_Check_Memory", 4))
            using (var view = memory.CreateView(0, 3))
                view.ReadArray(0, state, 0, 3);
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", state));
            return true;
        }

        /// <summary>
        /// Sends the test id to the tool's window, starting the tool (beside the program) when no window
        /// answers; false when it has not answered within 20 s.
        /// </summary>
        private static bool SendScreenCheckRequest(string testId)
        {
            bool started = false;
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    CopyDataSender.Send(ScreenCheckWindow, IntPtr.Zero, Encoding.Default.GetBytes(testId));
                    return true;
                }
                catch (Exception e) when (e is IOException || e is SocketException)
                {
                    if (!started)
                    {
                        File.Delete(CopyDataSender.GetAddressFile(ScreenCheckWindow));
                        screenCheckProcess = Process.Start(new ProcessStartInfo(Path.Combine(ProgramFolder, "Tools.ScreenCheck.exe")) { UseShellExecute = false, WorkingDirectory = ProgramFolder });
                        started = true;
                    }
                    Thread.Sleep(200);
                }
            }
            return false;
        }
        #endregion
    }
}
