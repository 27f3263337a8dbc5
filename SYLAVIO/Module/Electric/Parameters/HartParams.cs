/*
 * Describes a HART electric channel whose channel code comes from its group, and which can be
 * cloned into a new instance carrying the same group and wire.
 */
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Conversion;
using SelreFen.IO.Profile;

namespace SYLAVIO.Module.Electric.Parameters
{
    [iProfileContract]
    public class HartParams : ElectricChannelParams
    {
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // CHA maps to AI1_HART; every other group value falls through to AI2_HART.
                return Group == ChannelGroup.CHA ? ElectricalChannelCode.AI1_HART : ElectricalChannelCode.AI2_HART;
            }
        }

        public HartParams(ChannelGroup group, Wires wire)
            : base(group, wire)
        {
        }

        public override ElectricChannelParams Clone()
        {
            // The copy is built from Group and Wire alone, via the constructor.
            return new HartParams(this.Group, this.Wire);
        }
    }
}
