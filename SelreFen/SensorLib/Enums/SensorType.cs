namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// The kinds of user sensor in the sensor library.
    /// </summary>
    public enum SensorType
    {
        /// <summary>Resistance thermometer with its own Callendar–Van Dusen coefficients.</summary>
        RTDCVD = 0,
        /// <summary>Resistance thermometer on an official curve with its own R0.</summary>
        RTDCurve = 1,
        /// <summary>Thermistor after the β equation.</summary>
        ULNTCSL = 2,
        /// <summary>Thermistor after the IEC equation.</summary>
        ULNTCIEC = 3,
        /// <summary>Thermistor given as a resistance table.</summary>
        NTCCurve = 4,
        /// <summary>Thermistor after the Steinhart–Hart equation.</summary>
        SteinhartHart2 = 5,
        /// <summary>Standard platinum resistance thermometer after ITS-90.</summary>
        WZPRTS = 6,

        /// <summary>The names the remote interface uses.</summary>
        CVD = RTDCVD,
        RTD = RTDCurve,
        NTC = ULNTCSL,
        NTC_SH2 = SteinhartHart2,
        SPRT = WZPRTS
    }
}
