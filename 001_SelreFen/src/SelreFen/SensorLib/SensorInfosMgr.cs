namespace SelreFen.SensorLib
{
    /// <summary>
    /// The headers that sensor lists show before the names of the user sensors of each kind.
    /// </summary>
    public static class SensorInfosMgr
    {
        public static readonly string SmartCVDHead = "Smart CVD";
        public static readonly string CVDHead = "CVD";
        public static readonly string RTDHead = "RTD";
        public static readonly string NTCHead = "NTC";
        public static readonly string SmartSPRTHead = "Smart SPRT";
        public static readonly string SPRTHead = "SPRT";
    }
}
