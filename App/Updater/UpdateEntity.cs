/*
 * Carries out the update steps on the UpdateInfo passed to Initialize, which every step that reads
 * info needs first. Running instances of the program are found by process name or by their /proc
 * command line and ended. Pack folders are copied file by file over the program's folder through
 * CopyFile, and firmware goes to the boards through BootLoader.Download. The application and board
 * steps return an UpdateResult, None when the pack holds nothing for them, and ShowResult displays
 * the three results.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Stubs.Devices;
using Stubs.MainBoard;

namespace App.Updater
{
    /// <summary>
    /// The steps of an update: the program is ended, the pack's files are copied over its folder, the
    /// boards take their firmware, and the device starts again.
    /// </summary>
    public static class UpdateEntity
    {
        /// <summary>
        /// The registry key and values of the USB identity the device presents.
        /// </summary>
        public const string UsbFunctionKey = @"HKEY_LOCAL_MACHINE\Drivers\USB\FunctionDrivers";

        /// <summary>
        /// Set by Initialize; DeleteStartupLinks, CopyLogo, UpdateProfiles and the board updates
        /// read it.
        /// </summary>
        private static UpdateInfo info;

        public static void KillApp()
        {
            // Each match is killed, then waited on for up to 10 seconds before the next one.
            foreach (Process process in Process.GetProcesses().Where(p => p.ProcessName == "SYLAVIO" || RunsProgram(p.Id)))
            {
                Log.WriteLine("KillApp", "End SYLAVIO " + process.Id);
                process.Kill();
                process.WaitForExit(10000);
            }
        }

        /// <summary>
        /// Under Mono the program is a mono process whose command line names SYLAVIO.exe.
        /// </summary>
        private static bool RunsProgram(int id)
        {
            string commandLine = string.Format("/proc/{0}/cmdline", id);
            // cmdline holds NUL-separated arguments, e.g. "mono\0/opt/x/SYLAVIO.exe\0" matches
            // through its file name; where there is no /proc file, the result is false.
            return File.Exists(commandLine) && File.ReadAllText(commandLine).Split('\0').Any(a => Path.GetFileName(a) == "SYLAVIO.exe");
        }

        public static void Initialize(UpdateInfo updateInfo)
        {
            info = updateInfo;
        }

        public static void DeleteStartupLinks()
        {
            string folder = Path.Combine(info.AppUserDataPath, FilePathHelper.StartUp);
            // Only .lnk files directly in the startup folder are deleted; subfolders are left as
            // they are.
            if (Directory.Exists(folder))
                foreach (string link in Directory.GetFiles(folder, "*.lnk"))
                    File.Delete(link);
        }

        public static void UpdateDeviceId(string vid, string pid, DeviceType deviceType)
        {
            // Both IDs must be given; otherwise the registry stays unchanged. The device type is
            // only logged.
            if (string.IsNullOrEmpty(vid) || string.IsNullOrEmpty(pid))
                return;
            Registry.SetValue(UsbFunctionKey, "VendorID", vid);
            Registry.SetValue(UsbFunctionKey, "ProductID", pid);
            Log.WriteLine("DeviceId", string.Format("{0} {1},{2}", deviceType, vid, pid));
        }

        public static void CopyLogo(string servicePath)
        {
            // Files with the same name are overwritten; other files already in Profiles/Logo stay.
            CopyDirectory(Path.Combine(servicePath, "Logo"), Path.Combine(Path.Combine(info.AppUserDataPath, "Profiles"), "Logo"));
        }

        /// <summary>
        /// The pack's profiles replace the program's; the host profile (the device's identity) stays.
        /// </summary>
        public static void UpdateProfiles(string userDataPath, UpdateOptions options, string appHostProfile)
        {
            // The pack folder comes from info, while the target root comes from the userDataPath
            // argument.
            string profiles = Path.Combine(info.ServicePath, "Profiles");
            if (!Directory.Exists(profiles))
                return;
            foreach (string file in Directory.GetFiles(profiles, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Path.Combine(userDataPath, "Profiles"), file.Substring(profiles.Length + 1));
                // Full paths compared case-insensitively skip the host profile even when it is
                // given in another case or as a relative path.
                if (!string.Equals(Path.GetFullPath(target), Path.GetFullPath(appHostProfile), StringComparison.OrdinalIgnoreCase))
                    CopyFile(file, target);
            }
        }

        public static UpdateResult UpdateApplication(UpdateInfo updateInfo)
        {
            string application = Path.Combine(updateInfo.ServicePath, "Application");
            // No Application folder in the pack means nothing to do, and the result is None rather
            // than Fail.
            if (!Directory.Exists(application))
                return UpdateResult.None;
            try
            {
                CopyDirectory(application, updateInfo.AppUserDataPath);
                return UpdateResult.Success;
            }
            catch (IOException e)
            {
                // Only IOException becomes Fail; other exceptions, such as
                // UnauthorizedAccessException, reach the caller.
                Log.WriteLine("Application", e.Message);
                return UpdateResult.Fail;
            }
        }

        public static UpdateResult UpdateApplicationForTooling(UpdateInfo updateInfo)
        {
            return UpdateApplication(updateInfo);
        }

        public static UpdateResult UpdateController(string fwFile)
        {
            return UpdateBoard("Controller", fwFile);
        }

        public static UpdateResult UpdateElectricity(string fwFile)
        {
            return UpdateBoard("Electric", fwFile);
        }

        private static UpdateResult UpdateBoard(string board, string fwFile)
        {
            // No firmware file means the board is skipped with None.
            if (string.IsNullOrEmpty(fwFile))
                return UpdateResult.None;
            // Download's bool alone decides Success or Fail.
            bool done = BootLoader.Download(board, fwFile, info.AppUserDataPath);
            Log.WriteLine(board, Path.GetFileName(fwFile) + (done ? " downloaded" : " failed"));
            return done ? UpdateResult.Success : UpdateResult.Fail;
        }

        public static void DeleteTempLog(string userDataPath)
        {
            // Only files directly in Temp are deleted; its subfolders stay.
            string temp = Path.Combine(userDataPath, "Temp");
            if (Directory.Exists(temp))
                foreach (string file in Directory.GetFiles(temp))
                    File.Delete(file);
        }

        /// <summary>
        /// Shows the results for a few seconds.
        /// </summary>
        public static void ShowResult(UpdateInfo updateInfo)
        {
            string text = string.Format("Application: {0}\nController: {1}\nElectricity: {2}", updateInfo.AppUpdateResult, updateInfo.ControllerUpdateResult, updateInfo.ElectricityUpdateResult);
            // The newlines that split the label into lines become spaces, so the log entry stays
            // on one line.
            Log.WriteLine("Result", text.Replace('\n', ' '));
            using (Form form = new Form { Text = "Update", ClientSize = new Size(320, 120) })
            {
                form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
                // The timer closes the form after 5 seconds; Application.Run blocks until then or
                // until the user closes it earlier.
                Timer timer = new Timer { Interval = 5000 };
                timer.Tick += (s, e) => form.Close();
                timer.Start();
                Application.Run(form);
                timer.Dispose();
            }
        }

        public static void Reboot(UpdateInfo updateInfo)
        {
            Boot.Restart(updateInfo.AppUserDataPath);
        }

        private static void CopyDirectory(string source, string target)
        {
            // A missing source folder is skipped without error.
            if (!Directory.Exists(source))
                return;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                CopyFile(file, Path.Combine(target, file.Substring(source.Length + 1)));
        }

        /// <summary>
        /// Creates the target's folder first; File.Copy then replaces any existing file.
        /// </summary>
        internal static void CopyFile(string source, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }
    }
}
