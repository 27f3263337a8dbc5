/*
 * Answers and stores the instrument's diagnostic and identity settings for the remote command
 * interface. Each handler reads its arguments from commandInfo.ParamInfo and writes any reply to
 * ScpiListener.Entity's output buffer. On a bad argument it queues an error through
 * AddMessageToErrorQueue and returns false; otherwise it returns true. Most values are kept in the
 * DRADETOHost profile, either by key through Get/Set or by property through reflection. The other
 * handlers work on INI files through iProfile, on the logo folder under FilePath.Profiles, or on
 * live machine figures from SelfTestManager, the screen and a shared CPU counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelreFen.IO.Profile;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Core;
using SYLAVIO.Core.Settings;
using SYLAVIO.Diagnosis;
using SYLAVIO.LiveDataLog;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The instrument's identity and host profile, its versions, the machine's figures, the calibration-due
    /// date, the authorization records, the logos and the live-data log.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        /// <summary>
        /// Set once when the class's static fields are initialized, so GetStatisticsTime counts
        /// from then and not from the first query.
        /// </summary>
        private static readonly DateTime startTime = DateTime.Now;
        /// <summary>
        /// Created on the first CPU query and reused afterwards, so later queries measure the time
        /// since the previous sample and need no wait.
        /// </summary>
        private static PerformanceCounter cpuCounter;

        #region 诊断相关
        private static bool GetSerialNumber(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(DRADETOHost.SerialNumber);
            return true;
        }

        private static bool SetSerialNumber(CommandInfo commandInfo)
        {
            DRADETOHost.SerialNumber = commandInfo.ParamInfo[0].Value;
            return true;
        }

        private static bool GetModel(CommandInfo commandInfo)
        {
            return QueryHostValue("Model");
        }

        private static bool SetModel(CommandInfo commandInfo)
        {
            return SetHostValue("Model", commandInfo.ParamInfo[0].Value);
        }

        private static bool GetTag(CommandInfo commandInfo)
        {
            return QueryHostValue("Tag");
        }

        private static bool SetTag(CommandInfo commandInfo)
        {
            return SetHostValue("Tag", commandInfo.ParamInfo[0].Value);
        }

        private static bool GetName(CommandInfo commandInfo)
        {
            return QueryHostValue("Name");
        }

        private static bool SetName(CommandInfo commandInfo)
        {
            return SetHostValue("Name", commandInfo.ParamInfo[0].Value);
        }

        private static bool GetGuid(CommandInfo commandInfo)
        {
            return QueryHostValue("Guid");
        }

        private static bool SetGuid(CommandInfo commandInfo)
        {
            Guid guid;
            // A value that is not a GUID is rejected before anything is stored. An accepted one is
            // stored in the Guid.ToString form (lower case, hyphenated), not as the text that was
            // sent.
            if (!Guid.TryParse(commandInfo.ParamInfo[0].Value, out guid))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return SetHostValue("Guid", guid.ToString());
        }

        private static bool QueryHostValue(string name)
        {
            // An unset key is answered with an empty string, so the reply is never null.
            ScpiListener.Entity.WriteToOutBuffer(DRADETOHost.Get(name) ?? string.Empty);
            return true;
        }

        private static bool SetHostValue(string name, string value)
        {
            DRADETOHost.Set(name, value);
            return true;
        }

        /// <summary>
        /// A property of the host profile by its name.
        /// </summary>
        private static bool QueryHostFieldValue(CommandInfo commandInfo)
        {
            // The lookup ignores case and only sees public static properties, so "serialnumber"
            // finds SerialNumber. The value is formatted with the invariant culture, so a number
            // always uses '.' as its decimal point.
            PropertyInfo field = typeof(DRADETOHost).GetProperty(commandInfo.ParamInfo[0].Value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (field == null)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(Convert.ToString(field.GetValue(null), CultureInfo.InvariantCulture));
            return true;
        }

        private static bool SetHostFieldValue(CommandInfo commandInfo)
        {
            PropertyInfo field = typeof(DRADETOHost).GetProperty(commandInfo.ParamInfo[0].Value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            // Read-only properties are reported as not found rather than as failing to set.
            if (field == null || !field.CanWrite)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }
            string value = commandInfo.ParamInfo[1].Value;
            try
            {
                // For a bool, "1" and "0" are taken directly and any other text goes to
                // bool.Parse, so "true" or "False" also work. Text such as "yes" throws
                // FormatException, which is caught below. Other types are converted with the
                // invariant culture.
                field.SetValue(null, field.PropertyType == typeof(bool) ? (object)(value == "1" || (value != "0" && bool.Parse(value))) : Convert.ChangeType(value, field.PropertyType, CultureInfo.InvariantCulture));
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The controller's range: low,high,unit id.
        /// </summary>
        private static bool GetRange(CommandInfo commandInfo)
        {
            Controller controller = Controller.Entity;
            // The range is read from the controller, not from the RangeLRV/RangeURV keys that
            // SetRange writes.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", controller.LRV, controller.URV, controller.TemperatureUnit.Id));
            return true;
        }

        /// <summary>
        /// Keeps the controller's range (in the unit given by its id or name) in the host profile.
        /// </summary>
        private static bool SetRange(CommandInfo commandInfo)
        {
            double low, high;
            // Both bounds must parse with the invariant culture and low must be strictly below
            // high, so "0,0" is rejected. Every such failure is queued under the same range error.
            if (!double.TryParse(commandInfo.ParamInfo[0].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out low)
                || !double.TryParse(commandInfo.ParamInfo[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out high) || low >= high)
            {
                AddMessageToErrorQueue(CustomError.Count_of_ranges_out_of_range, commandInfo);
                return false;
            }
            // Quotes are stripped and the text is upper-cased, so "°c", "C" and 1 all select
            // Celsius.
            string unit = commandInfo.ParamInfo[2].Value.Trim('"').ToUpperInvariant();
            Func<double, double> toCelsius;
            if (unit == "1" || unit == "C" || unit == "°C")
                toCelsius = t => t;
            else if (unit == "2" || unit == "F" || unit == "°F")
                toCelsius = t => (t - 32) / 1.8;
            else if (unit == "3" || unit == "K")
                toCelsius = t => t - 273.15;
            else
            {
                AddMessageToErrorQueue(CustomError.Is_not_qualified_temperature_unit, commandInfo);
                return false;
            }
            // Both bounds are stored in Celsius whatever unit was sent: 212 F becomes (212 - 32) /
            // 1.8 = 100, and 373.15 K becomes 100. The "R" format keeps the double exact when it
            // is read back.
            DRADETOHost.Set("RangeLRV", toCelsius(low).ToString("R", CultureInfo.InvariantCulture));
            DRADETOHost.Set("RangeURV", toCelsius(high).ToString("R", CultureInfo.InvariantCulture));
            return true;
        }

        private static bool QueryProfileFieldValue(CommandInfo commandInfo)
        {
            // Parameter 0 is the INI file path, 1 the section and 2 the key. The file, the section
            // and the key must all exist before the value is read.
            string file = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            if (!CheckProfileSectionKey(file, commandInfo))
                return false;
            iProfile profile = new iProfile(file);
            // The value is wrapped in double quotes so that text with commas comes back as one
            // string.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", profile.GetValue(commandInfo.ParamInfo[1].Value, commandInfo.ParamInfo[2].Value)));
            return true;
        }

        private static bool SetProfileFieldValue(CommandInfo commandInfo)
        {
            string file = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            if (!CheckProfileSectionKey(file, commandInfo))
                return false;
            iProfile profile = new iProfile(file);
            // Parameter 3 is the new value; its surrounding quotes are stripped before it is
            // written.
            if (!profile.SetValue(commandInfo.ParamInfo[1].Value, commandInfo.ParamInfo[2].Value, commandInfo.ParamInfo[3].Value.Trim('"')))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        private static bool CheckProfileSectionKey(string file, CommandInfo commandInfo)
        {
            // CheckSectionKey returns 0 when the section and key both exist, 1 for a missing
            // section and 2 for a missing key. Any other non-zero code queues no error but still
            // fails the check.
            int err = CheckSectionKey(file, commandInfo.ParamInfo[1].Value, commandInfo.ParamInfo[2].Value);
            if (err == 1)
                AddMessageToErrorQueue(CustomError.Setion_name_not_found, commandInfo);
            else if (err == 2)
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
            return err == 0;
        }

        /// <summary>
        /// name,version;... of the program's assemblies, or the version of the one named.
        /// </summary>
        private static bool QueryAppVersion(CommandInfo commandInfo)
        {
            string name = commandInfo.ParamInfo[0].Value.Trim('"');
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Every .exe and .dll in the program folder is read for its assembly name. Files that
            // are not .NET assemblies throw BadImageFormatException and are dropped.
            List<AssemblyName> assemblies = Directory.GetFiles(baseDirectory, "*.exe").Concat(Directory.GetFiles(baseDirectory, "*.dll"))
                .Select(f => { try { return AssemblyName.GetAssemblyName(f); } catch (BadImageFormatException) { return null; } })
                .Where(a => a != null).ToList();
            // An empty name or "ALL" lists every assembly. Any other name is matched against the
            // assembly name, not the file name, ignoring case.
            if (name != string.Empty && name != "ALL")
            {
                AssemblyName assembly = assemblies.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
                if (assembly == null)
                {
                    AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                    return false;
                }
                ScpiListener.Entity.WriteToOutBuffer(assembly.Version.ToString());
                return true;
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Join(";", assemblies.Select(a => a.Name + "," + a.Version)));
            return true;
        }

        private static bool SetLiveDataLogState(CommandInfo commandInfo)
        {
            // Only "1" starts the log; any other value stops it.
            if (commandInfo.ParamInfo[0].Value == "1")
                LiveDataLogger.Start();
            else
                LiveDataLogger.Stop();
            return true;
        }

        /// <summary>
        /// The seconds the program has been running.
        /// </summary>
        private static bool GetStatisticsTime(CommandInfo commandInfo)
        {
            // Truncated to whole seconds: 90.9 s is reported as 90.
            ScpiListener.Entity.WriteToOutBuffer(((long)(DateTime.Now - startTime).TotalSeconds).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool GetSystemVoltages(CommandInfo commandInfo)
        {
            MainBoardLiveData data = SelfTestManager.MainboardLiveData;
            // With no live mainboard data in SelfTestManager there is nothing to report, so a
            // measurement error is queued instead of writing zeros.
            if (data == null)
            {
                AddMessageToErrorQueue(CustomError.Measure_error, commandInfo);
                return false;
            }
            // Reply order: system voltage, 5 V, 3.3 V, then 12 V rail.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3}", data.SysVoltage, data.Voltage_5V, data.Voltage_3_3V, data.Voltage_12V));
            return true;
        }

        private static bool GetScreenPixels(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height));
            return true;
        }

        /// <summary>
        /// available,used bytes of memory.
        /// </summary>
        private static bool GetSystemMemory(CommandInfo commandInfo)
        {
            return QueryMMemoryFreeSize(commandInfo);
        }

        private static bool QueryCpuPercent(CommandInfo commandInfo)
        {
            if (cpuCounter == null)
            {
                // The first NextValue of a rate counter always reads 0. A first sample is
                // therefore taken and, after a 200 ms pause, the reading below is a real
                // percentage over that interval. The pause is paid only on the first query.
                cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                cpuCounter.NextValue();
                System.Threading.Thread.Sleep(200);
            }
            // Rounded to one decimal and formatted invariantly, for example "12.5".
            ScpiListener.Entity.WriteToOutBuffer(Math.Round(cpuCounter.NextValue(), 1).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Whether the calibration-due date is checked, and the date: 1,y,m,d.
        /// </summary>
        private static bool GetCalDueDate(CommandInfo commandInfo)
        {
            DateTime due;
            // If the stored date is missing or unparsable, due keeps its default value and the
            // reply shows 1,1,1.
            DateTime.TryParse(DRADETOHost.Get("CalDueDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out due);
            // The flag is 1 only when exactly "1" is stored; any other stored text reads as 0.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3}", DRADETOHost.Get("CalDueEnable") == "1" ? 1 : 0, due.Year, due.Month, due.Day));
            return true;
        }

        private static bool SetCalDueDate(CommandInfo commandInfo)
        {
            // Parameters: enable flag, year, month, day. An empty year leaves the stored date
            // alone and only changes the flag.
            if (commandInfo.ParamInfo[1].Value != string.Empty)
            {
                DateTime due;
                try
                {
                    // Each field is parsed as a float and rounded to an integer, so "3.0" is
                    // accepted as 3. An impossible date, such as month 13 or day 31 in a 30-day
                    // month, throws ArgumentOutOfRangeException.
                    due = new DateTime(ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[1].Value)), ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[2].Value)), ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[3].Value)));
                }
                catch (ArgumentOutOfRangeException)
                {
                    AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                    return false;
                }
                // Stored as yyyy-MM-dd with the invariant culture, the form GetCalDueDate parses
                // back.
                DRADETOHost.Set("CalDueDate", due.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
            // The flag is stored as sent, so only "1" is later reported as enabled.
            DRADETOHost.Set("CalDueEnable", commandInfo.ParamInfo[0].Value);
            return true;
        }

        /// <summary>
        /// Switches the diagnosis on (1) or off (0): the running checks of the supply rails.
        /// </summary>
        private static bool DiagnosisEnable(CommandInfo commandInfo)
        {
            // Only "1" starts the running diagnosis; any other value suspends it.
            if (commandInfo.ParamInfo[0].Value == "1")
                SelfTestManager.StartRunningDiagnosis();
            else
                SelfTestManager.SuspendRunningDiagnosis();
            return true;
        }
        #endregion

        #region 诊断认证
        private static string AuthorizationFile
        {
            // The authorization records live in an INI file in the profiles folder; the section
            // and key come from the command.
            get { return Path.Combine(FilePath.Profiles, "Authorization.ini"); }
        }

        private static bool SetDiagnosticAuthorizationEnableState(CommandInfo commandInfo)
        {
            DRADETOHost.Set("AuthorizationEnable", commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool GetDiagnosticAuthorizationEnableState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(DRADETOHost.Get("AuthorizationEnable") == "1" ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Keeps record &lt;index&gt; of an authorization id.
        /// </summary>
        private static bool SetDiagnosticAuthorization(CommandInfo commandInfo)
        {
            // Parameter 0 is the section, 1 the key and 2 the value. The file's existence is not
            // checked first, so a failed write is reported only through SetValue's result.
            if (!new iProfile(AuthorizationFile).SetValue(commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value, TrimQuoteStr(commandInfo.ParamInfo[2].Value)))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetDiagnosticAuthorization(CommandInfo commandInfo)
        {
            // A missing file, section or key are all reported alike as key-not-found, unlike
            // CheckProfileSectionKey, which tells them apart.
            if (!File.Exists(AuthorizationFile) || CheckSectionKey(AuthorizationFile, commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value) != 0)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", new iProfile(AuthorizationFile).GetValue(commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value)));
            return true;
        }

        private static bool ResetDiagnosticAuthorization(CommandInfo commandInfo)
        {
            if (!File.Exists(AuthorizationFile) || CheckSectionKey(AuthorizationFile, commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value) != 0)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }
            // The record is blanked in place rather than removed, and the result of SetValue is
            // not checked.
            new iProfile(AuthorizationFile).SetValue(commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value, string.Empty);
            return true;
        }
        #endregion

        #region logo设置
        private static string LogoFolder
        {
            get { return Path.Combine(FilePath.Profiles, "Logo"); }
        }

        private static bool GetExistLogoImagesName(CommandInfo commandInfo)
        {
            // The folder is created first so that listing it on first use does not throw.
            Directory.CreateDirectory(LogoFolder);
            // Logo.png and BootLogo.png are the active copies made by SetLogo and SetBootLogo, so
            // they are left out and only the candidate images are listed.
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", Directory.GetFiles(LogoFolder).Select(Path.GetFileName).Where(n => n != "Logo.png" && n != "BootLogo.png")));
            return true;
        }

        /// <summary>
        /// Makes a logo image of the logo folder the logo (Logo.png).
        /// </summary>
        private static bool SetLogo(CommandInfo commandInfo)
        {
            // The name is resolved inside the logo folder, so only an image already there can be
            // chosen. It is copied over Logo.png, replacing the previous one.
            string file = Path.Combine(LogoFolder, commandInfo.ParamInfo[0].Value);
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            File.Copy(file, Path.Combine(LogoFolder, "Logo.png"), true);
            return true;
        }

        private static bool DeleteLogo(CommandInfo commandInfo)
        {
            // Deletes any file of that name in the logo folder.
            string file = Path.Combine(LogoFolder, commandInfo.ParamInfo[0].Value);
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            File.Delete(file);
            return true;
        }

        /// <summary>
        /// Copies an image to the logo folder as the boot logo (BootLogo.png).
        /// </summary>
        private static bool SetBootLogo(CommandInfo commandInfo)
        {
            // Unlike SetLogo, this takes a full path with its quotes stripped. The folder is
            // created because the source may come from outside it.
            string file = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            Directory.CreateDirectory(LogoFolder);
            File.Copy(file, Path.Combine(LogoFolder, "BootLogo.png"), true);
            return true;
        }
        #endregion
    }
}
