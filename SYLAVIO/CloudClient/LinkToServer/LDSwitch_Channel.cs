/*
 * Builds a protobuf snapshot of a switch channel from an ElectricalChannel. It copies the name and
 * the current switch status, then fills one or two switch-value entries depending on how many
 * actions the channel reports. Each entry takes its action's status, value and unit id, with the
 * decimal count from Controller.Entity.Decimals.
 */
using System;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Controller;
using SYLAVIO.Core.Module;
using System.Diagnostics;
using ProtoBuf;

namespace SYLAVIO.CloudClient.LinkToServer
{
    [ProtoContract]
    public class LDSwitch_Channel : LDBaseChannel
    {
        [ProtoMember(1, IsRequired = true)]
        public SwitchStatus Current_Status { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public LDSwitch_Value SwitchValue1 { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public LDSwitch_Value SwitchValue2 { get; set; }

        public LDSwitch_Channel(ElectricalChannel channel)
            : base(channel)
        {
            ChannelType = LinkToServer.ChannelType.Switch;
            this.Name = channel.Name;

            // Callers must pass a SwitchChannel: the as-cast gives null for any other type, and
            // the next line dereferences it.
            SwitchChannel switchChannel = channel as SwitchChannel;
            this.Current_Status = switchChannel.SwitchStatus;
            // For any count other than 1 or 2, both SwitchValue properties stay null.
            switch (switchChannel.GetSwitchValueCount())
            {
                case 1:
                    this.SwitchValue1 = new LDSwitch_Value();
                    this.SwitchValue1.Status = switchChannel.GetSwitchActionFirst().Status;
                    this.SwitchValue1.Value = switchChannel.GetSwitchActionFirst().Value;
                    this.SwitchValue1.UnitId = switchChannel.GetSwitchActionFirst().Unit.Id;
                    // The decimal count is the controller-wide setting, not a property of the
                    // action.
                    this.SwitchValue1.Decimal = Controller.Entity.Decimals;
                    break;
                case 2:
                    this.SwitchValue1 = new LDSwitch_Value();
                    this.SwitchValue1.Status = switchChannel.GetSwitchActionFirst().Status;
                    this.SwitchValue1.Value = switchChannel.GetSwitchActionFirst().Value;
                    this.SwitchValue1.UnitId = switchChannel.GetSwitchActionFirst().Unit.Id;
                    this.SwitchValue1.Decimal = Controller.Entity.Decimals;

                    // The second entry is built only when the channel reports two actions, after
                    // the first entry is filled exactly as in case 1.
                    this.SwitchValue2 = new LDSwitch_Value();
                    this.SwitchValue2.Status = switchChannel.GetSwitchActionSecond().Status;
                    this.SwitchValue2.Value = switchChannel.GetSwitchActionSecond().Value;
                    this.SwitchValue2.UnitId = switchChannel.GetSwitchActionSecond().Unit.Id;
                    this.SwitchValue2.Decimal = Controller.Entity.Decimals;
                    break;
            }

        }
    }
}
