using Stubs.Devices;
using SelreFen.IO.Profile;

namespace SYLAVIO.Core.Settings
{
    /// <summary>
    /// What this instrument is: the modules it is fitted with, its identity and the features that are
    /// switched on. The host profile is kept as Name=Value lines in DRADETOHost.txt of the profiles folder.
    /// </summary>
    public static class DRADETOHost
    {
        private static readonly NameValueProfile profile = new NameValueProfile(() => FileName);

        private static string FileName
        {
            get { return string.Format(@"{0}\DRADETOHost.txt", FilePath.Profiles); }
        }

        /// <summary>
        /// The electrical measuring module is fitted and its feature is on (default).
        /// </summary>
        public static bool ElectricEnable
        {
            get { return DeviceSettings.GetBool("Electric", "Fitted", true) && Get("ElectricEnable") != bool.FalseString; }
            set { Set("ElectricEnable", value.ToString()); }
        }

        /// <summary>
        /// The instrument's serial number.
        /// </summary>
        public static string SerialNumber
        {
            get { return Get("SerialNumber") ?? string.Empty; }
            set { Set("SerialNumber", value ?? string.Empty); }
        }

        /// <summary>
        /// The HART feature is on (default).
        /// </summary>
        public static bool HARTEnable
        {
            get { return Get("HARTEnable") != bool.FalseString; }
            set { Set("HARTEnable", value.ToString()); }
        }

        /// <summary>
        /// The documenting (task) feature is on (default).
        /// </summary>
        public static bool TASKEnable
        {
            get { return Get("TASKEnable") != bool.FalseString; }
            set { Set("TASKEnable", value.ToString()); }
        }

        /// <summary>
        /// The Wi-Fi feature is on (default).
        /// </summary>
        public static bool WLANEnable
        {
            get { return Get("WLANEnable") != bool.FalseString; }
            set { Set("WLANEnable", value.ToString()); }
        }

        /// <summary>
        /// The BLE feature is on (default).
        /// </summary>
        public static bool BLEEnable
        {
            get { return Get("BLEEnable") != bool.FalseString; }
            set { Set("BLEEnable", value.ToString()); }
        }

        /// <summary>
        /// The value in the file, or null.
        /// </summary>
        public static string Get(string name)
        {
            return profile.Get(name);
        }

        /// <summary>
        /// Keeps a value in the file.
        /// </summary>
        public static void Set(string name, string value)
        {
            profile.Set(name, value);
        }
    }
}
