using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// Channel A measuring a HART transmitter: its loop current and, once connected, the
    /// device's variables.
    /// </summary>
    public class ElectricalHartChannel : ElectricalChannel
    {
        internal ElectricalHartChannel(ChannelGroup group)
            : base(ElectricalChannelItem.HART测控, group, 0.01)
        {
        }

        /// <summary>
        /// A HART device is connected on the loop.
        /// </summary>
        public bool IsHartConnected { get; internal set; }
    }
}
