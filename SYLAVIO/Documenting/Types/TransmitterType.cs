/*
 * Lists the transmitter kinds as fixed integer values, with the analog kind as zero.
 */
namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// 变送器类型（模拟/电流数字/电压数字/频率数字）
    /// </summary>
    public enum TransmitterType
    {
        Analog = 0,
        CurrentDigital = 1,
        VoltageDigital = 2,
        FrequencyDigital = 3
    }
}
