using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SelreFen.Application.Core;
using SelreFen.Protocols.SCPI;
using Stubs.Devices;
using SYLAVIO.Core;
using SYLAVIO.Core.Platform;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The system settings (clock, key lock, beeper, stability, passwords, volume, screen saver, the
    /// temperature unit and the versions), the registry and the programs started remotely.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        /// <summary>
        /// The programs PROGram:RUN started, the last one last.
        /// </summary>
        private static readonly List<Process> startedPrograms = new List<Process>();

        #region 系统配置
        /// <summary>
        /// name,version;... of all parts, or the version of the one named. The DD libraries are JSON
        /// {VID,PID,Version,VersionDate} files in Profiles/DDLib (the XML one a version text).
        /// </summary>
        private static bool GetVersion(CommandInfo commandInfo)
        {
            string name = commandInfo.ParamInfo[0].Value.Trim('"');
            string[] names = { "APPLication", "OS:FIRMware", "OS:HARDware", "CONTroller:FIRMware", "CONTroller:HARDware",
                "ElECtricity:FIRMware", "ElECtricity:HARDware", "DDLib-P", "DDLib-T", "XmlDDLib" };
            if (name == string.Empty)
            {
                ScpiListener.Entity.WriteToOutBuffer(string.Join(";", names.Select(n => n + "," + ReadVersion(n))));
                return true;
            }
            if (name.StartsWith("ElECtricity") && !Electricity.Entity.IsOnline)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            string version = ReadVersion(name);
            if (version == string.Empty && name.Contains("DDLib"))
            {
                AddMessageToErrorQueue(CustomError.HART_NotFoundDD, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(version);
            return true;
        }

        /// <summary>
        /// The version of a part; "" when it is not there.
        /// </summary>
        private static string ReadVersion(string name)
        {
            switch (name)
            {
                case "APPLication":
                    return typeof(SCPICommand).Assembly.GetName().Version.ToString();
                case "OS:FIRMware":
                    return MainBoardSettings.GetString("OSImageVersion", string.Empty);
                case "OS:HARDware":
                    return MainBoardSettings.GetString("BoardRevision", string.Empty);
                case "CONTroller:FIRMware":
                    return DeviceSettings.GetString("Controller", "Firmware", string.Empty);
                case "CONTroller:HARDware":
                    return DeviceSettings.GetString("Controller", "Hardware", string.Empty);
                case "ElECtricity:FIRMware":
                    return Electricity.Entity.IsOnline ? DeviceSettings.GetString("Electric", "Firmware", string.Empty) : string.Empty;
                case "ElECtricity:HARDware":
                    return Electricity.Entity.IsOnline ? DeviceSettings.GetString("Electric", "Hardware", string.Empty) : string.Empty;
            }
            string file = Path.Combine(Path.Combine(FilePath.Profiles, "DDLib"), name + (name == "XmlDDLib" ? ".txt" : ".json"));
            if (!File.Exists(file))
                return string.Empty;
            if (name == "XmlDDLib")
                return File.ReadAllText(file).Trim();
            try
            {
                return JObject.Parse(File.ReadAllText(file)).ToString(Newtonsoft.Json.Formatting.None);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the date of the program's clock, keeping its time of day.
        /// </summary>
        private static bool SetSystemDate(CommandInfo commandInfo)
        {
            DateTime now = DateTimeEx.Now;
            DateTime date;
            if (!TryGetDateTimeParts(commandInfo, out date, (y, m, d) => new DateTime(y, m, d) + now.TimeOfDay))
                return false;
            DateTimeEx.SetNow(date);
            return true;
        }

        private static bool GetSystemDate(CommandInfo commandInfo)
        {
            DateTime now = DateTimeEx.Now;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", now.Year, now.Month, now.Day));
            return true;
        }

        /// <summary>
        /// Sets the time of day of the program's clock, keeping its date.
        /// </summary>
        private static bool SetSystemTime(CommandInfo commandInfo)
        {
            DateTime today = DateTimeEx.Now.Date;
            DateTime time;
            if (!TryGetDateTimeParts(commandInfo, out time, (h, m, s) => new DateTime(today.Year, today.Month, today.Day, h, m, s)))
                return false;
            DateTimeEx.SetNow(time);
            return true;
        }

        private static bool GetSystemTime(CommandInfo commandInfo)
        {
            DateTime now = DateTimeEx.Now;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", now.Hour, now.Minute, now.Second));
            return true;
        }

        /// <summary>
        /// Builds a point in time from the three whole numbers of the command; data_out_of_range when
        /// they make none (the year 9999 too, which the running clock would leave).
        /// </summary>
        private static bool TryGetDateTimeParts(CommandInfo commandInfo, out DateTime value, Func<int, int, int, DateTime> make)
        {
            value = DateTime.MinValue;
            int[] parts = new int[3];
            for (int i = 0; i < 3; i++)
            {
                double number = double.Parse(commandInfo.ParamInfo[i].Value, CultureInfo.InvariantCulture);
                if (number < 0 || number > 9998 || number != Math.Floor(number))
                {
                    AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                    return false;
                }
                parts[i] = (int)number;
            }
            try
            {
                value = make(parts[0], parts[1], parts[2]);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
        }

        private static bool GetSystemTimeFormat(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", DateTimeEx.Is24Hour ? 1 : 0, DateTimeEx.DateFormat));
            return true;
        }

        /// <summary>
        /// 24-hour clock (1) or AM/PM (0), and the date format (DateTimeEx.DateFormats): 0
        /// year-month-day, 1 month/day/year, 2 day/month/year; the screens show the next dates so.
        /// </summary>
        private static bool SetSystemTimeFormat(CommandInfo commandInfo)
        {
            double format = double.Parse(commandInfo.ParamInfo[1].Value, CultureInfo.InvariantCulture);
            if (format < 0 || format >= DateTimeEx.DateFormats.Length || format != Math.Floor(format))
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            DateTimeEx.Is24Hour = commandInfo.ParamInfo[0].Value == "1";
            DateTimeEx.DateFormat = (int)format;
            return true;
        }

        /// <summary>
        /// 1 or ON: the screen takes no taps or keys while a remote client operates the instrument.
        /// </summary>
        private static bool LockLocalControl(CommandInfo commandInfo)
        {
            SYLAVIO.Windows.ScreenLocker.Entity.Locked = IsOn(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool QueryLocalLockState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(SYLAVIO.Windows.ScreenLocker.Entity.Locked ? "1" : "0");
            return true;
        }

        private static bool IsOn(string value)
        {
            return value == "1" || value == "ON";
        }

        /// <summary>
        /// The alarm beeper; while it is off, errors give no beep.
        /// </summary>
        private static bool SetAlarmBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.AlarmBeeper = IsOn(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool SetTouchBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.TouchBeeper = IsOn(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool SetOverRangeBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.OverRangeBeeper = IsOn(commandInfo.ParamInfo[0].Value);
            return true;
        }

        /// <summary>
        /// The controller takes a plugged-in external probe as its reference by itself; kept over a
        /// restart.
        /// </summary>
        private static bool SetAutoExtRefSourceStatus(CommandInfo commandInfo)
        {
            bool on = IsOn(commandInfo.ParamInfo[0].Value);
            ControlConfigSettings.IsAutoExtRefSource = on;
            DRADETOHost.Set("IsAutoExtRefSource", on ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Seconds a reading must stay within the tolerance to count as stable.
        /// </summary>
        private static bool SetStabilityTime(CommandInfo commandInfo)
        {
            double seconds;
            if (!TryGetPositive(commandInfo, out seconds))
                return false;
            SystemSettings.StabilityTime = seconds;
            return true;
        }

        private static bool SetStabilityTolerance(CommandInfo commandInfo)
        {
            double band;
            if (!TryGetPositive(commandInfo, out band))
                return false;
            SystemSettings.StabilityTolerance = band;
            return true;
        }

        private static bool TryGetPositive(CommandInfo commandInfo, out double value)
        {
            value = double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            if (value > 0 && !double.IsInfinity(value))
                return true;
            AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
            return false;
        }

        private static bool QuerySystemState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.SystemState ? "1" : "0");
            return true;
        }

        private static bool SetSystemState(CommandInfo commandInfo)
        {
            SystemSettings.SystemState = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        /// <summary>
        /// Manufactor|User,old,new: the new password takes the place of the old one, which must be
        /// right (PasswordError otherwise).
        /// </summary>
        private static bool EditUserPassword(CommandInfo commandInfo)
        {
            string user = commandInfo.ParamInfo[0].Value;
            string oldPassword = commandInfo.ParamInfo[1].Value;
            string newPassword = commandInfo.ParamInfo[2].Value;
            bool manufactor = user.Equals("Manufactor", StringComparison.OrdinalIgnoreCase);
            if (!manufactor && !user.Equals("User", StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            bool right = manufactor
                ? oldPassword.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase)
                : AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(oldPassword), StringComparison.OrdinalIgnoreCase);
            if (!right)
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            if (manufactor)
                AuthorityManager.FacturerAdminPassword = newPassword;
            else
                AuthorityManager.DataPassword = AuthorityManager.GetPasswordMD5(newPassword);
            return true;
        }

        private static bool GetPasswordEnableTask(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.PasswordEnableTask ? "1" : "0");
            return true;
        }

        private static bool SetPasswordEnableTask(CommandInfo commandInfo)
        {
            SystemSettings.PasswordEnableTask = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        private static bool GetPasswordEnableSensor(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.PasswordEnableSensor ? "1" : "0");
            return true;
        }

        private static bool SetPasswordEnableSensor(CommandInfo commandInfo)
        {
            SystemSettings.PasswordEnableSensor = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        private static bool GetSoundVolume(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Multimedia.GetWaveOutVolumePercent().ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// The volume in percent, 0..100.
        /// </summary>
        private static bool SetSoundVolume(CommandInfo commandInfo)
        {
            double volume = double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            if (volume < 0 || volume > 100)
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            Multimedia.SetWaveOutVolumePercent((uint)Math.Round(volume));
            return true;
        }

        /// <summary>
        /// Minutes without a touch before the screen saver starts, -1 never.
        /// </summary>
        private static bool SetScreenSaverSettings(CommandInfo commandInfo)
        {
            SystemSettings.ScreenSaverMinutes = int.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            return true;
        }

        private static bool GetScreenSaverSettings(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.ScreenSaverMinutes.ToString(CultureInfo.InvariantCulture));
            return true;
        }
        #endregion

        #region 注册表
        /// <summary>
        /// Puts the program's registry settings (HKEY_CURRENT_USER\SYLAVIO) back to none, that is to
        /// their defaults; with 1 the hives are written out too.
        /// </summary>
        private static bool InitiateRegistry(CommandInfo commandInfo)
        {
            Registry.CurrentUser.DeleteSubKeyTree("SYLAVIO", false);
            if (commandInfo.ParamInfo[0].Value == "1")
                FlushHives("ALL");
            return true;
        }

        /// <summary>
        /// "key","name","data",kind: BINary data as hex digits, MultiString lines split at ";".
        /// </summary>
        private static bool SetRegistry(CommandInfo commandInfo)
        {
            string key = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string name = TrimQuoteStr(commandInfo.ParamInfo[1].Value);
            string data = TrimQuoteStr(commandInfo.ParamInfo[2].Value);
            RegistryValueKind kind = (RegistryValueKind)Enum.Parse(typeof(RegistryValueKind), commandInfo.ParamInfo[3].Value, true);
            object value;
            try
            {
                switch (kind)
                {
                    case RegistryValueKind.Binary:
                        if (data.Length % 2 != 0)
                            throw new FormatException();
                        value = Enumerable.Range(0, data.Length / 2).Select(i => byte.Parse(data.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToArray();
                        break;
                    case RegistryValueKind.DWord:
                        value = unchecked((int)uint.Parse(data, CultureInfo.InvariantCulture));
                        break;
                    case RegistryValueKind.QWord:
                        value = unchecked((long)ulong.Parse(data, CultureInfo.InvariantCulture));
                        break;
                    case RegistryValueKind.MultiString:
                        value = data.Split(';');
                        break;
                    default:
                        value = data;
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            try
            {
                Registry.SetValue(key, name, value, kind);
            }
            catch (ArgumentException)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The value as the set takes it, quoted; File_not_found when there is none.
        /// </summary>
        private static bool GetRegistry(CommandInfo commandInfo)
        {
            object value;
            try
            {
                value = Registry.GetValue(TrimQuoteStr(commandInfo.ParamInfo[0].Value), TrimQuoteStr(commandInfo.ParamInfo[1].Value), null);
            }
            catch (ArgumentException)
            {
                value = null;
            }
            if (value == null)
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            string text;
            if (value is byte[])
                text = string.Concat(((byte[])value).Select(b => b.ToString("X2")));
            else if (value is string[])
                text = string.Join(";", (string[])value);
            else if (value is int)
                text = unchecked((uint)(int)value).ToString(CultureInfo.InvariantCulture);
            else if (value is long)
                text = unchecked((ulong)(long)value).ToString(CultureInfo.InvariantCulture);
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", text));
            return true;
        }

        private static bool DeleteRegistry(CommandInfo commandInfo)
        {
            string key = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string name = TrimQuoteStr(commandInfo.ParamInfo[1].Value);
            RegistryKey hive = GetHive(key.Split('\\')[0]);
            using (RegistryKey subKey = hive == null ? null : hive.OpenSubKey(key.Substring(key.IndexOf('\\') + 1), true))
            {
                if (subKey == null || key.IndexOf('\\') < 0 || subKey.GetValue(name) == null)
                {
                    AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                    return false;
                }
                subKey.DeleteValue(name);
            }
            return true;
        }

        /// <summary>
        /// Writes a hive (or ALL) out to where the registry keeps it.
        /// </summary>
        private static bool SaveRegistry(CommandInfo commandInfo)
        {
            FlushHives(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static void FlushHives(string name)
        {
            foreach (string hive in new[] { "HKEY_LOCAL_MACHINE", "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_USERS" })
            {
                if (name == "ALL" || name == hive)
                    GetHive(hive).Flush();
            }
        }

        private static RegistryKey GetHive(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine;
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
                case "HKEY_CURRENT_USER": return Registry.CurrentUser;
                case "HKEY_USERS": return Registry.Users;
                default: return null;
            }
        }
        #endregion

        #region 运行程序
        /// <summary>
        /// Starts "program"[,"arguments"]; File_not_found when it cannot be started.
        /// </summary>
        private static bool RunProgram(CommandInfo commandInfo)
        {
            string program = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            try
            {
                Process process = Process.Start(new ProcessStartInfo(program, TrimQuoteStr(commandInfo.ParamInfo[1].Value)) { UseShellExecute = false });
                lock (startedPrograms)
                {
                    startedPrograms.RemoveAll(p => p.HasExited);
                    startedPrograms.Add(process);
                }
                return true;
            }
            catch (Exception e) when (e is Win32Exception || e is FileNotFoundException || e is InvalidOperationException)
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Ends the running programs started as "program" (or the last one started).
        /// </summary>
        private static bool StopProgram(CommandInfo commandInfo)
        {
            Process[] running = FindStartedPrograms(commandInfo.ParamInfo[0].Value);
            if (running.Length == 0)
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            foreach (Process process in running)
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (InvalidOperationException)
                {
                    // It ended on its own meanwhile.
                }
            }
            return true;
        }

        /// <summary>
        /// 1 while a program started as "program" (or the last one started) runs.
        /// </summary>
        private static bool QueryProgramState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(FindStartedPrograms(commandInfo.ParamInfo[0].Value).Length > 0 ? "1" : "0");
            return true;
        }

        /// <summary>
        /// The running programs PROGram:RUN started whose path or file name is the given one, or the
        /// last one started when none is given.
        /// </summary>
        private static Process[] FindStartedPrograms(string quoted)
        {
            string name = quoted == string.Empty ? null : TrimQuoteStr(quoted);
            lock (startedPrograms)
            {
                IEnumerable<Process> found = name == null
                    ? startedPrograms.Skip(Math.Max(0, startedPrograms.Count - 1))
                    : startedPrograms.Where(p => string.Equals(p.StartInfo.FileName, name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Path.GetFileName(p.StartInfo.FileName), name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Path.GetFileNameWithoutExtension(p.StartInfo.FileName), name, StringComparison.OrdinalIgnoreCase));
                return found.Where(p => !p.HasExited).ToArray();
            }
        }
        #endregion

        #region 单元
        /// <summary>
        /// The system temperature unit by its id (1 °C, 2 °F, 3 K) or name ("°C", "C", ...); the
        /// controller's readings and the screens follow it, and it is kept over a restart.
        /// </summary>
        private static bool SetSystemTemperatureUnit(CommandInfo commandInfo)
        {
            string text = commandInfo.ParamInfo[0].Type == ParameterType.String ? TrimQuoteStr(commandInfo.ParamInfo[0].Value)
                : ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            TemperatureUnit unit = Unit.ParseText(text) as TemperatureUnit
                ?? new[] { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K }.FirstOrDefault(u => u.Name.TrimStart('°').Equals(text.Trim(), StringComparison.OrdinalIgnoreCase));
            if (unit == null)
            {
                AddMessageToErrorQueue(CustomError.Is_not_qualified_temperature_unit, commandInfo);
                return false;
            }
            DRADETOHost.Set("TemperatureUnit", unit.Id.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool GetSystemTemperatureUnit(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.TemperatureUnit.Id.ToString(CultureInfo.InvariantCulture));
            return true;
        }
        #endregion
    }
}
