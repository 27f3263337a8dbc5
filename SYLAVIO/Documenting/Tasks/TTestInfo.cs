using SelreFen.Application.Core;
using SYLAVIO.Documenting.Serialization.DITasks;

namespace SYLAVIO.Documenting.Tasks
{
    /// <summary>
    /// The conditions of a task's test: room temperature and humidity, the process setting and
    /// the standard's settings. DITestInfo is the stored form; the implicit operators convert
    /// between the two and map null to null.
    /// </summary>
    public class TTestInfo
    {
        public TTestInfo(double temperature, Unit temperatureUnit, double humidity, TProcessSetting processSetting, TStandardSettings standardSettings)
        {
            Temperature = temperature;
            TemperatureUnit = temperatureUnit;
            Humidity = humidity;
            ProcessSetting = processSetting;
            StandardSettings = standardSettings;
        }

        /// <summary>
        /// A unit id the program does not know is read as °C.
        /// </summary>
        public TTestInfo(DITestInfo testInfo)
            : this(testInfo.Temperature, Units.GetUnitById(testInfo.TemperatureUnitId) ?? SelreFen.Application.Core.TemperatureUnit.C,
                  testInfo.Humidity, new TProcessSetting(testInfo.Repeats), testInfo.StandardSettings)
        {
        }

        #region Properties
        public double Temperature { get; set; }

        public Unit TemperatureUnit { get; set; }

        /// <summary>
        /// %RH
        /// </summary>
        public double Humidity { get; set; }

        public TProcessSetting ProcessSetting { get; set; }

        public TStandardSettings StandardSettings { get; set; }
        #endregion

        public static implicit operator DITestInfo(TTestInfo testInfo)
        {
            return testInfo != null ? new DITestInfo(testInfo) : null;
        }

        public static implicit operator TTestInfo(DITestInfo testInfo)
        {
            return testInfo != null ? new TTestInfo(testInfo) : null;
        }
    }
}
