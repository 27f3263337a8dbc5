using System;
using System.IO;
using Newtonsoft.Json.Linq;
using SYLAVIO.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.PRTS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace SYLAVIO.Apps.ThermalCalculator
{
    /// <summary>
    /// The calculator's conversion type (0 = TC, 1 = RTD) and sensor, kept in a settings file;
    /// every change is written at once.
    /// </summary>
    public static class ThermalSettings
    {
        #region Members
        internal static readonly string FILEPATH = Path.Combine(Path.Combine(Path.Combine(FilePath.Profiles, "Applications"), "ThermalCalculator"), "ThermalSettings.json");
        private static int _iSensorType = 1;
        private static string _sensorName = RTD.Pt100_385.Name;
        #endregion

        /// <summary>
        /// Reads the settings file; without one (or with a broken one) the factory values stay.
        /// </summary>
        static ThermalSettings()
        {
            try
            {
                JObject settings = JObject.Parse(File.ReadAllText(FILEPATH));
                _iSensorType = (int)settings["iSensorType"];
                _sensorName = (string)settings["SensorName"];
            }
            catch
            {
            }
        }

        #region Properties
        public static int iSensorType
        {
            get { return _iSensorType; }
            set
            {
                _iSensorType = value;
                Save();
            }
        }

        public static string SensorName
        {
            get { return _sensorName; }
            set
            {
                _sensorName = value;
                Save();
            }
        }
        #endregion

        #region Methods
        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FILEPATH));
            JObject settings = new JObject();
            settings["iSensorType"] = _iSensorType;
            settings["SensorName"] = _sensorName;
            File.WriteAllText(FILEPATH, settings.ToString());
        }

        /// <summary>
        /// The sensor named SensorName: a thermocouple type for TC; for RTD an official curve or
        /// a user sensor of the sensor library. A name not found gives the type's default
        /// sensor (TC K, Pt100_385), never null.
        /// </summary>
        public static TemperatureSensor GetSensor()
        {
            if (iSensorType == 0)
            {
                foreach (TC tc in TC.InnerTCs)
                {
                    if (tc.IsTemperatureConvertible && tc.Name == SensorName)
                        return tc;
                }
                return TC.K;
            }
            TemperatureSensor sensor = RTD.GetRTDByOfficialName(SensorName, false);
            if (sensor != null)
                return sensor;
            foreach (TemperatureSensorInfo info in TableUUTSensor.GetSensorInfo())
            {
                if (info.Name == SensorName && (sensor = CreateSensor(info)) != null)
                    return sensor;
            }
            return RTD.Pt100_385;
        }

        /// <summary>
        /// The sensor a stored user sensor describes, as SensorSelectForm builds it; null for a
        /// kind it does not list.
        /// </summary>
        private static TemperatureSensor CreateSensor(TemperatureSensorInfo info)
        {
            string id = info.Id.ToString();
            switch (info.Type)
            {
                case SensorType.RTDCVD:
                    RTDCVDSensor cvd = (RTDCVDSensor)info;
                    return new CVDEquation(id, cvd.SN, cvd.Name, cvd.Name, cvd.TemperatureUnitId, cvd.R0, cvd.A, cvd.B, cvd.C, cvd.eMin, cvd.eMax, cvd.TMin, cvd.TMax);
                case SensorType.RTDCurve:
                    RTDSensor rtd = (RTDSensor)info;
                    return new RTD(RTD.GetRTDByOfficialName(rtd.BaseSensorName, false), rtd.R0, rtd.Name, id, rtd.SN, true);
                case SensorType.ULNTCSL:
                    NTCSensor ntc = (NTCSensor)info;
                    return new NTC(id, ntc.SN, ntc.Name, ntc.Name, ntc.TemperatureUnitId, ntc.TMin, ntc.TMax, ntc.Rn, ntc.Tn, ntc.B);
                case SensorType.SteinhartHart2:
                    NTC_SH2Sensor sh2 = (NTC_SH2Sensor)info;
                    return new NTC_Steinhart_Hart2(id, sh2.SN, sh2.Name, sh2.Name, sh2.TemperatureUnitId, sh2.TMin, sh2.TMax, sh2.a, sh2.b, sh2.c);
                case SensorType.WZPRTS:
                    SPRTSensor sprt = (SPRTSensor)info;
                    return new SPRT(id, sprt.SN, sprt.Name, sprt.Name, sprt.TemperatureUnitId, sprt.TMin, sprt.TMax, sprt.Rtp, sprt.W660_323,
                                    sprt.a, sprt.b, sprt.c, sprt.d, sprt.a4, sprt.b4, (SPRT_LR_Type)sprt.LRType, (SPRT_HR_Type)sprt.HRType);
                default:
                    return null;
            }
        }
        #endregion
    }
}
