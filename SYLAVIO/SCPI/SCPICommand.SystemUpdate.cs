using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SelreFen.Application.Core;
using SelreFen.IO.Log;
using SelreFen.Protocols.SCPI;
using Stubs.MainBoard;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Core.ControllerCalibration;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The software update (App.Updater.exe beside the program), the USB identity, the factory restore,
    /// the reboot and the program started at boot.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        /// <summary>
        /// The registry key of the USB identity the device presents (App.Updater's UpdateDeviceId writes it too).
        /// </summary>
        private const string UsbFunctionKey = @"HKEY_LOCAL_MACHINE\Drivers\USB\FunctionDrivers";

        private static string ProgramFolder
        {
            get { return Path.GetDirectoryName(typeof(SCPICommand).Assembly.Location); }
        }

        #region 系统更新
        private static bool GotoUpdate(CommandInfo commandInfo)
        {
            string servicePath = Path.GetFullPath(TrimQuoteStr(commandInfo.ParamInfo[0].Value));
            string updater = Path.Combine(ProgramFolder, "App.Updater.exe");
            if (!Directory.Exists(servicePath))
            {
                AddMessageToErrorQueue(CustomError.Not_found_the_service_pack, commandInfo);
                return false;
            }
            if (Directory.GetFileSystemEntries(servicePath).Length == 0)
            {
                AddMessageToErrorQueue(CustomError.The_service_pack_unavailable, commandInfo);
                return false;
            }
            if (!File.Exists(updater))
            {
                AddMessageToErrorQueue(CustomError.AppUpdate_not_found, commandInfo);
                return false;
            }

            isToolingUpdating = commandInfo.ParamInfo[1].Value.Equals("Tooling", StringComparison.OrdinalIgnoreCase);
            LogHelper.WriteInfo(typeof(SCPICommand), "Update from " + servicePath);
            Process.Start(new ProcessStartInfo(updater, string.Format("\"{0}\"{1}", servicePath, isToolingUpdating ? " Tooling" : string.Empty)) { UseShellExecute = false, WorkingDirectory = ProgramFolder });
            return true;
        }

        private static bool GetToolingUpdateStatus(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(isToolingUpdating ? "1" : "0");
            return true;
        }
        #endregion

        #region USB 识别码
        private static bool GetSystemVidPid(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", Registry.GetValue(UsbFunctionKey, "VendorID", string.Empty), Registry.GetValue(UsbFunctionKey, "ProductID", string.Empty)));
            return true;
        }

        /// <summary>
        /// The identity counts from the next start.
        /// </summary>
        private static bool SetSystemVidPid(CommandInfo commandInfo)
        {
            bool microsoft = commandInfo.ParamInfo[0].Value == "MICRosoft";
            Registry.SetValue(UsbFunctionKey, "VendorID", microsoft ? "045E" : "1209");
            Registry.SetValue(UsbFunctionKey, "ProductID", microsoft ? "00CE" : "0001");
            return true;
        }
        #endregion

        #region 恢复出厂设置, 重启
        /// <summary>
        /// Every application puts its factory settings back for the role; with 1 the device restarts.
        /// </summary>
        private static bool RestoreSystem(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;

            foreach (IApplication app in Applications.Apps)
                app.FactoryRestore(role == CalibrationRole.Manufactor ? Roles.Administrator : Roles.SYLAVIO_USER);
            LogHelper.WriteInfo(typeof(SCPICommand), "Factory restore: " + role);
            return commandInfo.ParamInfo[2].Value != "1" || SystemReboot(commandInfo);
        }

        /// <summary>
        /// The device restarts: the programs started at boot start again and this one ends.
        /// </summary>
        private static bool SystemReboot(CommandInfo commandInfo)
        {
            LogHelper.WriteInfo(typeof(SCPICommand), "Reboot");
            new Thread(() =>
            {
                Thread.Sleep(500);
                Boot.Restart(ProgramFolder);
                Environment.Exit(0);
            }) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// The quoted program (a path, absolute or in the program's folder) becomes the one started at boot.
        /// </summary>
        private static bool ResetStartupProgram(CommandInfo commandInfo)
        {
            string program = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(Path.Combine(ProgramFolder, program)))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            string startUp = Path.Combine(ProgramFolder, "StartUp");
            Directory.CreateDirectory(startUp);
            foreach (string link in Directory.GetFiles(startUp, "*.lnk"))
                File.Delete(link);
            File.WriteAllText(Path.Combine(startUp, Path.GetFileNameWithoutExtension(program) + ".lnk"), program);
            return true;
        }
        #endregion
    }
}
