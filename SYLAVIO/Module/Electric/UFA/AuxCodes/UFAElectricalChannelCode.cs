using SYLAVIO.Module.Electric.Enums;

// The folder is not named after the namespace's last part because "Aux" is a reserved file name
// on Windows.
namespace SYLAVIO.Module.Electric.UFA.Aux
{
    /// <summary>
    /// Channel codes of the auxiliary electrical module.
    /// </summary>
    public static class UFAElectricalChannelCode
    {
        public const ElectricalChannelCode AUX_mV = ElectricalChannelCode.AUX_mV;
        public const ElectricalChannelCode AUX_mVB = ElectricalChannelCode.AUX_mVB;
    }
}
