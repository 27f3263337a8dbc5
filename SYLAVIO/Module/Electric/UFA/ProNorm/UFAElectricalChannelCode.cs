using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Module.Electric.UFA.ProNorm
{
    /// <summary>
    /// Channel codes of the normal electrical module.
    /// </summary>
    public static class UFAElectricalChannelCode
    {
        public const ElectricalChannelCode mV = ElectricalChannelCode.mV;
        public const ElectricalChannelCode mVB = ElectricalChannelCode.mVB;
    }
}
