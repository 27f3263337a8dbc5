using System.Globalization;
using SelreFen.IO.Profile;

namespace SYLAVIO.Core.Snapshot
{
    /// <summary>
    /// The snapshot settings, kept as Name=Value lines in Snapshot.txt of the profiles folder. A
    /// change is saved at once and a read looks at the file, so a deleted file (factory restore)
    /// gives the defaults.
    /// </summary>
    public static class SnapshotProfile
    {
        private static readonly NameValueProfile profile = new NameValueProfile(() => FileName);

        private static string FileName
        {
            get { return string.Format(@"{0}\Snapshot.txt", FilePath.Profiles); }
        }

        /// <summary>
        /// The snapshot key saves the screen; off by default.
        /// </summary>
        public static bool Enabled
        {
            get { return Get("Enabled") == bool.TrueString; }
            set { Set("Enabled", value.ToString()); }
        }

        /// <summary>
        /// 0 the SD card (default), 1 the USB disk.
        /// </summary>
        public static int StoragePathIdx
        {
            get { return GetInt("StoragePathIdx", 0); }
            set { Set("StoragePathIdx", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The most images the SD card keeps; 100 by default.
        /// </summary>
        public static int StorageCapacity
        {
            get { return GetInt("StorageCapacity", 100); }
            set { Set("StorageCapacity", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Put before the time or number of each file name; empty by default.
        /// </summary>
        public static string FilePrefix
        {
            get { return Get("FilePrefix") ?? string.Empty; }
            set { Set("FilePrefix", value ?? string.Empty); }
        }

        /// <summary>
        /// 0 names the files by the time (default), 1 by a running number.
        /// </summary>
        public static int FileNameIdx
        {
            get { return GetInt("FileNameIdx", 0); }
            set { Set("FileNameIdx", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The number the next numbered file gets; 1 by default.
        /// </summary>
        public static int StartIdx
        {
            get { return GetInt("StartIdx", 1); }
            set { Set("StartIdx", value.ToString(CultureInfo.InvariantCulture)); }
        }

        private static int GetInt(string name, int defaultValue)
        {
            int value;
            return int.TryParse(Get(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The value in the file, or null.
        /// </summary>
        private static string Get(string name)
        {
            return profile.Get(name);
        }

        private static void Set(string name, string value)
        {
            profile.Set(name, value);
        }
    }
}
