using System;
using System.IO;
using System.Linq;

namespace App.Updater
{
    static class Program
    {
        /// <summary>
        /// App.Updater.exe "service pack folder" [Tooling]: updates the program in this folder from the pack.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            UpdateInfo updateInfo = new UpdateInfo
            {
                AppUserDataPath = folder,
                ServicePath = Path.GetFullPath(args[0]),
                AppHostProfile = Path.Combine(Path.Combine(folder, "Profiles"), "DRADETOHost.txt"),
                DeviceType = DeviceType.SYLAVIO,
            };
            updateInfo.Options = UpdateOptions.Load(Path.Combine(updateInfo.ServicePath, FilePathHelper.UpdateOptions));
            updateInfo.FullFileNameFirmwareController = FindFirmware(updateInfo.ServicePath, "Controller");
            updateInfo.FullFileNameFirmwareElectricity = FindFirmware(updateInfo.ServicePath, "Electricity");

            if (args.Length > 1 && args[1].Equals("Tooling", StringComparison.OrdinalIgnoreCase))
            {
                Log.Initial(Path.Combine(folder, FilePathHelper.UpdateLog));
                UpdateHelper.ToolingUpdate(updateInfo);
            }
            else
            {
                UpdateHelper.Update(updateInfo);
            }
        }

        /// <summary>
        /// The pack's firmware file of a board ("Firmware/Controller_1.2.0.bin"), or null.
        /// </summary>
        private static string FindFirmware(string servicePath, string board)
        {
            string firmware = Path.Combine(servicePath, "Firmware");
            return Directory.Exists(firmware) ? Directory.GetFiles(firmware, board + "_*").FirstOrDefault() : null;
        }
    }
}
