// Stand-in for the calibrator's main board: reads the simulated readings of the supply-rail ADC and
// the radio drivers from MainBoard.ini beside the program. The file is read again at every reading,
// so a user can change a rail or a driver while the program runs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Stubs.Devices;

namespace SYLAVIO.Core.Platform
{
    /// <summary>
    /// The [MainBoard] section of MainBoard.ini, read as devices.ini is (DeviceSettings.Read); a
    /// missing file or key gives the default.
    /// </summary>
    public static class MainBoardSettings
    {
        public static readonly string FileName = Path.Combine(Path.GetDirectoryName(typeof(MainBoardSettings).Assembly.Location), "MainBoard.ini");

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return File.Exists(FileName) && DeviceSettings.Read(FileName).TryGetValue("MainBoard." + key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The Key=Value lines of a section, in the file's order; none when the file is missing.
        /// </summary>
        public static KeyValuePair<string, string>[] GetSection(string section)
        {
            if (!File.Exists(FileName))
                return new KeyValuePair<string, string>[0];
            return DeviceSettings.Read(FileName).Where(p => p.Key.StartsWith(section + ".")).Select(p => new KeyValuePair<string, string>(p.Key.Substring(section.Length + 1), p.Value)).ToArray();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
