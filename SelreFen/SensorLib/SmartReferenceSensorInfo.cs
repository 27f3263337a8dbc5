namespace SelreFen.SensorLib
{
    /// <summary>
    /// The data a smart reference probe keeps in itself: SensorType 1 is a CVD probe (R0_Rtp is
    /// R0, A..C its coefficients), 2 an SPRT (R0_Rtp is Rtp, with W660_323, a..d, a4, b4 and the
    /// sub-range types). Temperatures in °C.
    /// </summary>
    public class SmartReferenceSensorInfo
    {
        public string Name { get; set; }
        public string SN { get; set; }
        public byte SensorType { get; set; }
        public float TMin { get; set; }
        public float TMax { get; set; }
        public double R0_Rtp { get; set; }
        public double W660_323 { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double D { get; set; }
        public double A4 { get; set; }
        public double B4 { get; set; }
        public byte HRType { get; set; }
        public byte LRType { get; set; }
    }
}
