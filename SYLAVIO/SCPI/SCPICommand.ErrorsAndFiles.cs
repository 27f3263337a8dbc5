/*
 * Serves the SCPI requests that touch files, directories, memory, USB volumes, application data
 * and INI-style config files, and formats SCPI error queue entries. Each handler reads the
 * positional ParamInfo values of a parsed CommandInfo. On success it writes a text reply into
 * ScpiListener.Entity's shared output buffer and returns true. On failure it queues a formatted
 * error through an AddMessageToErrorQueue overload, which also logs and beeps, and returns false.
 * Path parameters arrive quoted and are unwrapped by dropping their first and last character,
 * while binary content travels as Base64 checked by a CRCEntity sum in both directions.
 */
using System;
using System.Text;

using SelreFen.Protocols;
using SelreFen.Protocols.SCPI;
using SelreFen.OS;

using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using SelreFen.IO;
using SelreFen.CRC;
using System.Security.Cryptography;
using System.IO;

using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.ReportSystem;
using SelreFen.Application.ExceptionV2;
using SelreFen.Application.Exceptions;
using SelreFen.Communication.TcpIp;
using SelreFen.Comm.Core;
using SelreFen.Converter;
using SelreFen.Database;
using SYLAVIO.Core;
using SelreFen.Temperature;
using SYLAVIO.ExceptionXml;

using SYLAVIO.Device.TemperatureModule;
using SYLAVIO.Resources;
using SYLAVIO.Storage;
using SYLAVIO.Comm;
using SYLAVIO.Base.Data;
using SYLAVIO.Core.Helper;
using SelreFen.IO.Zip;
using SYLAVIO.Wlan.Constants;
using SYLAVIO.Apps.AppBase;

using SYLAVIO.Apps;
using SYLAVIO.Apps.Switch;
using SYLAVIO.UI.Apps.STEPTest;
using SYLAVIO.Wlan.Helper;
using SYLAVIO.Core.DataType;
using SYLAVIO.Devices.TemperatureMeter;
using SYLAVIO.Configuring;

namespace SYLAVIO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// Returns false for any text that is not "&lt;channel&gt;:&lt;R|W&gt;:&lt;payload&gt;", so
        /// the caller can try other handling. For "12:R:TEMP?" the split at the first colon gives
        /// channel 12 and command "R:TEMP?", which go to FwTemperatureModuleCommand.
        /// </summary>
        private static bool ProcessForwardTemperatureModuleCommand(string fullCommandText, IClient client)
        {
            Regex r = new Regex(@"^\d{1,3}:[RW]:.+$", RegexOptions.Compiled);
            if (r.IsMatch(fullCommandText) == true)
            {
                int index = fullCommandText.IndexOf(':');
                byte channel = byte.Parse(fullCommandText.Substring(0, index));
                string command = fullCommandText.Substring(index + 1);
                FwTemperatureModuleCommand(channel, command);
                // The forwarded command's reply is taken from the shared output buffer and sent
                // straight to this client, so the buffer must hold that reply at this point.
                client.Send(ScpiListener.Entity.ReadStringFromOutBuffer());
                return true;
            }

            return false;
        }
        /// <summary>
        /// Entries have the form code,"Enum name with spaces;header params". For example,
        /// Parameter_error on header "MMEM:DATA" with params "a,b" gives &lt;code&gt;,"Parameter
        /// error;MMEM:DATA a,b". This overload picks the queue from the code: an absolute value of
        /// 200–299 goes to ExecutionError and 300–399 to DeviceOperationError. Any other code is
        /// logged and beeped but not queued.
        /// </summary>
        private static void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo)
        {
            BeepError();

            // Header and parameters are joined with a space. The Trim below removes the trailing
            // space left when ParamPart is empty.
            string command = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorMessage = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), command.Trim());

            LogHelper.WriteError(typeof(SCPICommand), errorMessage);

            // Math.Abs lets negative and positive codes of the same magnitude fall in the same
            // range.
            if (Math.Abs((int)error) >= 200 && Math.Abs((int)error) <= 299)
            {
                ScpiListener.Entity.AddItemToErrorQueue(errorMessage, ErrorType.ExecutionError);
            }
            else if (Math.Abs((int)error) >= 300 && Math.Abs((int)error) <= 399)
            {
                ScpiListener.Entity.AddItemToErrorQueue(errorMessage, ErrorType.DeviceOperationError);
            }
        }
        /// <summary>
        /// Unlike the CustomError overload, this one always queues as ExecutionError, whatever the
        /// code value.
        /// </summary>
        private static void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            BeepError();

            string command = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorMessage = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), command.Trim());

            LogHelper.WriteError(typeof(SCPICommand), errorMessage);
            ScpiListener.Entity.AddItemToErrorQueue(errorMessage, ErrorType.ExecutionError);
        }
        /// <summary>
        /// Always queues as DeviceOperationError. The text format is the same as in the other
        /// overloads.
        /// </summary>
        private static void AddMessageToErrorQueue(DeviceSpecificError error, CommandInfo commandInfo)
        {
            BeepError();

            string command = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorMessage = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), command.Trim());

            LogHelper.WriteError(typeof(SCPICommand), errorMessage);
            ScpiListener.Entity.AddItemToErrorQueue(errorMessage, ErrorType.DeviceOperationError);
        }
        /// <summary>
        /// Always queues as CommandError. The text format is the same as in the other overloads.
        /// </summary>
        private static void AddMessageToErrorQueue(CommandError error, CommandInfo commandInfo)
        {
            BeepError();

            string command = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorMessage = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), command.Trim());

            LogHelper.WriteError(typeof(SCPICommand), errorMessage);
            ScpiListener.Entity.AddItemToErrorQueue(errorMessage, ErrorType.CommandError);
        }
        /// <summary>
        /// The closing quote is left off at first so that the detail lands inside the quoted text
        /// after a ';'. A null detail gives the same text as the two-argument form. This overload
        /// always queues as ExecutionError and does not check the code range the way the
        /// two-argument CustomError overload does.
        /// </summary>
        private static void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo, string detailMessage)
        {
            BeepError();

            string command = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorMessage = string.Format("{0},\"{1};{2}", (int)error, error.ToString().Replace("_", " "), command.Trim());

            if (detailMessage != null)
            {
                errorMessage = errorMessage + ";" + detailMessage.Trim();
            }
            errorMessage += "\"";

            LogHelper.WriteError(typeof(SCPICommand), errorMessage);

            ScpiListener.Entity.AddItemToErrorQueue(errorMessage, ErrorType.ExecutionError);
        }
        private static void BeepError()
        {
            Sound.Error();
        }

        /// <summary>
        /// Maps a mnemonic in short or long form ("POW" or "POWer") to a localized application
        /// name, then returns the first entry in Applications.Apps whose AppName equals that text.
        /// The switch is exact and case-sensitive, so "power" or "Pow" returns null. Null is also
        /// returned when no loaded application carries that name.
        /// </summary>
        private static IApplication GetApp(string appType)
        {
            string appName = string.Empty;
            switch (appType)
            {
                case "POWer":
                case "POW":
                    appName = StringsManager.GetString("DRADETO_Applications_PowerQuality");
                    break;
                case "STEP":
                    appName = StringsManager.GetString("DRADETO_Apps_StepTest");
                    break;
                case "CONTrolcurve":
                case "CONT":
                    appName = StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging");
                    break;
                case "SWITch":
                case "SWIT":
                    appName = StringsManager.GetString("DRADETO_Applications_SwitchTest");
                    break;
                case "SNAPshot":
                case "SNAP":
                    appName = StringsManager.GetString("DRADETO_Apps_Snapshot");
                    break;
                default:
                    return null;               
            }

            foreach (IApplication app in Applications.Apps)
            {                
                if (app.AppName == appName)
                    return app;
            }

            return null;
        }

        /// <summary>
        /// The reply is the application's data count as decimal text. An unknown application name
        /// queues Parameter_error and writes nothing.
        /// </summary>
        private static bool GetApplicationDataCount(CommandInfo commandInfo)
        {
            IApplication app = GetApp(commandInfo.ParamInfo[0].Value);
            if (app != null)
            {
                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", app.GetDatasCount()));

                return true;
            }
            else
            { 
                //Log Error Message
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }
        }
        /// <summary>
        /// The second parameter is the data index. A parse failure, a missing parameter or any
        /// exception thrown by GetDataConfigInfo is caught and reported as Parameter_error.
        /// </summary>
        private static bool GetApplicationData(CommandInfo commandInfo)
        {
            IApplication app = GetApp(commandInfo.ParamInfo[0].Value);
            int index;
            if (app != null)
            {
                try
                {
                    index = int.Parse(commandInfo.ParamInfo[1].Value);
                    ScpiListener.Entity.WriteToOutBuffer(app.GetDataConfigInfo(index));
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                    return false;
                }
            }
            else
            {
                //Log Error Message
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// At least two parameters are required. The second is passed to DeleteData exactly as
        /// received, without quote stripping, and any exception it throws becomes Parameter_error.
        /// </summary>
        private static bool DeleteApplicationData(CommandInfo commandInfo)
        {
            IApplication app = GetApp(commandInfo.ParamInfo[0].Value);
            if (app != null && commandInfo.ParamInfo.Length >= 2)
            {
                try
                {
                    app.DeleteData(commandInfo.ParamInfo[1].Value);
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                    return false;
                }
            }
            else
            { 
                //Log Error Message
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replies with the file length in bytes. An empty path, a missing file and an exception
        /// from FileInfo all end in the same Parameter_error.
        /// </summary>
        private static bool GetDiagnosisDataResultsLength(CommandInfo commandInfo)
        {
            string path = TrimQuoteStr(commandInfo.ParamInfo[0].Value);

            if (!string.IsNullOrEmpty(path))
            {
                if (File.Exists(path))
                {
                    try
                    {
                        FileInfo fInfo = new FileInfo(path);
                        ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", fInfo.Length));
                        return true;
                    }
                    catch { }
                }
            }

            AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
            return false;
        }

        /// <summary>
        /// Lets a client pull a file in chunks with the parameters path, byte offset and byte
        /// count, and replies "base64,crc". On a 1300-byte file, offset 1024 with count 512 returns
        /// only the last 276 bytes. An offset at or past the end yields an empty Base64 string and
        /// the CRC of an empty array. A bad number gives Parameter_error, an I/O failure gives
        /// Execution_Error, and a missing file gives Parameter_error.
        /// </summary>
        private static bool GetDiagnosisDataResult(CommandInfo commandInfo)
        {
            string path = TrimQuoteStr(commandInfo.ParamInfo[0].Value);

            int pos = 0;
            int length = 0;

            try
            {
                pos = int.Parse(commandInfo.ParamInfo[1].Value);
                length = int.Parse(commandInfo.ParamInfo[2].Value);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }

            if (!string.IsNullOrEmpty(path))
            {
                if (File.Exists(path))
                {
                    try
                    {
                        using (FileStream fs = new FileStream(path, FileMode.Open))
                        {
                            fs.Seek(pos, SeekOrigin.Begin);

                            BinaryReader br = new BinaryReader(fs);
                            byte[] data = new byte[length];
                            // Read can return fewer bytes than requested near the end of the file.
                            // Shrinking the array keeps the Base64 text and the CRC limited to the
                            // bytes actually read.
                            Array.Resize(ref data, br.Read(data, 0, length));//把整理数据读取出来

                            string resultBase64String = Convert.ToBase64String(data);
                            CRCEntity entity = new CRCEntity(CRCCoding.CRC232);
                            // The sum is cut to 16 bits. WriteFileWithCheck and QueryFileMD5 use
                            // the same coding and cast, so CRC values agree across reads, writes
                            // and queries.
                            ushort crcValue = (ushort)entity.Sum(data);

                            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", resultBase64String, crcValue));

                            br.Close();
                            fs.Close();
                            fs.Dispose();

                            return true;
                        }
                    }
                    catch
                    {
                        AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                        return false;
                    }
                }
            }

            AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
            return false;
        }

        /// <summary>
        /// Drops the first and last character without checking that they are quotes, so "\"a.txt\""
        /// becomes "a.txt". A value of two characters or fewer, such as "\"\"", yields an empty
        /// string.
        /// </summary>
        private static string TrimQuoteStr(string value)
        {
            string resultValue = string.Empty;
            if (value.Length > 2)
            {
                resultValue = value.Substring(1, value.Length - 2);
            }
            return resultValue;
        }

        /// <summary>
        /// dwLength must hold the structure size before the native call fills the structure. The
        /// reply is "available,used", where used is total minus available. For a total of 64000000
        /// with 20000000 available, the reply is "20000000,44000000".
        /// </summary>
        private static bool QueryMMemoryFreeSize(CommandInfo commandInfo)
        {
            OSMemoryStatus ms;
            ms = new OSMemoryStatus();
            ms.dwLength = Marshal.SizeOf(ms);
            Native.GlobalMemoryStatusCE(out ms);
            string resultValue = string.Format("{0},{1}", ms.dwAvailPhys, ms.dwTotalPhys - ms.dwAvailPhys);
            ScpiListener.Entity.WriteToOutBuffer(resultValue);
            return true;
        }

        private static bool QueryDiskFreeSize(CommandInfo commandInfo)
        {
            // The drive parameter is unwrapped by dropping its first and last character, without
            // the length check used elsewhere.
            string drive = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);

            ulong freebyte, totalbyte, totalfreebyte;
            freebyte = 0; totalbyte = 0; totalfreebyte = 0;
            // The reply carries the third and second values from the call, total free and total,
            // separated by a comma. The first value is not returned.
            if (!Native.GetDiskFreeSpaceEx(drive, ref freebyte, ref totalbyte, ref totalfreebyte))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", totalfreebyte, totalbyte));
                return true;
            }
        }

        /// <summary>
        /// With an empty parameter, the relative "FlashDisk" directory is listed. The reply starts
        /// with the total size, followed by one "name","FILE"|"DIRECTORY",size triple per direct
        /// child. A folder holding a.txt (10 bytes) and logs (30 bytes in total) gives
        /// 40,"a.txt","FILE",10,"logs","DIRECTORY",30. An empty folder gives "0".
        /// </summary>
        private static bool QueryMMemoryCatalog(CommandInfo commandInfo)
        {
            string dirPath = "FlashDisk";
            if (commandInfo.ParamInfo[0].Value != string.Empty)
            {
                if (commandInfo.ParamInfo[0].Value.Length > 2)
                {
                    dirPath = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                    return false;
                }
            }
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            if (!dirInfo.Exists)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            FileSystemInfo[] fsInfos = dirInfo.GetFileSystemInfos();
            string resultValue = string.Empty;
            long size = 0;
            foreach (FileSystemInfo fsInfo in fsInfos)
            {
                if (fsInfo is DirectoryInfo)
                {
                    long dirSize = DirSize((DirectoryInfo)fsInfo);
                    resultValue += string.Format(",\"{0}\",\"DIRECTORY\",{1}", fsInfo.Name, dirSize);
                    size += dirSize;
                }
                else
                {
                    resultValue += string.Format(",\"{0}\",\"FILE\",{1}", fsInfo.Name, ((FileInfo)fsInfo).Length);
                    size += ((FileInfo)fsInfo).Length;
                }
            }
            // The total is known only after the loop, so it is prepended and the entries keep
            // their leading commas.
            resultValue = size.ToString() + resultValue;
            ScpiListener.Entity.WriteToOutBuffer(resultValue);
            return true;
        }

        /// <summary>
        /// The reply is "count:volumes", with the volume strings joined without any separator, so
        /// any separation must come from the strings themselves.
        /// </summary>
        private static bool QueryUsbDirectory(CommandInfo commandInfo)
        {
            int count = Native.GetUsbDiskCount();
            string[] volumes = Native.GetUsbDiskVolumes();
            string result = string.Empty;

            foreach (string s in volumes)
                result += s;

            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}:{1}", count.ToString(), result));
            return true;
        }

        private static bool QueryFileIsExist(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            // bool.ToString upper-cased gives the SCPI-style reply "TRUE" or "FALSE".
            ScpiListener.Entity.WriteToOutBuffer(File.Exists(fileFullName).ToString().ToUpper());
            return true;
        }

        private static bool QueryDirectoryIsExist(CommandInfo commandInfo)
        {
            string dir = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                dir = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            // DirectoryInfo.Exists is false for a path that names a file, so only directories
            // report TRUE.
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            ScpiListener.Entity.WriteToOutBuffer(dirInfo.Exists.ToString().ToUpper());
            return true;
        }

        /// <summary>
        /// Takes the parameters quoted path, Base64 content and a FileMode name parsed
        /// case-insensitively, such as "append". An existing file opens with that mode, so Append
        /// adds to the end, Truncate empties it first, and Open overwrites from offset 0 without
        /// shortening the file. Only decoding and writing sit inside the try. Exceptions from
        /// Enum.Parse or from opening the stream leave the method.
        /// </summary>
        private static bool WriteFile(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            FileStream fs;
            FileMode md = (FileMode)Enum.Parse(typeof(FileMode), commandInfo.ParamInfo[2].Value, true);
            // A file that does not exist is always created with FileMode.Create, ignoring the
            // requested mode. Missing parent directories are created first.
            if (!File.Exists(fileFullName))
            {
                string dirName = Path.GetDirectoryName(fileFullName);
                // GetDirectoryName returns an empty string for a bare file name, so no directory
                // is created in that case.
                if (dirName.Length > 0) Directory.CreateDirectory(dirName);
                fs = new FileStream(fileFullName, FileMode.Create);
            }
            else
            {
                fs = new FileStream(fileFullName, md);
            }
            try
            {
                byte[] content = Convert.FromBase64String(commandInfo.ParamInfo[1].Value);
                fs.Write(content, 0, content.Length);
            }
            catch
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Checks the client's CRC against the decoded content before the disk is touched. A
        /// mismatch queues Data_CRC_Error and writes nothing. Existing files are always appended
        /// to, so chunks must arrive in order, and resending an accepted chunk duplicates it. Bad
        /// Base64, bad CRC text and I/O failures all become Execution_Error.
        /// </summary>
        private static bool WriteFileWithCheck(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            FileStream fs = null;
            try
            {
                byte[] content = Convert.FromBase64String(commandInfo.ParamInfo[1].Value);
                // The CRC must be decimal text from 0 to 65535. Anything else throws and is
                // reported through the catch below.
                ushort crcValue = ushort.Parse(commandInfo.ParamInfo[2].Value);
                CRCEntity entity = new CRCEntity(CRCCoding.CRC232);
                ushort contentCrc = (ushort)entity.Sum(content);

                if (crcValue != contentCrc)
                {
                    AddMessageToErrorQueue(CustomError.Data_CRC_Error, commandInfo);
                    return false;
                }

                FileMode md = FileMode.Append;
                if (!File.Exists(fileFullName))
                {
                    string dirName = Path.GetDirectoryName(fileFullName);
                    if (dirName.Length > 0) Directory.CreateDirectory(dirName);
                    fs = new FileStream(fileFullName, FileMode.Create);
                }
                else
                {
                    fs = new FileStream(fileFullName, md);
                }

                fs.Write(content, 0, content.Length);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            finally
            {
                // fs is still null when the failure happens before the stream is opened, for
                // example on a CRC mismatch or bad input.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// A second parameter of "MD5", in any case, returns the MD5 of the whole file as 32
        /// lowercase hex digits. Any other value returns the same 16-bit decimal CRC used by the
        /// chunk transfers. The whole file is loaded into memory first.
        /// </summary>
        private static bool QueryFileMD5(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            if (!File.Exists(fileFullName))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            FileStream fs = new FileStream(fileFullName, FileMode.Open);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
            fs.Close();
            fs.Dispose();

            if (commandInfo.ParamInfo[1].Value.ToUpper() == "MD5")
            {
                MD5 md5 = MD5.Create();
                byte[] result = md5.ComputeHash(data);
                StringBuilder sBuilder = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                {
                    // The "x2" format gives two lowercase hex digits per byte and keeps leading
                    // zeros, so byte 0x0A becomes "0a".
                    sBuilder.Append(result[i].ToString("x2"));
                }
                ScpiListener.Entity.WriteToOutBuffer(sBuilder.ToString());
            }
            else
            {
                CRCEntity entity = new CRCEntity(CRCCoding.CRC232);
                ushort crcValue = (ushort)entity.Sum(data);
                ScpiListener.Entity.WriteToOutBuffer(crcValue.ToString());
            }
            return true;
        }

        /// <summary>
        /// Replies with the entire file decoded as UTF-8, without surrounding quotes. A missing
        /// file gives File_name_not_found.
        /// </summary>
        private static bool ReadFile(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            if (!File.Exists(fileFullName))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            FileStream fs = new FileStream(fileFullName, FileMode.Open);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
            fs.Close();
            fs.Dispose();

            string result = Encoding.UTF8.GetString(data, 0, data.Length);
            ScpiListener.Entity.WriteToOutBuffer(result);
            return true;
        }

        /// <summary>
        /// Takes the parameters archive path, target directory and an optional quoted password. A
        /// password parameter that is empty or two characters or fewer means an empty password.
        /// Extract's result is returned as is, and a false result queues no error here.
        /// </summary>
        private static bool UnpackFile(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            if (!File.Exists(fileFullName))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            string dir = string.Empty;
            if (commandInfo.ParamInfo[1].Value.Length > 2)
            {
                dir = commandInfo.ParamInfo[1].Value.Substring(1, commandInfo.ParamInfo[1].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            string password = string.Empty;
            if (commandInfo.ParamInfo[2].Value != string.Empty && commandInfo.ParamInfo[2].Value.Length > 2)
            {
                password = commandInfo.ParamInfo[2].Value.Substring(1, commandInfo.ParamInfo[2].Value.Length - 2);
            }
            ZipHelper zip = new ZipHelper();

            return zip.Extract(fileFullName, password, dir);
        }

        /// <summary>
        /// A missing file gives File_name_not_found. Exceptions thrown by File.Delete are not
        /// caught in this method.
        /// </summary>
        private static bool DeleteFile(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            if (!File.Exists(fileFullName))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            File.Delete(fileFullName);

            return true;
        }

        /// <summary>
        /// A second parameter of exactly "0" deletes only an empty directory, and Directory.Delete
        /// throws IOException if the directory has content. Any other value, such as "1", deletes
        /// recursively. A missing directory gives Execution_Error.
        /// </summary>
        private static bool DeleteDirectory(CommandInfo commandInfo)
        {
            string dir = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                dir = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            if (!Directory.Exists(dir))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            bool isRecursive = commandInfo.ParamInfo[1].Value != "0";
            Directory.Delete(dir, isRecursive);

            return true;
        }

        /// <summary>
        /// The second parameter is a quoted string from which iProfile.GetValueFrom reads the
        /// Section, Key and Value fields. CheckSectionKey runs first, so only keys already present
        /// in the file are updated and none are added. Result 1 maps to Setion_name_not_found and 2
        /// to Key_name_not_found, and a false result from SetValue gives Execution_Error.
        /// </summary>
        private static bool WriteToConfigFile(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            if (!File.Exists(fileFullName))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            string param = string.Empty;
            if (commandInfo.ParamInfo[1].Value.Length > 2)
            {
                param = commandInfo.ParamInfo[1].Value.Substring(1, commandInfo.ParamInfo[1].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            string section = iProfile.GetValueFrom(param, "Section");
            string key = iProfile.GetValueFrom(param, "Key");
            string value = iProfile.GetValueFrom(param, "Value");

            int err = CheckSectionKey(fileFullName, section, key);
            if (err == 1)
            {
                AddMessageToErrorQueue(CustomError.Setion_name_not_found, commandInfo);
                return false;
            }
            else if (err == 2)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }

            iProfile progFile = new iProfile(fileFullName);
            if (!progFile.SetValue(section, key, value))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same file, section and key checks as the write path. The value found is
        /// returned wrapped in double quotes, so an empty value replies "".
        /// </summary>
        private static bool ReadFromConfigFile(CommandInfo commandInfo)
        {
            string fileFullName = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                fileFullName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            if (!File.Exists(fileFullName))
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }

            string param = string.Empty;
            if (commandInfo.ParamInfo[1].Value.Length > 2)
            {
                param = commandInfo.ParamInfo[1].Value.Substring(1, commandInfo.ParamInfo[1].Value.Length - 2);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }

            string section = iProfile.GetValueFrom(param, "Section");
            string key = iProfile.GetValueFrom(param, "Key");

            int err = CheckSectionKey(fileFullName, section, key);
            if (err == 1)
            {
                AddMessageToErrorQueue(CustomError.Setion_name_not_found, commandInfo);
                return false;
            }
            else if (err == 2)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }

            iProfile progFile = new iProfile(fileFullName);
            string value = progFile.GetValue(section, key);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", value));
            return true;
        }

        /// <summary>
        /// Returns 0 when the key exists in the section, 1 when no "[section]" line exists, and 2
        /// when the section exists but the key does not appear before the next header or the end of
        /// the file. For "[Net]\nIP=1\n[Log]", section "net" with key "ip" gives 0, key "Mask"
        /// stops at "[Log]" and gives 2, and section "Wlan" gives 1. Only the first matching
        /// section is examined.
        /// </summary>
        private static int CheckSectionKey(string file, string section, string key)
        {
            StreamReader reader = File.OpenText(file);
            string fileContent = reader.ReadToEnd();
            reader.Close();
            // CRLF is turned into LF first so that splitting on both characters does not add an
            // empty entry between each \r and \n. A lone \r still splits a line.
            string replacedContent = fileContent.Replace("\r\n", "\n");
            string[] splitLine;
            splitLine = replacedContent.Split(new char[] { '\r', '\n' });
            if (splitLine != null && splitLine.Length > 0)
            {
                for (int i = 0; i < splitLine.Length; i++)
                {
                    // Tabs are removed but spaces are not, so a header written as " [Net]" does
                    // not match the section.
                    string line = splitLine[i].Replace("\t", string.Empty);
                    if (line.Equals(string.Format("[{0}]", section), StringComparison.InvariantCultureIgnoreCase))
                    {
                        for (int j = i + 1; j < splitLine.Length; j++)
                        {
                            line = splitLine[j].Replace("\t", string.Empty);
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                return 2;
                            }
                            // A line with no '=' yields one part holding the whole line, so a bare
                            // "IP" line also counts as the key being present. Text before the
                            // first '=' is trimmed and compared ignoring case.
                            string[] parts = line.Split(new char[] { '=' });

                            if (parts != null)
                            {
                                parts[0] = parts[0].Trim();
                                if (parts[0].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return 0;
                                }
                            }
                        }
                        return 2;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Adds up the lengths of all files under the directory, recursing through every
        /// subdirectory. An empty tree gives 0, and the recursion depth equals the nesting depth.
        /// </summary>
        private static long DirSize(DirectoryInfo d)
        {
            long size = 0;
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                size += fi.Length;
            }
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                size += DirSize(di);
            }
            return size;
        }
    }
}
