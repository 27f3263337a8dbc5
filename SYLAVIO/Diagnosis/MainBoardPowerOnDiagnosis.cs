/*
 * Runs the main board's power-on self-test. InitialItems fills a shared static list with four
 * DiagnosisItems (Wi-Fi, Bluetooth, SD card read/write, SD card mount), and PowerOnDiagnosis
 * builds that list and then executes every item once. Each callback decides health from a real
 * probe, lets VirtualDiagnosisManager override the outcome when its switch is on, and stores a
 * SingleDiagnosisResult holding a TException. The runner then adds active exceptions to
 * ExceptionManager and removes inactive ones by error code. RefreshPowerOnDiagnosis repeats the
 * run over the existing list without rebuilding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelreFen.Application.ExceptionV2;
using System.IO;
using SYLAVIO.Resources;
using System.Security.Cryptography;
using SYLAVIO.Wlan.WIFI.Lrd;
using SYLAVIO.Wlan.BT.Lrd;

namespace SYLAVIO.Diagnosis
{
    /// <summary>
    /// 主板开机自检
    /// </summary>
    public class MainBoardPowerOnDiagnosis
    {
        /// <summary>
        /// Static and only ever appended to: each PowerOnDiagnosis call adds four more items, so a
        /// second call leaves eight and runs every check twice. RefreshPowerOnDiagnosis called
        /// before any PowerOnDiagnosis finds the list empty and does nothing.
        /// </summary>
        static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();

        /// <summary>
        /// 开机自检
        /// </summary>
        public static void PowerOnDiagnosis()
        {
            InitialItems();

            // An exception from any item ends the whole loop silently, so items after it are
            // neither run nor synced on this call.
            try
            {
                // Every item runs on each call. Execute sets NextExecutingTime, but this loop does
                // not consult it.
                foreach (var item in _diagItems)
                {
                    var result = item.Execute();

                    // A SingleDiagnosisResult syncs its one exception, and a MultiDiagnosisResult
                    // syncs each non-null exception in its list. Any other result, including null,
                    // is ignored.
                    if (result is SingleDiagnosisResult)
                    {
                        var single = result as SingleDiagnosisResult;
                        if (single.Exception != null)
                        {
                            // An active exception is registered with the manager. An inactive one
                            // causes its error code to be removed instead.
                            if (single.Exception.Active)
                                ExceptionManager.Add(single.Exception);
                            else
                                ExceptionManager.Remove(single.Exception.ErrorCode);
                        }
                    }
                    else if (result is MultiDiagnosisResult)
                    {
                        var multi = result as MultiDiagnosisResult;
                        if (multi.Exceptions != null)
                        {
                            foreach (var exception in multi.Exceptions)
                            {
                                if (exception != null)
                                {
                                    if (exception.Active)
                                        ExceptionManager.Add(exception);
                                    else
                                        ExceptionManager.Remove(exception.ErrorCode);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static void RefreshPowerOnDiagnosis()
        {
            // Does the same per-item sync as PowerOnDiagnosis, without calling InitialItems.
            try
            {
                foreach (var item in _diagItems)
                {
                    var result = item.Execute();

                    if (result is SingleDiagnosisResult)
                    {
                        var single = result as SingleDiagnosisResult;
                        if (single.Exception != null)
                        {
                            if (single.Exception.Active)
                                ExceptionManager.Add(single.Exception);
                            else
                                ExceptionManager.Remove(single.Exception.ErrorCode);
                        }
                    }
                    else if (result is MultiDiagnosisResult)
                    {
                        var multi = result as MultiDiagnosisResult;
                        if (multi.Exceptions != null)
                        {
                            foreach (var exception in multi.Exceptions)
                            {
                                if (exception != null)
                                {
                                    if (exception.Active)
                                        ExceptionManager.Add(exception);
                                    else
                                        ExceptionManager.Remove(exception.ErrorCode);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The codes 106 to 109 match the err_code each callback reports. The interval,
        /// SelfTestManager.INTERVAL_SECONDLEVEL, is 20000 ms (20 s).
        /// </summary>
        static void InitialItems()
        {
            //诊断Wifi状态
            var wifi = new DiagnosisItem(BoardType.MainBoard, 106, SelfTestManager.INTERVAL_SECONDLEVEL, Wifi_ItemCallback);
            _diagItems.Add(wifi);

            //诊断蓝牙状态
            var ble = new DiagnosisItem(BoardType.MainBoard, 107, SelfTestManager.INTERVAL_SECONDLEVEL, Ble_ItemCallback);
            _diagItems.Add(ble);

            //诊断SD卡状态
            var sdCheck = new DiagnosisItem(BoardType.MainBoard, 108, SelfTestManager.INTERVAL_SECONDLEVEL, SD_CheckItemCallback);
            _diagItems.Add(sdCheck);//SD卡读写状态


            var sdNorm = new DiagnosisItem(BoardType.MainBoard, 109, SelfTestManager.INTERVAL_SECONDLEVEL, SD_NormalItemCallback);
            _diagItems.Add(sdNorm);//SD卡挂载状态
        }

        #region 开机自检的帮助方法

        /// <summary>
        /// 获取文件的MD5
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="eachReadLength">每次读取长度（缓冲区大小）</param>
        /// <returns>MD5</returns>
        private static string GetMD5String(string path, int eachReadLength)
        {
            HashAlgorithm md5 = new MD5CryptoServiceProvider();
            int readLength = 0;
            Stream stream = File.Open(path, FileMode.Open);
            // Files longer than the chunk are hashed in full chunks while at least one whole chunk
            // remains, and the rest goes to TransformFinalBlock. For 2.5 MiB with 1 MiB chunks,
            // offsets 0 and 1 MiB are transformed and the last 0.5 MiB finalizes. For exactly 2
            // MiB, the final block is empty.
            if (eachReadLength < stream.Length)
            {
                byte[] buffer = new byte[eachReadLength];
                long offset = 0;
                // The offset advances by the bytes actually read, keeping it aligned with the
                // stream position.
                for (; offset <= stream.Length - eachReadLength; offset += readLength)
                {
                    byte[] output = new byte[buffer.Length];
                    readLength = stream.Read(buffer, 0, eachReadLength);
                    md5.TransformBlock(buffer, 0, readLength, output, 0);
                }
                int lastPos = (int)(stream.Length - offset);
                readLength = stream.Read(buffer, 0, lastPos);
                md5.TransformFinalBlock(buffer, 0, readLength);
            }
            else
            {
                // A file no longer than the chunk, such as the 20-byte test file, is read in one
                // call and hashed as a single final block.
                byte[] buffer = new byte[stream.Length];
                int lastPos = (int)stream.Length;
                readLength = stream.Read(buffer, 0, lastPos);
                md5.TransformFinalBlock(buffer, 0, lastPos);
            }
            // md5.Hash is available only after TransformFinalBlock. The result is 32 uppercase hex
            // characters with the dashes removed.
            string result = BitConverter.ToString(md5.Hash).Replace("-", "");
            stream.Close();

            return result;
        }

        /// <summary>
        /// 文件拷贝(分段读写模拟复制)
        /// </summary>
        /// <param name="srcPath">源文件路径</param>
        /// <param name="destPath">目标文件路径</param>
        /// <param name="eachReadLength">每次读写的数据长度（缓冲区大小）</param>
        private static void FileCopy(string srcPath, string destPath, int eachReadLength)
        {
            FileStream oriFile = new FileStream(srcPath, FileMode.Open, FileAccess.Read);
            // Append mode adds to any existing destination, which is why IsSDCardNormal deletes
            // the target before each copy.
            FileStream newFile = new FileStream(destPath, FileMode.Append, FileAccess.Write);
            int readLength = 0;
            if (eachReadLength < oriFile.Length)
            {
                byte[] buffer = new byte[eachReadLength];
                long offset = 0;
                for (; offset <= oriFile.Length - eachReadLength; offset += readLength)
                {
                    readLength = oriFile.Read(buffer, 0, eachReadLength);
                    newFile.Write(buffer, 0, eachReadLength);
                    newFile.Flush();
                    // Keeps the write position in step with the source position after each chunk.
                    newFile.Position = oriFile.Position;
                }
                int lastPos = (int)(oriFile.Length - offset);
                readLength = oriFile.Read(buffer, 0, lastPos);
                newFile.Write(buffer, 0, lastPos);
                newFile.Flush();
            }
            else
            {
                // Whole-file branch, taken when the source fits in one chunk, as the small
                // self-test files do.
                byte[] buffer = new byte[oriFile.Length];
                oriFile.Read(buffer, 0, buffer.Length);
                newFile.Write(buffer, 0, buffer.Length);
                newFile.Flush();
            }
            oriFile.Close();
            newFile.Close();
        }


        #region 判断各功能是否正常
        /// <summary>
        /// 判断Wifi功能是否正常
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private static bool IsWifiNormal(string version)
        {
            //版本为空，说明没有驱动在运行，设备有问题
            return !string.IsNullOrEmpty(version);
        }
        /// <summary>
        /// 判断蓝牙功能是否正常
        /// </summary>
        /// <param name="SDKVersion"></param>
        /// <returns></returns>
        private static bool IsBluetoothNormal(string SDKVersion)
        {
            //版本不为空，说明协议栈在运行
            return !string.IsNullOrEmpty(SDKVersion);
        }
        /// <summary>
        /// 判断SD卡挂载的功能是否正常
        /// </summary>
        /// <returns></returns>
        private static bool IsSDCardNormal()
        {
            // Stays false when Storage_Card is missing, so an unmounted card also fails this
            // check.
            bool result = false;
            //已经挂载了SD卡
            if (Directory.Exists("Storage_Card"))
            {
                string fileName = Guid.NewGuid().ToString();//每次检测都生成一个全新的文件名，避免可能出现的缓存
                // The relative Temp folder must already exist. Otherwise FileStream throws and the
                // exception leaves this method.
                string checkPath = string.Format("{0}/{1}.txt", "Temp", fileName);
                bool IsCardWriteValidityCheckOK = false;//检查SD卡的可读写性之一：复制写入是否成功，做为是否已经写入进去的依据
                bool IsCardReadValidityCheckOK = false;//检查SD卡的可读写性之一：复制读取是否成功，做为是否已经读取出来的依据

                //创建一个小文件，准备做复制。
                if (!File.Exists(checkPath))
                {
                    FileStream fs = new FileStream(checkPath, FileMode.Create);
                    string fileContent = "SDMemory测试";
                    // Ten characters in UTF-16 give a 20-byte test file, and GetBytes adds no byte
                    // order mark.
                    byte[] content = Encoding.Unicode.GetBytes(fileContent);
                    fs.Write(content, 0, content.Length);
                    fs.Close();
                }
                //准备校验信息
                string sourceMD5 = GetMD5String(checkPath, 1024 * 1024);


                #region 复制文件

                //尝试复制一个文件
                string destSDFilePath = string.Format("Storage_Card/{0}", Path.GetFileName(checkPath));
                // A stale copy would be appended to by FileCopy and change the hash.
                if (File.Exists(destSDFilePath))
                    File.Delete(destSDFilePath);

                try
                {
                    // A failed copy is swallowed here, and the hash comparison below decides the
                    // write result on its own.
                    FileCopy(checkPath, destSDFilePath, 1024 * 1024);
                }
                catch
                {
                    IsCardWriteValidityCheckOK = false;
                }

                //然后校验写入文件和源文件是否一样
                // A copy that failed may leave no file; it has no hash, so the check fails.
                string destSDFileMD5 = File.Exists(destSDFilePath) ? GetMD5String(destSDFilePath, 1024 * 1024) : null;

                // Write check: the card copy must hash the same as the source. A missing card copy
                // gives null, which never equals the source hash.
                if (sourceMD5 != destSDFileMD5)
                    IsCardWriteValidityCheckOK = false;
                else
                    IsCardWriteValidityCheckOK = true;

                #endregion
                //复制文件完了


                #region 读取检验

                //检查并复制刚才复制的文件，将它拷贝到Temp目录过去，然后读取这个文件
                if (File.Exists(checkPath))
                    File.Delete(checkPath);

                // Deleting the local file first means the copy back can only come from the card,
                // so this step shows the card can be read.
                try
                {
                    FileCopy(destSDFilePath, checkPath, 1024 * 1024);
                }
                catch
                {
                    IsCardReadValidityCheckOK = false;
                }

                //读完过后，数据是否一致。同样用MD5来校验
                string retSourceMD5 = File.Exists(checkPath) ? GetMD5String(checkPath, 1024 * 1024) : null;

                // The read check compares the copy back against the card copy's hash. If both
                // files are missing, both hashes are null and this passes, but the write check has
                // already failed, so the overall result stays false.
                if (retSourceMD5 != destSDFileMD5)
                    IsCardReadValidityCheckOK = false;
                else
                    IsCardReadValidityCheckOK = true;

                #endregion


                //检查完毕，将原来的文件删除
                if (File.Exists(checkPath))
                    File.Delete(checkPath);

                // Both test files are removed whether or not the checks passed.
                if (File.Exists(destSDFilePath))
                    File.Delete(destSDFilePath);

                // The card counts as healthy only if both the write and the read round trips
                // match.
                result = IsCardWriteValidityCheckOK && IsCardReadValidityCheckOK;
            }

            return result;
        } 
        #endregion

        #endregion

        #region 各个诊断项目的回调方法
        /// <summary>
        /// Wifi的诊断方法
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static bool Wifi_ItemCallback(DiagnosisItem item)
        {
            // An empty or null framework version from the WLAN entity counts as a Wi-Fi fault.
            bool isError = !IsWifiNormal(WLAN.Entity.GetFrameworkVersion());
            ushort err_code = 106;

            // In virtual mode the real probe is discarded and the stored flag for code 106
            // decides. A code never set reports healthy.
            if (VirtualDiagnosisManager.IsVirtualStateOn)
                isError = VirtualDiagnosisManager.IsVirtualError(err_code);

            if (isError)
            {
                var option = SelfTestManager.LogOption;
                //发生了异常，查询异常表，获取异常原因和异常处理方案
                var errorMsg = string.Format(StringsManager.GetString("Diagnosis_106"));
                // The failure result carries the current log option, the localized message and two
                // empty strings. The false return is not read by Execute.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code, option, true, errorMsg, string.Empty, string.Empty));
                return false;
            }
            else
            {
                //没有发生异常
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code));
                // Healthy case: a code-only TException goes through the same Active check in the
                // runner.
                return true;
            }
        }

        /// <summary>
        /// 蓝牙诊断方法回调
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static bool Ble_ItemCallback(DiagnosisItem item)
        {
            //检查蓝牙功能是否正常
            string stackVersion = string.Empty;
            string sdkVersion = string.Empty;
            // Only the SDK version decides health. The stack version is fetched alongside it but
            // not checked.
            BT.Entity.GetStackVersions(ref stackVersion, ref sdkVersion);
            bool isError = !IsBluetoothNormal(sdkVersion);
            ushort err_code = 107;

            // Applies the same virtual override as Wi-Fi, keyed by code 107.
            if (VirtualDiagnosisManager.IsVirtualStateOn)
                isError = VirtualDiagnosisManager.IsVirtualError(err_code);

            if (isError)
            {
                var option = SelfTestManager.LogOption;
                //发生了异常，查询异常表，获取异常原因和异常处理方案
                var errorMsg = string.Format(StringsManager.GetString("Diagnosis_107"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code, option, true, errorMsg, string.Empty, string.Empty));
                return false;
            }
            else
            {
                //没有发生异常
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code));
                return true;
            }
        }

        private static bool SD_CheckItemCallback(DiagnosisItem item)
        {
            //检查SD卡挂载及读写是否正常
            // A check that throws part-way (e.g. no Temp folder) counts as a failed check.
            bool isError = true;
            try { isError = !IsSDCardNormal(); } catch { }
            ushort err_code = 108;

            if (VirtualDiagnosisManager.IsVirtualStateOn)
                isError = VirtualDiagnosisManager.IsVirtualError(err_code);

            if (isError)
            {
                var option = SelfTestManager.LogOption;
                //发生了异常，查询异常表，获取异常原因和异常处理方案
                var errorMsg = string.Format(StringsManager.GetString("Diagnosis_108"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code, option, true, errorMsg, string.Empty, string.Empty));
                return false;
            }
            else
            {
                //没有发生异常
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code));
                return true;
            }
        }

        /// <summary>
        /// Mount check only: the relative Storage_Card folder must exist, and no read or write is
        /// tried.
        /// </summary>
        private static bool SD_NormalItemCallback(DiagnosisItem item)
        {
            //检查SD卡是否挂载
            bool isError = !Directory.Exists("Storage_Card");
            ushort err_code = 109;

            if (VirtualDiagnosisManager.IsVirtualStateOn)
                isError = VirtualDiagnosisManager.IsVirtualError(err_code);

            if (isError)
            {
                var option = SelfTestManager.LogOption;
                //发生了异常，查询异常表，获取异常原因和异常处理方案
                var errorMsg = string.Format(StringsManager.GetString("Diagnosis_109"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code, option, true, errorMsg, string.Empty, string.Empty));
                return false;
            }
            else
            {
                //没有发生异常
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(err_code));
                return true;
            }
        }
        #endregion
    }
}
