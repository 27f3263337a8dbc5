namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A thermistor after the Steinhart–Hart equation 1/T = a + b·ln R + c·(ln R)³.
    /// </summary>
    public class NTC_SH2Sensor : TemperatureSensorInfo
    {
        public double a { get; set; }
        public double b { get; set; }
        public double c { get; set; }
    }
}
