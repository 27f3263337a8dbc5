/*
 * Holds a switch channel's setup (group, wiring and contact kind). It gives the channel code, a
 * copy with the same values, and the display name of a contact kind.
 */
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Resources;
using SelreFen.IO.Profile;

namespace SYLAVIO.Module.Electric.Parameters
{
    [iProfileContract]
    public class SwitchParams : ElectricChannelParams
    {
        public SwitchParams(ChannelGroup group, Wires wire, SwitchCategory switchType)
            : base(group, wire)
        {
            SwitchType = switchType;
        }

        /// <summary>
        /// The kind of contact read.
        /// </summary>
        public SwitchCategory SwitchType { get; private set; }

        public override ElectricalChannelCode ChannelCode
        {
            // Any group other than CHA yields the channel B code.
            get { return Group == ChannelGroup.CHA ? ElectricalChannelCode.CHA_Switch : ElectricalChannelCode.CHB_Switch; }
        }

        public override ElectricChannelParams Clone()
        {
            return new SwitchParams(Group, Wire, SwitchType);
        }

        /// <summary>
        /// The shown name of a kind of contact (string key DRADETO_SwitchCategory_&lt;kind&gt;).
        /// </summary>
        public static string GetSwitchTypeName(SwitchCategory type)
        {
            // The key is the fixed prefix plus the enum member's name, so renaming a member
            // changes which string is looked up.
            return StringsManager.GetString("DRADETO_SwitchCategory_" + type);
        }
    }
}
