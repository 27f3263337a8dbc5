// Stand-in for the HART field devices on channel A's loop: temperature transmitters listed in
// devices.ini ([HART] Devices=HART1,..., one section each with its polling Address and its
// parameters). Their process values follow the simulated unit under test of channel A; written
// parameters are kept while the program runs, under the device's rules (write protection, span).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Stubs.Devices
{
    public class HartTransmitter
    {
        // The parameters of a transmitter and their values before devices.ini gives others.
        private static readonly string[,] defaults =
        {
            { "Tag", "TT-101" }, { "ManufactureID", "38" }, { "DeviceType", "9" }, { "DeviceID", "1001" },
            { "Date", "01/01/2026" }, { "WriteProtect", "0" }, { "Message", "" }, { "Descriptor", "" },
            { "FinalAssamblyNumber", "0" }, { "Preambles", "5" }, { "UniversalRevision", "7" },
            { "HardwareRevision", "1" }, { "SoftwareRevision", "1" }, { "DeviceRevision", "1" },
            { "SensorSN", "0" }, { "PVUnit", "°C" }, { "SensorLowerLimit", "-200" }, { "SensorUpperLimit", "850" },
            { "SensorMinSpan", "10" }, { "LRV", "0" }, { "URV", "150" }, { "Damping", "0" },
            { "TransferFunction", "Linear" }, { "AlarmState", "High" }, { "BurstModeCode", "Off" }, { "BurstCommand", "1" }
        };

        private static readonly string[] writable =
        {
            "Tag", "Date", "Message", "Descriptor", "FinalAssamblyNumber", "LRV", "URV", "Damping",
            "TransferFunction", "AlarmState", "BurstModeCode", "BurstCommand"
        };

        private readonly string section;

        private HartTransmitter(string section)
        {
            this.section = section;
        }

        /// <summary>
        /// The transmitters on the loop now.
        /// </summary>
        public static List<HartTransmitter> OnLoop()
        {
            List<HartTransmitter> list = new List<HartTransmitter>();
            foreach (string name in DeviceSettings.GetString("HART", "Devices", "HART1").Split(','))
            {
                if (name.Trim().Length > 0)
                    list.Add(new HartTransmitter(name.Trim()));
            }
            return list;
        }

        /// <summary>
        /// The transmitter answering at the polling address; null if none.
        /// </summary>
        public static HartTransmitter AtAddress(byte address)
        {
            return OnLoop().Find(t => t.Address == address);
        }

        public string Section
        {
            get { return section; }
        }

        public byte Address
        {
            get { return (byte)DeviceSettings.GetDouble(section, "Address", 0); }
        }

        /// <summary>
        /// Still on the loop (its name still in [HART] Devices).
        /// </summary>
        public bool Answers
        {
            get { return OnLoop().Exists(t => t.section == section); }
        }

        /// <summary>
        /// The names of the parameters.
        /// </summary>
        public static IEnumerable<string> Names
        {
            get
            {
                for (int i = 0; i < defaults.GetLength(0); i++)
                    yield return defaults[i, 0];
                foreach (string name in new string[] { "PV", "PVAO", "PercentOfRange", "SV", "TV", "FV" })
                    yield return name;
            }
        }

        public static bool IsWritable(string name)
        {
            return Array.IndexOf(writable, name) >= 0;
        }

        public static bool IsNumeric(string name)
        {
            double d;
            for (int i = 0; i < defaults.GetLength(0); i++)
            {
                if (defaults[i, 0] == name)
                    return double.TryParse(defaults[i, 1], NumberStyles.Float, CultureInfo.InvariantCulture, out d) && name != "Tag";
            }
            return true;
        }

        /// <summary>
        /// The value of a parameter as text (numbers in the invariant culture); null for a name the
        /// transmitter does not have.
        /// </summary>
        public string Read(string name)
        {
            double pv = DeviceSimulator.UUTTemperature(0);
            switch (name)
            {
                case "PV": return Format(pv);
                case "PercentOfRange": return Format(Percent(pv));
                case "PVAO": return Format(Math.Max(3.8, Math.Min(20.5, 4 + 0.16 * Percent(pv))));
                case "SV":
                case "TV":
                case "FV": return Format(DeviceSimulator.Ambient);
            }
            for (int i = 0; i < defaults.GetLength(0); i++)
            {
                if (defaults[i, 0] == name)
                    return DeviceSettings.GetString(section, name, defaults[i, 1]);
            }
            return null;
        }

        /// <summary>
        /// Writes a parameter; the device's refusal as text, or null when it took the value.
        /// </summary>
        public string Write(string name, string value)
        {
            if (Number("WriteProtect") != 0)
                return "Write protected";
            if (!IsWritable(name))
                return "Parameter is read only";
            double d;
            if (IsNumeric(name) && !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return "Invalid selection";
            if (name == "LRV" || name == "URV")
            {
                double lrv = name == "LRV" ? double.Parse(value, CultureInfo.InvariantCulture) : Number("LRV");
                double urv = name == "URV" ? double.Parse(value, CultureInfo.InvariantCulture) : Number("URV");
                if (lrv < Number("SensorLowerLimit") || urv > Number("SensorUpperLimit"))
                    return "Value out of the sensor limits";
                if (urv - lrv < Number("SensorMinSpan"))
                    return "Span too small";
            }
            if (name == "Tag" && value.Length > 8)
                return "Too many data bytes";
            DeviceSettings.Set(section, name, value);
            return null;
        }

        private double Percent(double pv)
        {
            return 100 * (pv - Number("LRV")) / (Number("URV") - Number("LRV"));
        }

        private double Number(string name)
        {
            return double.Parse(Read(name), CultureInfo.InvariantCulture);
        }

        private static string Format(double value)
        {
            return value.ToString("0.#####", CultureInfo.InvariantCulture);
        }
    }
}
