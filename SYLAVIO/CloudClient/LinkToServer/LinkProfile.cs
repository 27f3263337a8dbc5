using System.Configuration;
using System.Globalization;
using SYLAVIO.Core;
using SelreFen.IO.Profile;

namespace SYLAVIO.CloudClient.LinkToServer
{
    /// <summary>
    /// Settings of the cloud link, kept as Name=Value lines in LinkProfile.txt of the profiles
    /// folder. A value not in the file comes from the program's appSettings (CloudLink*, MqttBroker*),
    /// else from the default here.
    /// </summary>
    public static class LinkProfile
    {
        private static readonly NameValueProfile profile = new NameValueProfile(() => FileName);

        private static string FileName
        {
            get { return string.Format(@"{0}\LinkProfile.txt", FilePath.Profiles); }
        }

        /// <summary>
        /// The link is started with the program.
        /// </summary>
        public static bool Enabled
        {
            get { return Get("Enabled", "CloudLinkEnabled", bool.TrueString) != bool.FalseString; }
            set { Set("Enabled", value.ToString()); }
        }

        public static string BrokerHost
        {
            get { return Get("BrokerHost", "MqttBrokerHost", "127.0.0.1"); }
            set { Set("BrokerHost", value); }
        }

        public static int BrokerPort
        {
            get { return int.Parse(Get("BrokerPort", "MqttBrokerPort", "1883"), CultureInfo.InvariantCulture); }
            set { Set("BrokerPort", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static string Username
        {
            get { return Get("Username", "MqttBrokerUsername", string.Empty); }
            set { Set("Username", value); }
        }

        public static string Password
        {
            get { return Get("Password", "MqttBrokerPassword", string.Empty); }
            set { Set("Password", value); }
        }

        /// <summary>
        /// The device type in the topics (DEV/{type}/...).
        /// </summary>
        public static string DeviceType
        {
            get { return Get("DeviceType", "CloudLinkDeviceType", "SYLAVIO"); }
            set { Set("DeviceType", value); }
        }

        /// <summary>
        /// Milliseconds between two live-data records.
        /// </summary>
        public static int Interval
        {
            get { return int.Parse(Get("Interval", "CloudLinkInterval", "1000"), CultureInfo.InvariantCulture); }
            set { Set("Interval", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The link writes what it does to the program's log.
        /// </summary>
        public static bool LogEnable
        {
            get { return Get("LogEnable", "CloudLinkLogEnable", bool.FalseString) == bool.TrueString; }
            set { Set("LogEnable", value.ToString()); }
        }

        private static string Get(string name, string appSetting, string defaultValue)
        {
            return profile.Get(name) ?? ConfigurationManager.AppSettings[appSetting] ?? defaultValue;
        }

        private static void Set(string name, string value)
        {
            profile.Set(name, value ?? string.Empty);
        }
    }
}
