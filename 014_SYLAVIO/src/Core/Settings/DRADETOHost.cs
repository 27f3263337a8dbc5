using Stubs.Devices;

namespace SYLAVIO.Core.Settings
{
    /// <summary>
    /// What this instrument is: the modules it is fitted with.
    /// </summary>
    public static class DRADETOHost
    {
        /// <summary>
        /// The electrical measuring module is fitted.
        /// </summary>
        public static bool ElectricEnable
        {
            get { return DeviceSettings.GetBool("Electric", "Fitted", true); }
        }
    }
}
