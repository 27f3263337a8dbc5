using SYLAVIO.Core.Settings;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// Which calibration record the controller uses, kept in the host profile.
    /// </summary>
    public static class ControllerCalibrationSetting
    {
        /// <summary>
        /// The row of the record in use; 0 for the factory record.
        /// </summary>
        public static int UsedCalibrationRowid
        {
            get
            {
                int rowid;
                return int.TryParse(DRADETOHost.Get("UsedCalibrationRowid"), out rowid) ? rowid : 0;
            }
            set { DRADETOHost.Set("UsedCalibrationRowid", value.ToString()); }
        }

        /// <summary>
        /// The controller uses a user's calibration.
        /// </summary>
        public static bool UserCalibrated
        {
            get { return DRADETOHost.Get("UserCalibrated") == bool.TrueString; }
            set { DRADETOHost.Set("UserCalibrated", value.ToString()); }
        }
    }
}
