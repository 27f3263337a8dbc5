using SYLAVIO.Core.Settings;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// Settings of the temperature control.
    /// </summary>
    public static class ControlConfigSettings
    {
        static ControlConfigSettings()
        {
            ControlResolution = Load("ControlResolution", 2);
            ExternalResolution = Load("ExternalResolution", 3);
            ChannelTemperatureResolution = Load("ChannelTemperatureResolution", 3);
            ElectricResolution = Load("ElectricResolution", 4);
            IsAutoExtRefSource = Load("IsAutoExtRefSource", 0) == 1;
        }

        /// <summary>
        /// Decimals of the internal (controlling) temperature.
        /// </summary>
        public static int ControlResolution { get; set; }

        /// <summary>
        /// Decimals of the external reference temperature.
        /// </summary>
        public static int ExternalResolution { get; set; }

        /// <summary>
        /// Decimals of the temperatures the electrical channels measure.
        /// </summary>
        public static int ChannelTemperatureResolution { get; set; }

        /// <summary>
        /// Most decimals of the electrical readings (mA, V, mV, ohm).
        /// </summary>
        public static int ElectricResolution { get; set; }

        /// <summary>
        /// Controls on the external probe by itself as soon as one is plugged in.
        /// </summary>
        public static bool IsAutoExtRefSource { get; set; }

        /// <summary>
        /// The decimals kept in the host profile (set remotely), or the default.
        /// </summary>
        private static int Load(string name, int defaultValue)
        {
            int value;
            return int.TryParse(DRADETOHost.Get(name), out value) ? value : defaultValue;
        }
    }
}
