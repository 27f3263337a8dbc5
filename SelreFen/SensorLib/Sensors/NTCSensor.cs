namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A thermistor after the β equation: Rn at the rated temperature Tn, and B.
    /// </summary>
    public class NTCSensor : TemperatureSensorInfo
    {
        public double Rn { get; set; }
        public double Tn { get; set; }
        public double B { get; set; }
    }
}
