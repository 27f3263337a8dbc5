// Stand-in for the temperature controller's control board as its service commands reach it. It
// keeps its serial number, tag, soft cut-down, top/external control, range transfer and comparison
// resistors in its memory (BoardMemory, ControllerBoard.ini) and its FeRAM as the bytes of
// ControllerBoard.fram beside the program; it reads the room, the block and the mains from the
// simulation (DeviceSimulator). Its versions are the [Controller] Firmware (set by the boot loader
// stand-in), Hardware and Loader of devices.ini. Lines: "R:<name>[=<args>]" reads,
// "W:<name>=<value>" writes ("OK"); "ERR" for what it does not know. While its supply is off it
// answers nothing (null) and does not drive the block.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Stubs.Devices
{
    public static class ControllerBoard
    {
        /// <summary>
        /// Bytes of the FeRAM.
        /// </summary>
        public const int FramSize = 8192;

        private static readonly BoardMemory memory = new BoardMemory("ControllerBoard", "SN", "TAG", "SOFTCUT", "TOPEXT", "RANGE");
        private static readonly object framSync = new object();

        public static string FramFile
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(ControllerBoard).Assembly.Location), "ControllerBoard.fram"); }
        }

        public static string FirmwareVersion
        {
            get { return DeviceSettings.GetString("Controller", "Firmware", "1.0.0"); }
        }

        public static string HardwareVersion
        {
            get { return DeviceSettings.GetString("Controller", "Hardware", "1.0"); }
        }

        public static bool Powered
        {
            get { return memory.Powered; }
            set { memory.Powered = value; }
        }

        /// <summary>
        /// The board's answer to a command line; null while it is off.
        /// </summary>
        public static string Request(string command)
        {
            if (!Powered)
                return null;
            command = command.Trim();
            int eq = command.IndexOf('=');
            string name = (eq < 0 ? command : command.Substring(0, eq)).Trim().ToUpperInvariant();
            string[] args = eq < 0 ? new string[0] : command.Substring(eq + 1).Split(',').Select(a => a.Trim()).ToArray();
            int number;
            switch (name)
            {
                case "R:FW": return FirmwareVersion;
                case "R:HW": return HardwareVersion;
                case "R:LOADER": return DeviceSettings.GetString("Controller", "Loader", "1.0");
                case "R:ROOM": return Format(DeviceSimulator.Ambient);
                case "R:PV": return Format(DeviceSimulator.BlockTemperature);
                case "R:SOFTCUT": return memory.Get("SOFTCUT", "1");
                case "R:TOPEXT": return memory.Get("TOPEXT", "0");
                case "R:RANGE": return memory.Get("RANGE", "0,0,0");
                case "R:CMP":
                    return args.Length == 1 ? memory.Get("CMP." + args[0], "ERR") : "ERR";
                case "W:CMP":
                    double value;
                    if (args.Length != 2 || args[0].Length == 0 || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        return "ERR";
                    memory.Set("CMP." + args[0], value.ToString("R", CultureInfo.InvariantCulture));
                    return "OK";
                case "R:RUNINFO":
                    return args.Length == 1 && int.TryParse(args[0], out number) ? RunInfo(number) : "ERR";
                case "R:FRAM":
                    int length;
                    if (args.Length != 2 || !int.TryParse(args[0], out number) || !int.TryParse(args[1], out length)
                        || number < 0 || length < 0 || number + length > FramSize)
                        return "ERR";
                    return string.Concat(ReadFram().Skip(number).Take(length).Select(b => b.ToString("X2")));
                case "W:FRAM":
                    if (args.Length != 2 || !int.TryParse(args[0], out number) || args[1].Length % 2 != 0
                        || number < 0 || number + args[1].Length / 2 > FramSize)
                        return "ERR";
                    byte[] data = new byte[args[1].Length / 2];
                    for (int i = 0; i < data.Length; i++)
                        if (!byte.TryParse(args[1].Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data[i]))
                            return "ERR";
                    lock (framSync)
                    {
                        byte[] fram = ReadFram();
                        Array.Copy(data, 0, fram, number, data.Length);
                        File.WriteAllBytes(FramFile, fram);
                    }
                    return "OK";
            }
            return memory.Answer(command);
        }

        // Block 0: simulated seconds and ticks; 1: block, external probe and room °C; 2: mains V and Hz.
        private static string RunInfo(int block)
        {
            switch (block)
            {
                case 0: return Format(DeviceSimulator.SimTime) + "," + DeviceSimulator.TickCounter;
                case 1: return Format(DeviceSimulator.BlockTemperature) + "," + Format(DeviceSimulator.ExternalTemperature) + "," + Format(DeviceSimulator.Ambient);
                case 2: return Format(DeviceSimulator.MainsVoltage) + "," + Format(DeviceSimulator.MainsFrequency);
            }
            return "ERR";
        }

        private static byte[] ReadFram()
        {
            lock (framSync)
            {
                byte[] fram = new byte[FramSize];
                if (File.Exists(FramFile))
                {
                    byte[] kept = File.ReadAllBytes(FramFile);
                    Array.Copy(kept, fram, Math.Min(kept.Length, FramSize));
                }
                return fram;
            }
        }

        private static string Format(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
