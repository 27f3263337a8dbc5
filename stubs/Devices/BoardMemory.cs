// Stand-in for the non-volatile memory and the supply switch of a module's board (the control
// board, the electrical module): its named service values (serial number, tag, ...) are kept as
// Key=Value lines in <board>.ini beside the program, so they survive a restart as the board's
// memory does. The supply is on at every start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs.Devices
{
    /// <summary>
    /// The kept values of a board by name, and its supply.
    /// </summary>
    public class BoardMemory
    {
        private readonly object sync = new object();
        private readonly string fileName;
        private readonly string[] keys;

        /// <param name="board">The file's name without ".ini".</param>
        /// <param name="keys">The names the board keeps; "W:" of another name is refused.</param>
        public BoardMemory(string board, params string[] keys)
        {
            fileName = Path.Combine(Path.GetDirectoryName(typeof(BoardMemory).Assembly.Location), board + ".ini");
            this.keys = keys;
            Powered = true;
        }

        /// <summary>
        /// The board's supply is on; while it is off the board answers nothing.
        /// </summary>
        public bool Powered { get; set; }

        /// <summary>
        /// The kept value, or the default when none was written.
        /// </summary>
        public string Get(string key, string defaultValue)
        {
            string value;
            lock (sync)
                return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public void Set(string key, string value)
        {
            lock (sync)
            {
                Dictionary<string, string> values = Read();
                values[key] = value;
                File.WriteAllLines(fileName, values.Select(v => v.Key + "=" + v.Value).ToArray());
            }
        }

        /// <summary>
        /// "R:&lt;name&gt;" gives the kept value ("" if none), "W:&lt;name&gt;=&lt;value&gt;" keeps it and gives
        /// "OK"; "ERR" for a name the board does not keep.
        /// </summary>
        public string Answer(string command)
        {
            bool write = command.StartsWith("W:", StringComparison.OrdinalIgnoreCase) && command.Contains("=");
            string name = command.Length > 2 ? command.Substring(2, (write ? command.IndexOf('=') : command.Length) - 2).Trim() : string.Empty;
            string key = keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            if (key == null || !write && !command.StartsWith("R:", StringComparison.OrdinalIgnoreCase))
                return "ERR";
            if (!write)
                return Get(key, string.Empty);
            Set(key, command.Substring(command.IndexOf('=') + 1).Trim());
            return "OK";
        }

        private Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(fileName))
                foreach (string line in File.ReadAllLines(fileName).Where(l => l.Contains("=")))
                    values[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1);
            return values;
        }
    }
}
