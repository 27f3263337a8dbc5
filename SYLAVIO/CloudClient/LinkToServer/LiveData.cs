/*
 * Builds a protobuf snapshot of the device's live state: version, serial number, screen lock,
 * temperature data, 24 V supply state and two electrical channels. InitialData fills the snapshot
 * and calls UUTData_Init only when the electric module is enabled and online. UUTData_Init then
 * picks a channel message class for each channel item through Channel_Init. The channel classes
 * form an inheritance chain (base, electric, sensor, then thermocouple and HART) whose
 * constructors copy the value, unit id, decimals and a ValueStatus from the live channel.
 * ProtoInclude tags let the serializer restore the concrete subclass.
 */
#region Using
using System;
using System.Linq;
using ProtoBuf;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Electric;
using SYLAVIO.Core.IO;
using SYLAVIO.Core.Module;
using VeriChartService.Value;
using SYLAVIO.Core;
using SelreFen.IO.Log;
using SelreFen.Conversion;
using SYLAVIO.Windows.ScreenLocker;
#endregion

namespace SYLAVIO.CloudClient.LinkToServer
{
    [ProtoContract]
    public class LiveData
    {
        /// <summary>
        /// Members are marked IsRequired, so protobuf-net writes them even when they hold default
        /// values.
        /// </summary>
        [ProtoMember(1,IsRequired = true)]
        public string Version { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public string DeviceID { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public LDTem Temperature_Data { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public LDBaseChannel Channel1 { get; set; }
        [ProtoMember(5, IsRequired = true)]
        public LDBaseChannel Channel2 { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public bool Supply24VEnabled { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public bool ScreenLocked { get; set; }

        /// <summary>
        /// Each section has its own try/catch, so a failure building Temperature_Data does not skip
        /// the channel section. Errors are logged only when LinkProfile.LogEnable is set.
        /// </summary>
        public void InitialData()
        {
            Version = "1.1.1";
            DeviceID = DRADETOHost.SerialNumber;
            ScreenLocked = SYLAVIO.Windows.ScreenLocker.Entity.Locked;

            #region Temperature_Data
            try
            {
                Temperature_Data = new LDTem();
            }
            catch (Exception ex)
            {
                if (LinkProfile.LogEnable)
                    LogHelper.WriteInfo(typeof(ClientWrapper), string.Format("New Temperature Data  Failed!!!!  is {0}!!! ", ex.Message));
            } 
            #endregion
            #region Data_UUT
            try
            {
                if (DRADETOHost.ElectricEnable&&Electricity.Entity.IsOnline)
                {
                    UUTData_Init();
                    Supply24VEnabled = Electricity.Entity.Supply24VEnabled;

                }
                else
                {
                    // When the electric module is disabled or offline, Channel1 and Channel2 keep
                    // whatever they held before (null on a fresh object), and only the supply flag
                    // is reset.
                    Supply24VEnabled = false;
                }
            }
            catch (Exception ex)
            {
                if (LinkProfile.LogEnable)
                    LogHelper.WriteInfo(typeof(ClientWrapper), string.Format("New UUTData  Failed!!!!  is {0}!!! ", ex.Message));
            } 
            #endregion
        }
        /// <summary>
        /// Channel1 is mapped from CHA by its item. If CHA is in HART测控 mode, CHB is sent as a bare
        /// LDBaseChannel with ChannelType None instead of being mapped from its own item.
        /// </summary>
        public void UUTData_Init()
        {
            ElectricalChannel ChanA = Electricity.Entity.CHA;
            ElectricalChannel ChanB = Electricity.Entity.CHB;

            try
            {
                Channel1 = Channel_Init(ChanA, Channel1);
                if (ChanA.Item == ElectricalChannelItem.HART测控)
                {
                    Channel2 = new LDBaseChannel(ChanB);
                }
                else
                {
                    Channel2 = Channel_Init(ChanB, Channel2);
                }
            }
            catch (Exception ex)
            {
                if (LinkProfile.LogEnable)
                    LogHelper.WriteInfo(typeof(LDBaseChannel), string.Format("Init  UUTData  Failed!!!!  is {0}!!! ", ex.Message));
            }
        }

        /// <summary>
        /// Maps a channel item to its message class. Items whose case assigns nothing (电压测MV, the
        /// three output items and any unlisted item) return the LDchannel argument unchanged, which
        /// is the previous Channel1 or Channel2, or null.
        /// </summary>
        private LDBaseChannel Channel_Init(ElectricalChannel channel, LDBaseChannel LDchannel)
        {
            switch (channel.Item)
            {
                case ElectricalChannelItem.无效:
                    LDchannel = new LDBaseChannel(channel);
                    break;
                case ElectricalChannelItem.电压接收:
                case ElectricalChannelItem.电流接收:
                case ElectricalChannelItem.电流测MA:
                    LDchannel = new LDEle_Channel(channel);
                    break;
                case ElectricalChannelItem.电压测MV:
                    
                    break;
                case ElectricalChannelItem.热电阻:
                case ElectricalChannelItem.热电阻测量:
                    LDchannel = new LDSensor_Channel(channel);
                    break;
                case ElectricalChannelItem.转换开关:
                case ElectricalChannelItem.开关量测量:
                    LDchannel = new LDSwitch_Channel(channel);
                    break;
                case ElectricalChannelItem.HART测控:
                    LDchannel = new LDHart_Channel(channel);
                    break;
                case ElectricalChannelItem.电压输出:
                    break;
                case ElectricalChannelItem.电流输出:
                    break;                
                case ElectricalChannelItem.开关量输出:
                    break;
                case ElectricalChannelItem.开关RTD:
                case ElectricalChannelItem.开关TC:
                    LDchannel = new LDSensor_Channel(channel);
                    break;
                // The TC form's constructor casts to TCChannel.
                case ElectricalChannelItem.热电偶:
                    LDchannel = new LDTC_Channel(channel);
                    break;                
                default:
                    break;
            }
            return LDchannel;
        }

    }


    /// <summary>
    /// One reading as sent: the raw double value, a unit id, the number of decimals for display and
    /// a ValueStatus flag.
    /// </summary>
    [ProtoContract]
    public class LDValue
    {
        [ProtoMember(1, IsRequired = true)]
        public double Value { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public int UnitId { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public int Value_Decimal { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public ValueStatus OverRange { get; set; }
    }

    /// <summary>
    /// Subclass tags 3 and 4 share numbering with this class's members, so they must not reuse 1 or
    /// 2. LDTC_Channel and LDHart_Channel are reached through LDSensor_Channel's own tags.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(3, typeof(LDEle_Channel))]
    [ProtoInclude(4, typeof(LDSwitch_Channel))]
    public class LDBaseChannel
    {
        [ProtoMember(1, IsRequired = true)]
        public ChannelType ChannelType { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        public LDBaseChannel() { }
        /// <summary>
        /// The channel argument is not read here. Derived constructors set Name and replace
        /// ChannelType after this runs.
        /// </summary>
        public LDBaseChannel(ElectricalChannel channel)
        {
            this.ChannelType = ChannelType.None;
        }

       
        
    }

    [ProtoContract]
    [ProtoInclude(2, typeof(LDSensor_Channel))]
    public class LDEle_Channel : LDBaseChannel
    {
        [ProtoMember(1, IsRequired = true)]
        public LDValue PV { get; set; }

        public LDEle_Channel() { }
        public LDEle_Channel(ElectricalChannel channel)
            : base(channel)
        {
            // Only 电压接收 maps to V. The two current items that reach this constructor both yield
            // mA.
            ChannelType = (channel.Item == ElectricalChannelItem.电压接收) ? ChannelType.V : ChannelType.mA;
            Name = channel.Name;

            PV = new LDValue();
            PV.Value = channel.PV;
            PV.UnitId = channel.Unit.Id;
            PV.Value_Decimal = channel.Decimals;
            // Over-range is reported as OverRange here. The sensor subclass overwrites it with
            // NaN when there is no reading.
            PV.OverRange = channel.IsPVOverRange ? ValueStatus.OverRange : ValueStatus.Normal;
        }
        
    }

    [ProtoContract]
    [ProtoInclude(4, typeof(LDTC_Channel))]
    [ProtoInclude(5, typeof(LDHart_Channel))]
    public class LDSensor_Channel : LDEle_Channel
    {
        [ProtoMember(1, IsRequired = true)]
        public LDValue SV { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public bool IsSVVisible { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public bool IsStabled { get; set; }

        public LDSensor_Channel() { }
        /// <summary>
        /// The ChannelType set by the base is replaced by RTD here, and by TC in LDTC_Channel. SV,
        /// its status and IsStabled are filled only when the channel shows SV; otherwise SV stays
        /// null and IsStabled false.
        /// </summary>
        public LDSensor_Channel(ElectricalChannel channel)
            : base(channel)
        {
            ChannelType = ChannelType.RTD;
            IsStabled = false;
            TemperatureSensorChannel tempChannel = channel as TemperatureSensorChannel;
            if (channel.PVText.Contains("---"))
                PV.OverRange = ValueStatus.OverAndNaN;
            else
                PV.OverRange = channel.IsPVOverRange ? ValueStatus.OverRange : ValueStatus.Normal;
            IsSVVisible = channel.SVVisible;
            if (channel.SVVisible)
            {
                IsStabled = channel.PVStabled;
                SV = new LDValue();
                SV.Value = channel.SV;
                SV.UnitId = channel.SVUnit.Id;
                SV.Value_Decimal = channel.SVDecimals;
                SV.OverRange = tempChannel.IsSVOverRange ? ValueStatus.OverRange : ValueStatus.Normal;
            }

        }
    }

    [ProtoContract]
    public class LDTC_Channel : LDSensor_Channel
    {
        [ProtoMember(1, IsRequired = true)]
        public CJCType CJCType { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public LDValue CJCValue { get; set; }

        public LDTC_Channel(ElectricalChannel channel)
            : base(channel)
        {
            ChannelType = ChannelType.TC;
            CJCValue = new LDValue();
            TCChannel ch = channel as TCChannel;
            CJCType = ch.CJCType;
            CJCValue.Value = ch.CJCValue;
            CJCValue.UnitId = ch.TemperatureUnit.Id;
            // Decimals follow the CJC source of the channel's group: CJCA when IsInCHAGroup is
            // true, otherwise CJCB.
            CJCValue.Value_Decimal = ch.IsInCHAGroup ? Electricity.Entity.CJCA.Decimals : Electricity.Entity.CJCB.Decimals;
        
            // The value counts as valid only when it is finite and CJCCelsius lies strictly
            // between -30 and 60. For example, 25 gives Normal, while exactly -30 or 60 gives
            // OverAndNaN. The bounds apply to the Celsius reading, not to the value shown in
            // TemperatureUnit.
            if (double.IsNaN(CJCValue.Value) || double.IsInfinity(CJCValue.Value) || ch.CJCCelsius <= -30 || ch.CJCCelsius >= 60)
            {
                CJCValue.OverRange = ValueStatus.OverAndNaN;
               
            }
            else
                CJCValue.OverRange = ValueStatus.Normal;
        }
    }
    [ProtoContract]
    public class LDHart_Channel : LDSensor_Channel
    {
        [ProtoMember(1, IsRequired = true)]
        public bool IsConnected { get; set; }
        [ProtoMember(2,IsRequired=true)]
        public string PVUnitName { get; set; }
      


        /// <summary>
        /// Does not chain to the channel-taking base constructors, so Name, ChannelType and PV are
        /// all set here. PV stays null while the HART link is down, and IsStabled stays false.
        /// </summary>
        public LDHart_Channel(ElectricalChannel channel)
        {
            ChannelType = ChannelType.Hart;
            Name = channel.Name;
            ElectricalHartChannel ch = channel as ElectricalHartChannel;
            IsConnected = ch.IsHartConnected;
            IsSVVisible = ch.SVVisible;
            if (IsConnected)
            {
                IsStabled = channel.PVStabled;
                PV = new LDValue();
                PV.Value = ch.PV;
                PV.UnitId = ch.Unit.Id;
                // The unit name is carried alongside the id only in this HART form.
                PVUnitName = ch.Unit.Name;
                PV.Value_Decimal = ch.Decimals;
                if (ch.PVText.Contains("---"))
                {
                    PV.OverRange = ValueStatus.OverAndNaN;
                }
                else
                    PV.OverRange = ch.IsPVOverRange ? ValueStatus.OverRange : ValueStatus.Normal;
            }

            // SV is filled independently of IsConnected, and its status is judged only by NaN or
            // infinity rather than by a channel over-range flag.
            if (IsSVVisible)
            {
                SV = new LDValue();
                SV.Value = ch.SV;
                SV.UnitId = ch.SVUnit.Id;
                SV.Value_Decimal = ch.SVDecimals;
                if (double.IsNaN(SV.Value) || double.IsInfinity(SV.Value))
                    SV.OverRange = ValueStatus.OverAndNaN;
                else
                    SV.OverRange = ValueStatus.Normal;
            }

        }
    }


}
