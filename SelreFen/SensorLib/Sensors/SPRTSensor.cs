namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A standard platinum resistance thermometer after ITS-90: Rtp, W(660.323 °C), the
    /// deviation coefficients and the sub-ranges they belong to.
    /// </summary>
    public class SPRTSensor : TemperatureSensorInfo
    {
        public double Rtp { get; set; }
        public double W660_323 { get; set; }
        public double a { get; set; }
        public double b { get; set; }
        public double c { get; set; }
        public double d { get; set; }
        public double a4 { get; set; }
        public double b4 { get; set; }
        public int LRType { get; set; }
        public int HRType { get; set; }
    }
}
