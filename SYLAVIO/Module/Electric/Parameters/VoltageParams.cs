/*
 * Holds a voltage channel's group and range type and gives its channel code and a copy with the
 * same values. The wiring is always two-wire.
 */
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Module.Electric.Parameters
{
    /// <summary>
    /// The setup of the voltage input: its range.
    /// </summary>
    public class VoltageParams : ElectricChannelParams
    {
        public VoltageParams(ChannelGroup group, VoltageType type)
            : base(group, Wires.Two)
        {
            Type = type;
        }

        public VoltageType Type { get; private set; }

        public override ElectricalChannelCode ChannelCode
        {
            // Any group other than CHA yields the channel B code.
            get { return Group == ChannelGroup.CHA ? ElectricalChannelCode.CHA_Volt : ElectricalChannelCode.CHB_Volt; }
        }

        public override ElectricChannelParams Clone()
        {
            return new VoltageParams(Group, Type);
        }
    }
}
