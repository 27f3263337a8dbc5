using SYLAVIO.Core.Settings;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The user's settings of the electrical module, kept in the host profile.
    /// </summary>
    public static class ElectricitySettings
    {
        /// <summary>
        /// The thermocouple channels take their cold junction from the external junction sensor.
        /// </summary>
        public static bool ElectricChannelsAttached
        {
            get { return DRADETOHost.Get("ElectricChannelsAttached") == bool.TrueString; }
            set { DRADETOHost.Set("ElectricChannelsAttached", value.ToString()); }
        }
    }
}
