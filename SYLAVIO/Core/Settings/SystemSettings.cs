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

        /// <summary>
        /// The beeper sounds alarms and errors (default).
        /// </summary>
        public static bool AlarmBeeper
        {
            get { return GetBool("AlarmBeeper", true); }
            set { SetValue("AlarmBeeper", value); }
        }

        /// <summary>
        /// A touch or key clicks (default).
        /// </summary>
        public static bool TouchBeeper
        {
            get { return GetBool("TouchBeeper", true); }
            set { SetValue("TouchBeeper", value); }
        }

        /// <summary>
        /// A reading over its range beeps (default).
        /// </summary>
        public static bool OverRangeBeeper
        {
            get { return GetBool("OverRangeBeeper", true); }
            set { SetValue("OverRangeBeeper", value); }
        }

        /// <summary>
        /// Seconds a reading must stay within StabilityTolerance to count as stable (default 60).
        /// </summary>
        public static double StabilityTime
        {
            get { return GetNumber("StabilityTime", 60); }
            set { SetValue("StabilityTime", value); }
        }

        /// <summary>
        /// The band, in the reading's unit, a stable reading stays within (default 0.1).
        /// </summary>
        public static double StabilityTolerance
        {
            get { return GetNumber("StabilityTolerance", 0.1); }
            set { SetValue("StabilityTolerance", value); }
        }

        /// <summary>
        /// The instrument is taken by a remote client (SYSTem:STATe).
        /// </summary>
        public static bool SystemState
        {
            get { return GetBool("SystemState", false); }
            set { SetValue("SystemState", value); }
        }

        /// <summary>
        /// Editing tasks asks for the password.
        /// </summary>
        public static bool PasswordEnableTask
        {
            get { return GetBool("PasswordEnableTask", false); }
            set { SetValue("PasswordEnableTask", value); }
        }

        /// <summary>
        /// Editing the sensor library asks for the password.
        /// </summary>
        public static bool PasswordEnableSensor
        {
            get { return GetBool("PasswordEnableSensor", false); }
            set { SetValue("PasswordEnableSensor", value); }
        }

        /// <summary>
        /// Minutes without a touch before the screen saver starts; -1 never (default).
        /// </summary>
        public static int ScreenSaverMinutes
        {
            get { return (int)GetNumber("ScreenSaverMinutes", -1); }
            set { SetValue("ScreenSaverMinutes", value); }
        }

        // The settings below are kept in the host profile (DRADETOHost.txt) over a restart.
        private static bool GetBool(string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(DRADETOHost.Get(name), out value) ? value : defaultValue;
        }

        private static double GetNumber(string name, double defaultValue)
        {
            double value;
            return double.TryParse(DRADETOHost.Get(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static void SetValue(string name, object value)
        {
            DRADETOHost.Set(name, System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
