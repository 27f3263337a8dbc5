// Stand-in for the main board's GPIO driver: the pins are kept in the process and written, one
// "<pin>=<0|1>" line a pin, to the file of the GpioFile setting (default /tmp/SYLAVIO.gpio), where a
// device stand-in wired to a pin reads it (stubs/BLEModule reads the BLE module's wake and mode pins).
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace SelreFen.OS.Platform
{
    /// <summary>
    /// The board's general-purpose pins.
    /// </summary>
    public static class GPIO
    {
        private static readonly Dictionary<int, GPIOLevel> levels = new Dictionary<int, GPIOLevel>();

        private static readonly Dictionary<int, GPIOMode> modes = new Dictionary<int, GPIOMode>();

        /// <summary>
        /// The file the pin levels are written to.
        /// </summary>
        public static string FileName
        {
            get { return ConfigurationManager.AppSettings["GpioFile"] ?? "/tmp/SYLAVIO.gpio"; }
        }

        public static bool SetIOMode(int pin, GPIOMode mode)
        {
            lock (levels)
                modes[pin] = mode;
            return true;
        }

        /// <summary>
        /// Drives an output pin; false when the pin is not an output or the level cannot be written.
        /// </summary>
        public static bool SetLevel(int pin, GPIOLevel level)
        {
            lock (levels)
            {
                GPIOMode mode;
                if (!modes.TryGetValue(pin, out mode) || mode == GPIOMode.GPIOMode_In_Floating)
                    return false;
                levels[pin] = level;
                List<string> lines = new List<string>();
                foreach (KeyValuePair<int, GPIOLevel> pair in levels)
                    lines.Add(string.Format("{0}={1}", pair.Key, pair.Value == GPIOLevel.Level_High ? 1 : 0));
                try
                {
                    File.WriteAllLines(FileName, lines.ToArray());
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }
    }
}
