namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// What an electrical channel is set up to do.
    /// </summary>
    public enum ElectricalChannelItem
    {
        /// <summary>nothing</summary>
        无效 = 0,
        /// <summary>voltage input</summary>
        电压接收,
        /// <summary>current input</summary>
        电流接收,
        /// <summary>millivolt measurement</summary>
        电压测MV,
        /// <summary>thermocouple</summary>
        热电偶,
        /// <summary>resistance thermometer</summary>
        热电阻,
        /// <summary>resistance measurement</summary>
        热电阻测量,
        /// <summary>change-over switch</summary>
        转换开关,
        /// <summary>HART measurement and control</summary>
        HART测控,
        /// <summary>voltage output</summary>
        电压输出,
        /// <summary>current output</summary>
        电流输出,
        /// <summary>switch contact measurement</summary>
        开关量测量,
        /// <summary>current measurement in mA</summary>
        电流测MA,
        /// <summary>switch output</summary>
        开关量输出,
        /// <summary>switch with resistance thermometer</summary>
        开关RTD,
        /// <summary>switch with thermocouple</summary>
        开关TC,
        /// <summary>three-wire resistance</summary>
        TH3,
        /// <summary>four-wire resistance</summary>
        TH4,
        /// <summary>four-wire resistance, current reversed</summary>
        TH4_REV,

        /// <summary>the names the remote interface uses</summary>
        R = 热电阻测量,
        TC = 热电偶,
        Voltage = 电压接收,
        Switch = 开关量测量,
        HART = HART测控,

        /// <summary>the default choice of a logging channel: nothing</summary>
        na300 = 无效
    }
}
