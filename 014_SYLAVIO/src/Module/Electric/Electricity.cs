using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using Stubs.Devices;
using SYLAVIO.Core.ControllerCalibration;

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
        /// The module is fitted and answers.
        /// </summary>
        public bool IsOnline
        {
            get { return Enabled && DeviceSettings.GetBool("Electric", "Online", true); }
        }

        public ElectricCategory Category
        {
            get
            {
                return string.Equals(DeviceSettings.GetString("Electric", "Category", "Normal"), "Aux", System.StringComparison.OrdinalIgnoreCase)
                    ? ElectricCategory.Aux : ElectricCategory.Normal;
            }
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

        #region Calibration

        /// <summary>
        /// Writes the module's calibration table of a channel code: the field table, and for the
        /// factory the factory table too; false while the module does not answer.
        /// </summary>
        public bool SetCalibrationData(byte code, ControllerCalibrationData data, bool factory)
        {
            if (!IsOnline || data == null)
                return false;
            ElectricBoardCalibration.Write(code, data, factory);
            return true;
        }

        /// <summary>
        /// The module's factory or field table of a channel code; null when it has none or does
        /// not answer.
        /// </summary>
        public ControllerCalibrationData GetCalibrationData(byte code, bool factory)
        {
            return IsOnline ? ElectricBoardCalibration.Read(code, factory) : null;
        }

        /// <summary>
        /// Puts the factory table of a channel code back as the field table (none: the readings
        /// are no longer corrected); false while the module does not answer.
        /// </summary>
        public bool RestoreFactoryCalibration(byte code)
        {
            if (!IsOnline)
                return false;
            ElectricBoardCalibration.Preset(code);
            return true;
        }

        /// <summary>
        /// A reading of the channel corrected by the module's table of its code.
        /// </summary>
        public double CorrectReading(ElectricalChannel channel, double raw)
        {
            return channel.ChannelParams == null ? raw : ElectricBoardCalibration.Correct((byte)channel.ChannelParams.ChannelCode, raw);
        }

        #endregion
    }
}
