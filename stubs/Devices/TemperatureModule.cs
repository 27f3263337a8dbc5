// Stand-in for the external temperature modules that the calibrator forwards "<channel>:R|W:<command>"
// lines to. Each channel is a probe in the simulated block: "R:TEMP" (or "R:PV") reads the block
// temperature plus the channel's Offset<n> of [TemperatureModule] in devices.ini; "W:<name>=<value>"
// keeps a value of the module, which "R:<name>" gives back; anything else is answered "ERR".
using System.Collections.Generic;
using System.Globalization;

namespace Stubs.Devices
{
    public static class TemperatureModule
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// The module's answer to a command ("R:<name>" or "W:<name>=<value>") on a channel.
        /// </summary>
        public static string Request(byte channel, string command)
        {
            string name = command.Length > 2 ? command.Substring(2).Trim().ToUpperInvariant() : string.Empty;
            if (command.StartsWith("W:") && name.Contains("="))
            {
                lock (values)
                    values[channel + ":" + name.Substring(0, name.IndexOf('='))] = command.Substring(command.IndexOf('=') + 1).Trim();
                return "OK";
            }

            if (command.StartsWith("R:"))
            {
                if (name == "TEMP" || name == "PV")
                {
                    double offset = DeviceSettings.GetDouble("TemperatureModule", "Offset" + channel, 0);
                    return (DeviceSimulator.BlockTemperature + offset).ToString("F3", CultureInfo.InvariantCulture);
                }

                string value;
                lock (values)
                    if (values.TryGetValue(channel + ":" + name, out value))
                        return value;
            }

            return "ERR";
        }
    }
}
