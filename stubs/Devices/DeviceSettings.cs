// Stand-in for the calibrator's hardware settings: the values a user can change while the program
// runs (block, mains, probes, electrical channels and the unit under test on them). They are read
// from devices.ini beside the program, and the file is read again whenever it changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Stubs.Devices
{
    /// <summary>
    /// The settings of the simulated hardware: "[Section]" lines and "Key=Value" lines, ";" starts
    /// a comment. Values set from code win until the file changes again.
    /// </summary>
    public static class DeviceSettings
    {
        private static readonly object sync = new object();
        private static Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, string> overrides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static DateTime fileTime = DateTime.MinValue;
        private static DateTime lastCheck = DateTime.MinValue;

        /// <summary>
        /// devices.ini beside the program.
        /// </summary>
        public static string FileName
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(DeviceSettings).Assembly.Location), "devices.ini"); }
        }

        public static string GetString(string section, string key, string defaultValue)
        {
            lock (sync)
            {
                Reload();
                string name = section + "." + key;
                string value;
                if (overrides.TryGetValue(name, out value) || values.TryGetValue(name, out value))
                    return value;
                return defaultValue;
            }
        }

        /// <summary>
        /// A number in invariant notation; "NaN" gives NaN, text that is no number the default.
        /// </summary>
        public static double GetDouble(string section, string key, double defaultValue)
        {
            double value;
            string text = GetString(section, key, null);
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// 1/0, true/false, yes/no, on/off.
        /// </summary>
        public static bool GetBool(string section, string key, bool defaultValue)
        {
            string text = GetString(section, key, null);
            if (text == null)
                return defaultValue;
            switch (text.Trim().ToLowerInvariant())
            {
                case "1": case "true": case "yes": case "on": return true;
                case "0": case "false": case "no": case "off": return false;
                default: return defaultValue;
            }
        }

        /// <summary>
        /// Sets a value from code, as if the user had written it into the file.
        /// </summary>
        public static void Set(string section, string key, object value)
        {
            lock (sync)
            {
                Reload();
                overrides[section + "." + key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Forgets the values set from code, so the file's values count again.
        /// </summary>
        public static void ClearOverrides()
        {
            lock (sync)
            {
                overrides.Clear();
            }
        }

        // Looks at the file at most twice a second; a changed file replaces all values and drops
        // the values set from code.
        private static void Reload()
        {
            DateTime now = DateTime.UtcNow;
            if ((now - lastCheck).TotalMilliseconds < 500)
                return;
            lastCheck = now;
            string file = FileName;
            DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
            if (time == fileTime)
                return;
            fileTime = time;
            Dictionary<string, string> read = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (time != DateTime.MinValue)
            {
                try
                {
                    read = Read(file);
                }
                catch (IOException)
                {
                    // Being written just now: try again on the next look.
                    fileTime = DateTime.MinValue;
                    return;
                }
            }
            values = read;
            overrides.Clear();
        }

        /// <summary>
        /// The values of a settings file written as devices.ini is, by "Section.Key".
        /// </summary>
        internal static Dictionary<string, string> Read(string file)
        {
            Dictionary<string, string> read = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string section = string.Empty;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw;
                int comment = line.IndexOf(';');
                if (comment >= 0)
                    line = line.Substring(0, comment);
                line = line.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    read[section + "." + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return read;
        }
    }
}
