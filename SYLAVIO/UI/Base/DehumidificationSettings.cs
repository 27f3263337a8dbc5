using System.IO;

using Newtonsoft.Json.Linq;

using SYLAVIO.Core;

namespace SYLAVIO.UI.Base
{
    /// <summary>
    /// 除湿参数, kept in FILEPATH: the temperature (°C) the block is heated to and the time
    /// (minutes) it is held there.
    /// </summary>
    public static class DehumidificationSettings
    {
        internal static readonly string FILEPATH = Path.Combine(FilePath.Profiles, "DehumidificationSettings.json");

        public const double DEFAULT_TEMPERATURE = 110;
        public const int DEFAULT_TIME = 30;

        private static double temperature;
        private static int time;

        static DehumidificationSettings()
        {
            Load();
        }

        public static double Temperature
        {
            get { return temperature; }
            set { temperature = value; Save(); }
        }

        public static int Time
        {
            get { return time; }
            set { time = value; Save(); }
        }

        /// <summary>
        /// Reads the file again, so a changed file counts from the next test on.
        /// </summary>
        public static void Load()
        {
            temperature = DEFAULT_TEMPERATURE;
            time = DEFAULT_TIME;
            if (File.Exists(FILEPATH))
            {
                JObject settings = JObject.Parse(File.ReadAllText(FILEPATH));
                temperature = (double)settings["Temperature"];
                time = (int)settings["Time"];
            }
        }

        public static void FactoryRestore()
        {
            temperature = DEFAULT_TEMPERATURE;
            time = DEFAULT_TIME;
            Save();
        }

        private static void Save()
        {
            JObject settings = new JObject();
            settings["Temperature"] = temperature;
            settings["Time"] = time;
            File.WriteAllText(FILEPATH, settings.ToString());
        }
    }
}
