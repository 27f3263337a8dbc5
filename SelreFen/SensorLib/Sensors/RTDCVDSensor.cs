namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A resistance thermometer with its own Callendar–Van Dusen coefficients and limits.
    /// </summary>
    public class RTDCVDSensor : TemperatureSensorInfo
    {
        public double R0 { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double eMin { get; set; }
        public double eMax { get; set; }
    }
}
