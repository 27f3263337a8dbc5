using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Module.Electric.Parameters
{
    /// <summary>
    /// The setup of a measuring function on one electrical channel.
    /// </summary>
    public abstract class ElectricChannelParams
    {
        protected ElectricChannelParams(ChannelGroup group, Wires wire)
        {
            Group = group;
            Wire = wire;
        }

        /// <summary>
        /// The channel (A or B) the setup is for.
        /// </summary>
        public ChannelGroup Group { get; private set; }

        public Wires Wire { get; private set; }

        /// <summary>
        /// The code the electrical module is given for this setup.
        /// </summary>
        public abstract ElectricalChannelCode ChannelCode { get; }

        public abstract ElectricChannelParams Clone();

        /// <summary>
        /// The same setup for the given channel.
        /// </summary>
        public virtual ElectricChannelParams Copy(ChannelGroup group)
        {
            ElectricChannelParams copy = Clone();
            copy.Group = group;
            return copy;
        }
    }
}
