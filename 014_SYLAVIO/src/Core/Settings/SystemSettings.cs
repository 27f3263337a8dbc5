namespace SYLAVIO.Core.Settings
{
    /// <summary>
    /// Settings of the whole instrument.
    /// </summary>
    public static class SystemSettings
    {
        /// <summary>
        /// Number of the last backup of the rolled-over notification log.
        /// </summary>
        public static int NotificationRollBackupIndex { get; set; }

        /// <summary>
        /// The controller ramps no faster than the set rate (TEMPerature:SLEW, kept in the host profile).
        /// </summary>
        public static bool SlewRateLimit
        {
            get { return DRADETOHost.Get("ControllerSlewLimited") == bool.TrueString; }
        }
    }
}
