namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A resistance thermometer on the official curve BaseSensorName with its own R0.
    /// </summary>
    public class RTDSensor : TemperatureSensorInfo
    {
        public string BaseSensorName { get; set; }
        public double R0 { get; set; }
    }
}
