namespace SYLAVIO.CloudClient.LinkToServer
{
    class DevTopics
    {
        /// <summary>
        /// Format slots are filled with string.Format; {0} and {1} must both be supplied.
        /// </summary>
        public static string PUBTopic_LW = "DEV/{0}/LW/{1}";
        public static string PUBTopic_LD = "DEV/{0}/LD/{1}";
        public static string PUBTopic_IO = "DEV/{0}/IO/{1}";

        /// <summary>
        /// This subscription has no placeholder, so it is used as is.
        /// </summary>
        public static string SUBTopic_ESLW = "ES/LW";
        public static string SUBTopic_IO = "SER/DEV/{0}/IO";
        /// <summary>
        /// The server sets the live-data interval (milliseconds, as text) here.
        /// </summary>
        public static string SUBTopic_Interval = "SER/DEV/{0}/LD";
    }
}
