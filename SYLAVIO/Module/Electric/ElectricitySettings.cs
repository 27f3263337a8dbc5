using SYLAVIO.Core.Settings;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The user's settings of the electrical module, kept in the host profile.
    /// </summary>
    public static class ElectricitySettings
    {
        private static bool? attached;

        /// <summary>
        /// The thermocouple channels take their cold junction from the external junction sensor.
        /// </summary>
        public static bool ElectricChannelsAttached
        {
            get { return (attached ?? (attached = DRADETOHost.Get("ElectricChannelsAttached") == bool.TrueString)).Value; }
            set
            {
                DRADETOHost.Set("ElectricChannelsAttached", value.ToString());
                attached = value;
            }
        }
    }
}
