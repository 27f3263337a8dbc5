using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using Stubs.Devices;
using SelreFen.SensorLib;
using SYLAVIO.Module.Controller;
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
        private readonly CJCChannel cjca = new CJCChannel("CJCA", 0);
        private readonly CJCChannel cjcb = new CJCChannel("CJCB", 1);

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
    
        #region Remote interface

        private static readonly ElectricityCommands commands = new ElectricityCommands();
        private readonly System.Collections.Generic.Dictionary<ElectricalChannelCode, double> zeros = new System.Collections.Generic.Dictionary<ElectricalChannelCode, double>();
        private readonly float[] cjcR0 = { 1000, 1000, 1000 };
        private ReferenceResistanceChannel chRef;

        /// <summary>
        /// The commands of the module beside the channel set-up.
        /// </summary>
        public static ElectricityCommands Commands
        {
            get { return commands; }
        }

        /// <summary>
        /// The input of the reference probe.
        /// </summary>
        public ElectricalChannel CHRef
        {
            get { lock (sync) return chRef ?? (chRef = new ReferenceResistanceChannel()); }
        }

        public ReferenceSensorCategory RefSensorCategory
        {
            get { return ExternalReferenceChannel.Entity.ReferenceCategory; }
        }

        /// <summary>
        /// The module looks for the reference probe again (after its data changed).
        /// </summary>
        public void RestartExtOnline()
        {
            lock (sync)
                chRef = new ReferenceResistanceChannel();
        }

        /// <summary>
        /// Takes the present reading of the channel in use with this code as its zero; false when
        /// none is in use or it gives no reading.
        /// </summary>
        public bool Zero(ElectricalChannelCode code)
        {
            ElectricalChannel channel = LoadedChannel(code);
            if (channel == null)
                return false;
            lock (sync)
                zeros.Remove(code);
            double pv = channel.PV;
            if (double.IsNaN(pv))
                return false;
            lock (sync)
                zeros[code] = pv;
            return true;
        }

        public bool CancelZero(ElectricalChannelCode code)
        {
            if (LoadedChannel(code) == null)
                return false;
            lock (sync)
                zeros.Remove(code);
            return true;
        }

        /// <summary>
        /// The zero taken for the channel's set-up; 0 without one.
        /// </summary>
        public double GetZero(ElectricalChannel channel)
        {
            double zero;
            lock (sync)
                return channel.ChannelParams != null && zeros.TryGetValue(channel.ChannelParams.ChannelCode, out zero) ? zero : 0;
        }

        private ElectricalChannel LoadedChannel(ElectricalChannelCode code)
        {
            foreach (ElectricalChannel channel in new ElectricalChannel[] { CHA, CHB })
            {
                if (IsOnline && channel.ChannelParams != null && channel.ChannelParams.ChannelCode == code)
                    return channel;
            }
            return null;
        }

        /// <summary>
        /// Reads the R0 of the cold-junction sensors from the module again.
        /// </summary>
        public void InitializeCJCChannels()
        {
            lock (sync)
            {
                for (int i = 0; i < cjcR0.Length; i++)
                    cjcR0[i] = Commands.GetCJCR0(i);
            }
        }

        /// <summary>
        /// The cold junction of channel 0 (A) or 1 (B) in °C: the terminals (or, with the channels
        /// attached, the external junction) at the ambient, read by a Pt1000 with the module's R0; NaN
        /// while the module is off line.
        /// </summary>
        public double CJCTemperature(int channel)
        {
            if (!IsOnline)
                return double.NaN;
            float r0;
            lock (sync)
                r0 = cjcR0[ElectricitySettings.ElectricChannelsAttached ? 2 : channel];
            double r = 10 * DeviceSimulator.Pt100Resistance(DeviceSimulator.Ambient);
            return SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385.ConvertToTemperature(r * 100 / r0);
        }

        /// <summary>
        /// Loads the channel with the cold junction of the external junction sensor.
        /// </summary>
        public bool LoadAttachedChannels(ElectricalChannel channel, ElectricChannelParams param)
        {
            InitializeCJCChannels();
            return LoadChannels(channel, param ?? channel.ChannelParams);
        }

        /// <summary>
        /// The 24 V loop supply for the unit under test is on.
        /// </summary>
        public bool Supply24VEnabled
        {
            get { return DeviceSettings.GetBool("Electric", "Supply24V", false); }
        }

        /// <summary>
        /// Switches the 24 V loop supply; false while the module does not answer.
        /// </summary>
        public bool SetSupply24V(bool on)
        {
            if (!IsOnline)
                return false;
            DeviceSettings.Set("Electric", "Supply24V", on ? "1" : "0");
            return true;
        }

        #endregion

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
        /// A reading of the channel corrected by the module's table of its code; NaN while the module
        /// is off line.
        /// </summary>
        public double CorrectReading(ElectricalChannel channel, double raw)
        {
            if (!IsOnline)
                return double.NaN;
            return channel.ChannelParams == null ? raw : ElectricBoardCalibration.Correct((byte)channel.ChannelParams.ChannelCode, raw);
        }

        #endregion
    }
}
