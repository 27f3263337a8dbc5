/*
 * Describes a millivolt channel's parameters, picking its channel code from the electricity
 * category and the channel group, and building new instances that keep the wire.
 */
using System.Reflection;
using System.Windows.Forms;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.Module.Electric.Physicals;
using SYLAVIO.Module.Electric.Utils;
using SYLAVIO.Resources;
using SYLAVIO.SDCControls;
using SYLAVIO.SDCore;
using SelreFen.IO.Profile;

namespace SYLAVIO.Module.Electric.Parameters
{
    [iProfileContract()]
    public class mVParams : ElectricChannelParams
    {
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // Normal category uses the ProNorm codes and any other category uses the Aux
                // codes; CHA maps to the plain code and every other group to the B variant.
                if (Electricity.Entity.Category == ElectricCategory.Normal)
                    return Group == ChannelGroup.CHA ? UFA.ProNorm.UFAElectricalChannelCode.mV : UFA.ProNorm.UFAElectricalChannelCode.mVB;
				else
					return Group == ChannelGroup.CHA ? UFA.Aux.UFAElectricalChannelCode.AUX_mV : UFA.Aux.UFAElectricalChannelCode.AUX_mVB;
            }
        }
        public mVParams(ChannelGroup group, Wires wire)
            : base(group, wire)
        {
        }

        public override ElectricChannelParams Clone()
        {
            // The new instance is built from Group and Wire alone.
            return new mVParams(Group, Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup group)
        {
            // Keeps the wire but takes the group from the caller.
            return new mVParams(group, Wire);
        }
    }
}
