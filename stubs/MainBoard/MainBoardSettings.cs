// Stand-in for the calibrator's main board: reads the simulated readings of the supply-rail ADC and
// the radio drivers from MainBoard.ini beside the program. The file is read again at every reading,
// so a user can change a rail or a driver while the program runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SYLAVIO.Core.Platform
{
    /// <summary>
    /// The key=value lines of MainBoard.ini (";" starts a comment); a missing file or key gives the
    /// default.
    /// </summary>
    public static class MainBoardSettings
    {
        public static readonly string FileName = Path.Combine(Path.GetDirectoryName(typeof(MainBoardSettings).Assembly.Location), "MainBoard.ini");

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (!File.Exists(FileName))
                return values;
            foreach (string line in File.ReadAllLines(FileName))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.TrimStart().StartsWith(";"))
                    values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            return values;
        }
    }
}
