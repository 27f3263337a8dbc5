namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// The code that selects a measuring function of the electrical module.
    /// </summary>
    public enum ElectricalChannelCode : byte
    {
        None = 0,
        CHA_mAParams = 0x11,
        CHB_mAParams = 0x12,
        mV = 0x21,
        mVB = 0x22,
        AUX_mV = 0x31,
        AUX_mVB = 0x32,
        AI1_HART = 0x41,
        AI2_HART = 0x42,
        CHA_Switch = 0x51,
        CHB_Switch = 0x52,
        CHA_TC = 0x61,
        CHB_TC = 0x62,
        CHA_RTD = 0x71,
        CHB_RTD = 0x72,
        CHA_Volt = 0x81,
        CHB_Volt = 0x82
    }
}
