using System.Collections.Generic;
using System.Linq;

namespace SYLAVIO.BTLE.API
{
    /// <summary>
    /// The module's reply to a command: "AOK", "ERR", "Echo On"/"Echo Off" (to "+"), one value line (to
    /// "GDF", "GDH", "GDR", "M") or the seven Key=Value lines of the device information (to "D").
    /// </summary>
    public class ATResponse
    {
        /// <summary>
        /// The number of lines of the device information ("BTA=", "Name=", "Connected=", ...).
        /// </summary>
        internal const int DeviceInfoLines = 7;

        private static readonly List<string> deviceInfo = new List<string>();

        private static readonly string[] valueCommands = { "GDF", "GDH", "GDR", "M" };

        public enum FrameStatus
        {
            OK,
            Error,
            Timeout
        }

        /// <summary>
        /// The command the reply belongs to.
        /// </summary>
        public string Command { get; private set; }

        public FrameStatus Status { get; private set; }

        /// <summary>
        /// The reply's value lines.
        /// </summary>
        public string[] Data { get; private set; }

        /// <summary>
        /// The reply a received line completes, or null when the line is none (or only part of one).
        /// </summary>
        public static ATResponse Parse(string line)
        {
            string pending = ATCommand.Pending;
            if (string.IsNullOrEmpty(line) || line == pending)
                return null;
            if (line == "AOK" || line == "ERR")
                return new ATResponse { Command = pending, Status = line == "AOK" ? FrameStatus.OK : FrameStatus.Error, Data = new string[0] };
            if (line == "Echo On" || line == "Echo Off")
                return new ATResponse { Command = "+", Status = FrameStatus.OK, Data = new[] { line } };
            if (pending == "D" && line.Contains("="))
            {
                // The lines may be handled out of order (BLE parses them on timer threads); the address
                // line comes first in the reply.
                lock (deviceInfo)
                {
                    string key = line.Substring(0, line.IndexOf('=') + 1);
                    deviceInfo.RemoveAll(l => l.StartsWith(key));
                    deviceInfo.Add(line);
                    if (deviceInfo.Count < DeviceInfoLines)
                        return null;
                    string[] data = deviceInfo.OrderBy(l => !l.StartsWith("BTA=")).ToArray();
                    deviceInfo.Clear();
                    return new ATResponse { Command = pending, Status = FrameStatus.OK, Data = data };
                }
            }
            if (System.Array.IndexOf(valueCommands, pending) >= 0)
                return new ATResponse { Command = pending, Status = FrameStatus.OK, Data = new[] { line } };
            return null;
        }

        /// <summary>
        /// A copy of a reply; for none (no reply came) a Timeout reply.
        /// </summary>
        public static ATResponse Clone(ATResponse response)
        {
            if (response == null)
                return new ATResponse { Command = string.Empty, Status = FrameStatus.Timeout, Data = new string[0] };
            return new ATResponse { Command = response.Command, Status = response.Status, Data = (string[])response.Data.Clone() };
        }
    }
}
