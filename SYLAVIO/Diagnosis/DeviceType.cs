namespace SYLAVIO.Diagnosis
{
    public enum DeviceType
    {
        /// <summary>
        /// Zero, so the default value of the enum means an unidentified device.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 低温仪器
        /// </summary>
        LowTemperatureDryBlock = 1,
        /// <summary>
        /// 高温仪器
        /// </summary>
        HighTemperatureDryBlock = 2,
    }    
}
