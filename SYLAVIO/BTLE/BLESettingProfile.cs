using System.Collections.Generic;
using System.IO;
using SYLAVIO.Core;
using SelreFen.IO.Profile;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The BLE module's settings: the name it advertises, whether it is on, the packet size and pause of
    /// the data sent to the app, the live-data interval, and the module commands BLE.BLEConfig sends (whole
    /// command lines, e.g. "SR,32008000"). Kept as Name=Value lines in BLESettingProfile.txt of the profiles
    /// folder; a key not in the file has its factory value.
    /// </summary>
    public static class BLESettingProfile
    {
        private static readonly NameValueProfile profile = new NameValueProfile(() => FileName);

        /// <summary>
        /// The factory values.
        /// </summary>
        private static readonly Dictionary<string, string> factory = new Dictionary<string, string>()
        {
            {"Name", "SYLAVIO"},
            {"Enable", "1"},
            {"SNFriendlyEnabled", "0"},
            {"PackSize", "20"},
            {"PackIntervalMillisecond", "20"},
            {"TimeIntervalLivedataMillisecond", "1000"},
            {"ST", "ST,0010,0000,0064"},
            {"SR", "SR,32008000"},
            {"SS", "SS,C0000001"},
            {"SE", "SE,1"},
            {"PZ", "PZ"},
            {"PS", "PS,BF3FBD80063F11E59E690002A5D5C500"},
            {"PC_1", "PC,BF3FBD80063F11E59E690002A5D5C501,1A,14"},
            {"PC_2", "PC,BF3FBD80063F11E59E690002A5D5C502,12,14"},
            {"PC_3", "PC,BF3FBD80063F11E59E690002A5D5C503,0A,14"},
            {"PC_4", "PC,BF3FBD80063F11E59E690002A5D5C504,02,14"},
            {"SUW_1", "SUW,BF3FBD80063F11E59E690002A5D5C501,00"},
            {"SUW_2", "SUW,BF3FBD80063F11E59E690002A5D5C502,00"},
            {"SUW_3", "SUW,BF3FBD80063F11E59E690002A5D5C503,00"},
            {"SUW_4", "SUW,BF3FBD80063F11E59E690002A5D5C504,00"}
        };

        private static string FileName
        {
            get { return Path.Combine(FilePath.Profiles, "BLESettingProfile.txt"); }
        }

        public static string Name { get { return Get("Name"); } }
        public static bool Enabled { get { return Get("Enable") == "1"; } }
        public static bool SNFriendlyEnabled { get { return Get("SNFriendlyEnabled") == "1"; } }
        public static int PackSize { get { return int.Parse(Get("PackSize")); } set { Set("PackSize", value.ToString()); } }
        public static int PackIntervalMillisecond { get { return int.Parse(Get("PackIntervalMillisecond")); } }
        public static int TimeIntervalLivedataMillisecond { get { return int.Parse(Get("TimeIntervalLivedataMillisecond")); } set { Set("TimeIntervalLivedataMillisecond", value.ToString()); } }
        public static string ST { get { return Get("ST"); } }
        public static string SR { get { return Get("SR"); } }
        public static string SS { get { return Get("SS"); } }
        public static string SE { get { return Get("SE"); } }
        public static string PZ { get { return Get("PZ"); } }
        public static string PS { get { return Get("PS"); } }
        public static string PC_1 { get { return Get("PC_1"); } }
        public static string PC_2 { get { return Get("PC_2"); } }
        public static string PC_3 { get { return Get("PC_3"); } }
        public static string PC_4 { get { return Get("PC_4"); } }
        public static string SUW_1 { get { return Get("SUW_1"); } }
        public static string SUW_2 { get { return Get("SUW_2"); } }
        public static string SUW_3 { get { return Get("SUW_3"); } }
        public static string SUW_4 { get { return Get("SUW_4"); } }

        /// <summary>
        /// The command that sets the advertised name.
        /// </summary>
        public static string SN { get { return "SN," + Name; } }

        /// <summary>
        /// The command that sets the advertised name with the end of the module's address appended.
        /// </summary>
        public static string SN_Friendly { get { return "S-," + Name; } }

        /// <summary>
        /// The value of a key (a name of the factory list), from the file or the factory value.
        /// </summary>
        public static string Get(string key)
        {
            return profile.Get(key) ?? factory[key];
        }

        /// <summary>
        /// Keeps the value of a key in the file.
        /// </summary>
        public static void Set(string key, string value)
        {
            profile.Set(key, value);
        }
    }
}
