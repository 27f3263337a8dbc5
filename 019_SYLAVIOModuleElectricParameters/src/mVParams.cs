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
                // Category is read on every get, so the code can change without this object
                // changing; any category other than Normal yields the AUX codes.
                if (Electricity.Entity.Category == ElectricCategory.Normal)
                    return IsCHAGroup == ChannelGroup.CHA ? UFA.ProNorm.UFAElectricalChannelCode.mV : UFA.ProNorm.UFAElectricalChannelCode.mVB;
				else
					return IsCHAGroup == ChannelGroup.CHA ? UFA.Aux.UFAElectricalChannelCode.AUX_mV : UFA.Aux.UFAElectricalChannelCode.AUX_mVB;
            }
        }
        public mVParams(ChannelGroup ischaGroup, Wires wire)
            : base(ischaGroup, wire)
        {
        }

        public override ElectricChannelParams Clone()
        {
            // Only the group and wire are carried over.
            return new mVParams(IsCHAGroup, Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            // Keeps the wire; only the group changes.
            return new mVParams(isCHAGroup, Wire);
        }
    }
}
