// Stand-in for the electrical measuring module's board as its service commands reach it. It keeps
// its serial number, tag, copyright text, category, manufacture and leave-factory dates and the item
// under diagnosis in its memory (BoardMemory, ElectricBoard.ini beside the program); until a category
// is written it is the [Electric] Category of devices.ini. Its device type and versions are the
// [Electric] DeviceType, Firmware (set by the boot loader stand-in), Hardware and Loader of
// devices.ini; its power status word is read from the main board's supply rails (MainBoard.ini).
// Lines: "R:<name>" reads, "W:<name>=<value>" writes ("OK"); "ERR" for what it does not know; no
// answer (null) while its supply is off.
using System.Globalization;
using SYLAVIO.Core.Platform;

namespace Stubs.Devices
{
    public static class ElectricBoard
    {
        private static readonly BoardMemory memory = new BoardMemory("ElectricBoard", "SN", "TAG", "CRINFO", "CATEGORY", "MFRDATE", "LFRDATE", "IDIAG");

        public static string FirmwareVersion
        {
            get { return DeviceSettings.GetString("Electric", "Firmware", "1.0.0"); }
        }

        public static string HardwareVersion
        {
            get { return DeviceSettings.GetString("Electric", "Hardware", "1.0"); }
        }

        public static bool Powered
        {
            get { return memory.Powered; }
            set { memory.Powered = value; }
        }

        /// <summary>
        /// The category the board keeps: "Normal" or "Aux".
        /// </summary>
        public static string Category
        {
            get { return memory.Get("CATEGORY", DeviceSettings.GetString("Electric", "Category", "Normal")); }
        }

        /// <summary>
        /// The board's answer to a command line; null while it is off.
        /// </summary>
        public static string Request(string command)
        {
            if (!Powered)
                return null;
            switch (command.Trim().ToUpperInvariant())
            {
                case "R:FW": return FirmwareVersion;
                case "R:HW": return HardwareVersion;
                case "R:LOADER": return DeviceSettings.GetString("Electric", "Loader", "1.0");
                case "R:DEVTYPE": return DeviceSettings.GetString("Electric", "DeviceType", "1");
                case "R:CATEGORY": return Category;
                case "R:PWRSTAT": return PowerStatus().ToString(CultureInfo.InvariantCulture);
            }
            return memory.Answer(command.Trim());
        }

        // Bit 0: the module's supply is on; bits 1..4: its 24 V, 12 V, 5 V and 3.3 V rails are within 10 %.
        private static int PowerStatus()
        {
            float[] rails = { PlatformHelper.ADCChannel1Voltage, PlatformHelper.ADCChannel2Voltage, PlatformHelper.ADCChannel3Voltage, PlatformHelper.ADCChannel0Voltage };
            float[] nominal = { 24f, 12f, 5f, 3.3f };
            int status = 1;
            for (int i = 0; i < rails.Length; i++)
                if (rails[i] >= nominal[i] * 0.9f && rails[i] <= nominal[i] * 1.1f)
                    status |= 2 << i;
            return status;
        }
    }
}
