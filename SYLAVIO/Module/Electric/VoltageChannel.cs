using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// An electrical channel reading the voltage output of the unit under test, on the 12 V or the
    /// 30 V range.
    /// </summary>
    public class VoltageChannel : ElectricalChannel
    {
        internal VoltageChannel(ChannelGroup group)
            : base(ElectricalChannelItem.电压接收, group, 0.01)
        {
        }

        /// <summary>
        /// The setup the channel was loaded with (12 V range before any).
        /// </summary>
        public VoltageParams VoltageParams
        {
            get { return ChannelParams as VoltageParams ?? new VoltageParams(IsInCHAGroup ? ChannelGroup.CHA : ChannelGroup.CHB, VoltageType.Volt12); }
        }

        public override bool IsPVOverRange
        {
            get
            {
                double limit = VoltageParams.Type == VoltageType.Volt12 ? 12 : 30;
                double pv = PV;
                return pv < -limit || pv > limit;
            }
        }
    }
}
