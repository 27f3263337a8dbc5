#region Using

using System;
using System.Linq;
using Microsoft.Win32;

#endregion

namespace App.Updater
{
    /// <summary>
    /// 更新幫助類別
    /// </summary>
    public class UpdateHelper
    {
        /// <summary>
        /// 刪除螢幕運作模式設定
        /// </summary>
        public static void DeleteScreenOperationMode()
        {
            // Any exception here is swallowed, so a missing or unparsable version leaves PollData
            // untouched and the update still continues.
            try
            {
                // If the key is absent, GetValue returns null and ToString throws. If only the
                // value is absent, the default makes int.Parse fail below. Both are caught.
                string kernelVersion = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Ident", "KernelVersion", "").ToString();
                // Only the last dot-separated segment is compared: "1.2.5" gives 5 and deletes,
                // "1.2.3" gives 3 and skips.
                string[] parts = kernelVersion.Split('.');

                // 韌體版本號最後一碼大於等於 4 才需要刪除
                if (int.Parse(parts.Last()) >= 4)
                {
                    // Opened writable because DeleteValue needs write access. Null when the key
                    // does not exist.
                    RegistryKey screenKey = Registry.LocalMachine.OpenSubKey("drivers\\builtin\\touch\\i2c1", true);

                    if (screenKey != null)
                    {
                        // Passing false means an already missing PollData raises nothing, so
                        // rerunning the update is harmless.
                        screenKey.DeleteValue("PollData", false);
                        screenKey.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 軟體以及硬體韌體更新
        /// </summary>
        /// <param name="updateInfo">更新資訊</param>
        public static void Update(UpdateInfo updateInfo)
        {
            // 初始化 Log 物件
            Log.Initial(string.Format("{0}\\{1}", updateInfo.AppUserDataPath, FilePathHelper.UpdateLog));
            Log.WriteLine("Program", "======Update Start!======");

            // 刪除螢幕運作模式設定
            UpdateHelper.DeleteScreenOperationMode();

            // 顯示更新資訊以及結束應用程式
            UpdateEntity.KillApp();

            // 初始化更新物件
            UpdateEntity.Initialize(updateInfo);

            // 刪除舊捷徑設定
            UpdateEntity.DeleteStartupLinks();

            // 更新裝置識別碼
            UpdateEntity.UpdateDeviceId(
                updateInfo.Options.VID, 
                updateInfo.Options.PID, 
                updateInfo.DeviceType);

            // 更新商標
            UpdateEntity.CopyLogo(updateInfo.ServicePath);

            // 更新語言檔
            LanguageHelper.UpdateLanguage(
                updateInfo.Options.LanguageOption,
                updateInfo.AppUserDataPath,
                updateInfo.AppHostProfile);

            // 更新檔案設定
            FileOptionHelper.UpdateFileOptions(
                updateInfo.AppUserDataPath,
                updateInfo.Options, 
                updateInfo.ServicePath,
                updateInfo.AppHostProfile);

            // 更新設定檔
            UpdateEntity.UpdateProfiles(
                updateInfo.AppUserDataPath,
                updateInfo.Options, 
                updateInfo.AppHostProfile);            

            // 複製應用程式檔案
            updateInfo.AppUpdateResult = UpdateEntity.UpdateApplication(updateInfo);

            // 更新處理控制器韌體
            updateInfo.ControllerUpdateResult = UpdateEntity.UpdateController(updateInfo.FullFileNameFirmwareController);

            // 更新計時配電板韌體
            updateInfo.ElectricityUpdateResult = UpdateEntity.UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity);

            // 刪除暫存 Log 檔案
            UpdateEntity.DeleteTempLog(updateInfo.AppUserDataPath);

            // 顯示更新結果
            UpdateEntity.ShowResult(updateInfo);

            // Logged before Reboot, which is the last step in both flows.
            Log.WriteLine("Program", "======Update Completed!======");

            // 重新啟動應用程式
            UpdateEntity.Reboot(updateInfo);
        }

        /// <summary>
        /// 工單系統軟體以及硬體韌體更新
        /// </summary>
        /// <param name="updateInfo">更新資訊</param>
        public static void ToolingUpdate(UpdateInfo updateInfo)
        {
            // Unlike Update, this flow does not call Log.Initial itself. It also skips screen
            // mode, languages, file options, profiles and ShowResult.
            Log.WriteLine("Program", "======Tooling Update Start!======");

            // 顯示更新資訊以及結束應用程式
            UpdateEntity.KillApp();

            // 初始化更新物件
            UpdateEntity.Initialize(updateInfo);

            // 刪除舊捷徑設定
            UpdateEntity.DeleteStartupLinks();

            // 更新裝置識別碼
            UpdateEntity.UpdateDeviceId(
                updateInfo.Options.VID,
                updateInfo.Options.PID,
                updateInfo.DeviceType);

            // 更新商標
            UpdateEntity.CopyLogo(updateInfo.ServicePath);

            // 複製應用程式檔案
            updateInfo.AppUpdateResult = UpdateEntity.UpdateApplicationForTooling(updateInfo);

            // 更新處理控制器韌體
            updateInfo.ControllerUpdateResult = UpdateEntity.UpdateController(updateInfo.FullFileNameFirmwareController);

            // 更新計時配電板韌體
            updateInfo.ElectricityUpdateResult = UpdateEntity.UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity);

            // 刪除暫存 Log 檔案
            UpdateEntity.DeleteTempLog(updateInfo.AppUserDataPath);

            // Same completion line as Update, so only the start line tells the two flows apart in
            // the log.
            Log.WriteLine("Program", "======Update Completed!======");

            // 重新啟動應用程式
            UpdateEntity.Reboot(updateInfo);
        }
    }
}
