// Stand-in for the calibration memory of the modules' boards (the control board, the electrical
// module): the correction tables written to a board are kept as named datagrams (Base64 lines
// Name=Value) in <board>Calibration.ini beside the program, so they survive a restart as the
// board's memory does. The boards apply them to their readings (ControllerBoardCalibration,
// ElectricCalibration).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs.Devices
{
    /// <summary>
    /// The kept datagrams of a board by name.
    /// </summary>
    public class CalibrationMemory
    {
        private readonly object sync = new object();
        private readonly string fileName;
        private Dictionary<string, byte[]> values;

        public CalibrationMemory(string board)
        {
            fileName = Path.Combine(Path.GetDirectoryName(typeof(CalibrationMemory).Assembly.Location), board + "Calibration.ini");
        }

        /// <summary>
        /// The kept datagram; null if none was written.
        /// </summary>
        public byte[] Get(string name)
        {
            byte[] value;
            lock (sync)
                return Values.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Keeps the datagram (null removes it).
        /// </summary>
        public void Set(string name, byte[] value)
        {
            lock (sync)
            {
                if (value == null)
                    Values.Remove(name);
                else
                    Values[name] = value;
                File.WriteAllLines(fileName, Values.Select(v => v.Key + "=" + Convert.ToBase64String(v.Value)).ToArray());
            }
        }

        private Dictionary<string, byte[]> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, byte[]>();
                    if (File.Exists(fileName))
                        foreach (string line in File.ReadAllLines(fileName))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                                values[line.Substring(0, eq)] = Convert.FromBase64String(line.Substring(eq + 1));
                        }
                }
                return values;
            }
        }
    }
}
