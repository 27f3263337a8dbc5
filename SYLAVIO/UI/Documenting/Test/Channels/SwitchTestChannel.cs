using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;

namespace SYLAVIO.UI.Documenting.Test.Channels
{
    /// <summary>
    /// A switch contact of the unit under test on a switch input of the electrical module; the
    /// input is put in use (dry contact, three wires) when the channel is made.
    /// </summary>
    public class SwitchTestChannel
    {
        public SwitchTestChannel(TRunningInfo runningInfo, ElectricalChannel channel)
        {
            RunningInfo = runningInfo;
            Channel = channel;
            Electricity.Entity.LoadChannels(channel, new SwitchParams(channel.IsInCHAGroup ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Three, SwitchCategory.DryContact));
        }

        public TRunningInfo RunningInfo { get; private set; }

        public ElectricalChannel Channel { get; private set; }

        public string PVText
        {
            get { return Channel.PVText; }
        }
    }
}
