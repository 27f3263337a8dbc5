using System.Collections.Generic;
using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// One function of an electrical channel (A or B) reading the unit under test. There is one
    /// object for each item and channel; Electricity.LoadChannels puts one in use.
    /// </summary>
    public class ElectricalChannel : BaseChannel
    {
        private static readonly Dictionary<string, ElectricalChannel> channels = new Dictionary<string, ElectricalChannel>();

        private readonly ElectricalChannelItem item;
        private readonly ChannelGroup group;

        protected ElectricalChannel(ElectricalChannelItem item, ChannelGroup group, double stableBand)
            : base(group == ChannelGroup.CHA ? "CH1" : "CH2", 60, stableBand)
        {
            this.item = item;
            this.group = group;
            DeviceSimulator.Stepped += delegate() { CheckStability(DeviceSimulator.SimTime, PV); };
            DeviceSimulator.Start();
        }

        #region Channels

        public static ElectricalChannel CHA_None
        {
            get { return GetChannel(ElectricalChannelItem.无效, ChannelGroup.CHA); }
        }

        public static ElectricalChannel CHB_None
        {
            get { return GetChannel(ElectricalChannelItem.无效, ChannelGroup.CHB); }
        }

        public static ElectricalChannel CHA_Switch
        {
            get { return GetChannel(ElectricalChannelItem.开关量测量, ChannelGroup.CHA); }
        }

        public static ElectricalChannel CHB_Switch
        {
            get { return GetChannel(ElectricalChannelItem.开关量测量, ChannelGroup.CHB); }
        }

        /// <summary>
        /// The HART channel: the HART modem on channel A.
        /// </summary>
        public static ElectricalHartChannel CHA_HART
        {
            get { return (ElectricalHartChannel)GetChannel(ElectricalChannelItem.HART测控, ChannelGroup.CHA); }
        }

        /// <summary>
        /// The channel object of an item on channel A or B.
        /// </summary>
        public static ElectricalChannel GetChannel(ElectricalChannelItem item, ChannelGroup group)
        {
            lock (channels)
            {
                string key = item + "." + group;
                ElectricalChannel channel;
                if (!channels.TryGetValue(key, out channel))
                {
                    switch (item)
                    {
                        case ElectricalChannelItem.开关量测量:
                            channel = new SwitchChannel(group);
                            break;
                        case ElectricalChannelItem.热电阻:
                            channel = new TemperatureSensorChannel(item, group);
                            break;
                        case ElectricalChannelItem.热电偶:
                            channel = new TCChannel(group);
                            break;
                        case ElectricalChannelItem.电压接收:
                            channel = new VoltageChannel(group);
                            break;
                        case ElectricalChannelItem.HART测控:
                            channel = new ElectricalHartChannel(group);
                            break;
                        default:
                            channel = new ElectricalChannel(item, group, 0.01);
                            break;
                    }
                    channels.Add(key, channel);
                }
                return channel;
            }
        }

        #endregion

        public ElectricalChannelItem Item
        {
            get { return item; }
        }

        /// <summary>
        /// The setup the channel was loaded with; null before.
        /// </summary>
        public ElectricChannelParams ChannelParams { get; internal set; }

        protected int ChannelIndex
        {
            get { return group == ChannelGroup.CHA ? 0 : 1; }
        }

        public bool IsInCHAGroup
        {
            get { return group == ChannelGroup.CHA; }
        }

        /// <summary>
        /// This channel is the one in use on its side of the module.
        /// </summary>
        protected bool IsLoaded
        {
            get
            {
                Electricity module = Electricity.Entity;
                return module.IsOnline && (IsInCHAGroup ? module.CHA : module.CHB) == this;
            }
        }

        /// <summary>
        /// The reading of the unit under test in this item's unit before the module's correction;
        /// NaN for an item that reads nothing.
        /// </summary>
        protected virtual double MeasuredPV
        {
            get
            {
                string section = DeviceSimulator.ChannelSection(ChannelIndex);
                double t = DeviceSimulator.UUTTemperature(ChannelIndex);
                double lrv = DeviceSettings.GetDouble(section, "TransmitterLRV", 0);
                double urv = DeviceSettings.GetDouble(section, "TransmitterURV", 150);
                double fraction = (t - lrv) / (urv - lrv);
                double zero = Electricity.Entity.GetZero(this);
                switch (item)
                {
                    case ElectricalChannelItem.电流接收:
                    case ElectricalChannelItem.电流测MA:
                        return 4 + 16 * fraction - zero;
                    case ElectricalChannelItem.电压接收:
                        return 10 * fraction - zero;
                    case ElectricalChannelItem.电压测MV:
                        return DeviceSettings.GetDouble(section, "MVPerDegree", 0.041) * (t - DeviceSimulator.Ambient) - zero;
                    case ElectricalChannelItem.热电阻测量:
                        return DeviceSimulator.Pt100Resistance(t) - zero;
                    default:
                        return double.NaN;
                }
            }
        }

        public virtual Unit Unit
        {
            get
            {
                switch (item)
                {
                    case ElectricalChannelItem.电流接收:
                    case ElectricalChannelItem.电流测MA:
                        return ElectricUnit.mA;
                    case ElectricalChannelItem.电压接收:
                        return ElectricUnit.V;
                    case ElectricalChannelItem.电压测MV:
                        return ElectricUnit.mV;
                    case ElectricalChannelItem.热电阻测量:
                        return ElectricUnit.Ohm;
                    default:
                        return Controller.Controller.Entity.TemperatureUnit;
                }
            }
        }

        public override string UnitName
        {
            get { return Unit.Name; }
        }

        public override int Decimals
        {
            get { return System.Math.Min(ControlConfigSettings.ElectricResolution, item == ElectricalChannelItem.热电阻测量 || item == ElectricalChannelItem.电压测MV ? 3 : 4); }
        }

        /// <summary>
        /// Outside what the input takes: ±30 mA, ±30 V, ±100 mV, 0..4000 Ω.
        /// </summary>
        public override bool IsPVOverRange
        {
            get
            {
                double pv = PV;
                switch (item)
                {
                    case ElectricalChannelItem.电流接收:
                    case ElectricalChannelItem.电流测MA:
                    case ElectricalChannelItem.电压接收:
                        return pv < -30 || pv > 30;
                    case ElectricalChannelItem.电压测MV:
                        return pv < -100 || pv > 100;
                    case ElectricalChannelItem.热电阻测量:
                        return pv < 0 || pv > 4000;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The reading as the user scales it; without a scale, the reading itself.
        /// </summary>
        public double ScalePV
        {
            get { return PV; }
        }

        public int ScaleDecimal
        {
            get { return Decimals; }
        }

        public string ScaleUnit
        {
            get { return UnitName; }
        }
    
        /// <summary>
        /// The secondary value: the signal at the input where the reading is converted from it.
        /// </summary>
        public virtual double SV
        {
            get { return double.NaN; }
        }

        public virtual Unit SVUnit
        {
            get { return Unit; }
        }

        public bool SVVisible
        {
            get { return !double.IsNaN(SV); }
        }

        public virtual int SVDecimals
        {
            get { return Decimals; }
        }

        /// <summary>
        /// The third value: the cold-junction temperature of a thermocouple.
        /// </summary>
        public virtual double TV
        {
            get { return double.NaN; }
        }

        public virtual Unit TVUnit
        {
            get { return Controller.Controller.Entity.TemperatureUnit; }
        }

        /// <summary>
        /// The value at the terminals: the signal of a sensor, the reading of the others.
        /// </summary>
        public virtual double FV
        {
            get { return PV; }
        }

        public virtual Unit FVUnit
        {
            get { return Unit; }
        }

        /// <summary>
        /// The reading of the unit under test in this item's unit, corrected by the module's
        /// calibration table of the channel's code; NaN for an item that reads nothing.
        /// </summary>
        public override double PV
        {
            get { return Electricity.Entity.CorrectReading(this, MeasuredPV); }
        }
    }
}
