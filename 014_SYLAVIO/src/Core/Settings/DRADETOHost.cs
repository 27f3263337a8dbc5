using Stubs.Devices;

namespace SYLAVIO.Core.Settings
{
    /// <summary>
    /// What this instrument is: its serial number and the modules it is fitted with.
    /// </summary>
    public static class DRADETOHost
    {
        public static string SerialNumber
        {
            get { return DeviceSettings.GetString("Device", "SerialNumber", "SN0000000"); }
        }

        /// <summary>
        /// The electrical measuring module is fitted.
        /// </summary>
        public static bool ElectricEnable
        {
            get { return DeviceSettings.GetBool("Electric", "Fitted", true); }
        }
    }
}
