/*
 * Describes a milliamp channel parameter set for one channel group and wiring, mapping the group
 * to a channel code and rebuilding itself through the constructor when cloned or copied.
 */
using SYLAVIO.Module.Electric.Enums;
using SelreFen.IO.Profile;

namespace SYLAVIO.Module.Electric.Parameters
{
	#region Class Definition

	[iProfileContract]
	public class mAParams : ElectricChannelParams
	{
		#region Construction

        public mAParams(ChannelGroup group, Wires wire)
            : base(group, wire)
        {
        }

		#endregion Construction

		#region Properties  

        public override ElectricalChannelCode ChannelCode
         {
            get
            {
                // Only CHA maps to the CHA code; every other group falls through to the CHB code.
                return Group == ChannelGroup.CHA
                    ? ElectricalChannelCode.CHA_mAParams
                    : ElectricalChannelCode.CHB_mAParams;
            }
		}

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// 克隆
		/// </summary>
		/// <returns></returns>
		public override ElectricChannelParams Clone()
		{
            return new mAParams(Group, Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup group)
        {
            // Keeps this wire but takes the given group, so the copy's ChannelCode follows the new
            // group.
            return new mAParams(group, Wire);
        }

		public override string ToString()
		{
			// Fixed text, the same for any group or wire.
			return "(-30 ~ 30)mA";
		}
		#endregion Public Methods
	}

	#endregion Class Definition
}
