using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The electrical measuring module with its two channels, A (CH1) and B (CH2).
    /// </summary>
    public class Electricity
    {
        private static readonly object creating = new object();
        private static Electricity entity;

        private readonly object sync = new object();
        private ElectricalChannel cha;
        private ElectricalChannel chb;
        private readonly CJCChannel cjca = new CJCChannel("CJCA");
        private readonly CJCChannel cjcb = new CJCChannel("CJCB");

        public static Electricity Entity
        {
            get
            {
                lock (creating)
                {
                    if (entity == null)
                        entity = new Electricity();
                    return entity;
                }
            }
        }

        /// <summary>
        /// The instrument has the module.
        /// </summary>
        public static bool Enabled
        {
            get { return DRADETOHost.ElectricEnable; }
        }

        private Electricity()
        {
            cha = ElectricalChannel.CHA_None;
            chb = ElectricalChannel.CHB_None;
        }

        /// <summary>
        /// The channel in use on side A; never null.
        /// </summary>
        public ElectricalChannel CHA
        {
            get { lock (sync) return cha; }
        }

        public ElectricalChannel CHB
        {
            get { lock (sync) return chb; }
        }

        /// <summary>
        /// The cold-junction sensors of channel groups A and B.
        /// </summary>
        public CJCChannel CJCA
        {
            get { return cjca; }
        }

        public CJCChannel CJCB
        {
            get { return cjcb; }
        }

        /// <summary>
        /// The 24 V loop supply output is on.
        /// </summary>
        public bool Supply24VEnabled { get; set; }

        /// <summary>
        /// The module is fitted and answers.
        /// </summary>
        public bool IsOnline
        {
            get { return Enabled && DeviceSettings.GetBool("Electric", "Online", true) && ElectricBoard.Powered; }
        }

        public ElectricCategory Category
        {
            get
            {
                return string.Equals(ElectricBoard.Category, "Aux", System.StringComparison.OrdinalIgnoreCase)
                    ? ElectricCategory.Aux : ElectricCategory.Normal;
            }
        }

        /// <summary>
        /// The module's supply; while it is off the module does not answer.
        /// </summary>
        public bool PowerEnabled
        {
            get { return ElectricBoard.Powered; }
            set { ElectricBoard.Powered = value; }
        }

        /// <summary>
        /// Sends a service command line ("R:SN", "W:TAG=x" ...) to the module: its answer, "ERR"
        /// for a command it does not know, null while it does not answer.
        /// </summary>
        public string SendCommand(string command)
        {
            return IsOnline ? ElectricBoard.Request(command) : null;
        }

        /// <summary>
        /// Puts a channel in use on its side with the given setup; false while the module does
        /// not answer.
        /// </summary>
        public bool LoadChannels(ElectricalChannel channel, ElectricChannelParams param)
        {
            if (!IsOnline || channel == null)
                return false;
            lock (sync)
            {
                channel.ChannelParams = param;
                if (channel.IsInCHAGroup)
                    cha = channel;
                else
                    chb = channel;
            }
            return true;
        }
    }
}
