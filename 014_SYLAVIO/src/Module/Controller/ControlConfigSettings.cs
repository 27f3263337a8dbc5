namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// Settings of the temperature control.
    /// </summary>
    public static class ControlConfigSettings
    {
        static ControlConfigSettings()
        {
            ControlResolution = 2;
            ExternalResolution = 3;
            IsAutoExtRefSource = false;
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
        /// Controls on the external probe by itself as soon as one is plugged in.
        /// </summary>
        public static bool IsAutoExtRefSource { get; set; }
    }
}
