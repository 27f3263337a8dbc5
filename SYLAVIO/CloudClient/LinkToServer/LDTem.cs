/*
 * Builds a protobuf-serializable snapshot of a temperature controller's state for sending to a
 * server. The LDTem constructor reads every value at construction time from the shared Controller,
 * InternalReferenceChannel and ExternalReferenceChannel entities and from static settings. Those
 * entities must therefore be initialized before an LDTem is created, and each instance is a
 * point-in-time copy. ExtInfo carries extra external-sensor text and is attached only while that
 * sensor is online. The enums and delegates below describe value status, channel kind, connection
 * state and event callback signatures.
 */
using ProtoBuf;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electricity;

namespace SYLAVIO.CloudClient.LinkToServer
{
    [ProtoContract]
    public class LDTem
    {
        /// <summary>
        /// ProtoMember numbers are the field tags on the wire, so changing or reusing one breaks
        /// compatibility with already serialized data. IsRequired makes protobuf-net write the
        /// value even when it equals the type's default.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double Setpoint { get; set; }
        /// <summary>
        /// 当前目标值的单位
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int Unit { get; set; }
        /// <summary>
        /// 是否正在控温
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public bool IsControlling { get; set; }
        /// <summary>
        /// 是否已达到稳定状态
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public bool IsStabled { get; set; }
        /// <summary>
        /// 是否正在使用内置传感器
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public bool IsIntRefControlling { get; set; }
        /// <summary>
        /// 如果正在使用内置传感器
        /// 则此温度为内置传感器温度
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public double IntRefTem { get; set; }
        /// <summary>
        /// 内置传感器读数精度
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public int IntTemDecimal { get; set; }
        /// <summary>
        /// 如果正在使用外置传感器
        /// 则此温度为外置传感器温度
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        public double ExtRefTem { get; set; }
        /// <summary>
        /// 外置传感器读数精度
        /// </summary>
        [ProtoMember(9, IsRequired = true)]
        public int ExtTemDecimal { get; set; }
        /// <summary>
        /// 内置传感器已超出有效量程
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        public bool IsIntOverrange { get; set; }
        /// <summary>
        /// 外部参考传感器（如果启用）已超出有效量程
        /// 如果 <see cref="IsIntRefControlling"/> 为真，则<see cref="IsIntOverrange"/>为真的情况下，此项肯定为真
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        public bool IsExtOverrange { get; set; }
        /// <summary>
        /// 实际输出的PWM波占空比，一定为百分比形式
        /// </summary>
        [ProtoMember(12, IsRequired = true)]
        public double OutputPowerPercent { get; set; }
        /// <summary>
        /// 已经实现的风扇风速百分比
        /// </summary>
        [ProtoMember(13, IsRequired = true)]
        public double FanSpeed { get; set; }
        /// <summary>
        /// 外部探测器是否在线
        /// </summary>
        [ProtoMember(14, IsRequired = true)]
        public bool IsExtOnline { get; set; }
        /// <summary>
        /// 设定值下限
        /// </summary>
        [ProtoMember(15, IsRequired = true)]
        public double SetpointLower { get; set; }
        /// <summary>
        /// 设定值上限
        /// </summary>
        [ProtoMember(16, IsRequired = true)]
        public double SetpointUpper { get; set; }
        /// <summary>
        /// 是否启用转速限制
        /// </summary>
        [ProtoMember(17, IsRequired = true)]
        public bool SlewRateLimited { get; set; }
        /// <summary>
        /// 是否启用设定值的上下限
        /// </summary>
        [ProtoMember(18, IsRequired = true)]
        public bool SetpointLimitEnabled { get; set; }
        /// <summary>
        /// 外部探测器信息
        /// </summary>
        [ProtoMember(19, IsRequired = true)]
        public ExtInfo ExtSensorInfo { get; set; }

        /// <summary>
        /// Captures the current state only once; nothing is refreshed afterwards, so a new instance
        /// is needed for each update.
        /// </summary>
        public LDTem()
        {
            this.SlewRateLimited = SystemSettings.SlewRateLimit;
            this.SetpointLimitEnabled = Controller.Entity.CtrlOptions.SetpointLimits.Enabled;
            this.Setpoint = Controller.Entity.TargetValue;
            this.Unit = Controller.Entity.Unit.Id;
            this.IsControlling = Controller.Entity.IsControlling;
            // IsStabled mirrors the controller's TargetArrived flag.
            this.IsStabled = Controller.Entity.TargetArrived;
            this.IsIntRefControlling = Controller.Entity.IsInternalReference;
            // The internal channel's over-range flag is always read from that channel directly,
            // whichever sensor is controlling.
            this.IsIntOverrange = InternalReferenceChannel.Entity.IsPVOverRange;
            // When the internal sensor controls, the external flag comes from the external channel
            // itself; otherwise the controller's own PV over-range flag is used, matching the
            // documented rule that an internal over-range implies this flag when internal control
            // is active.
            this.IsExtOverrange = Controller.Entity.IsInternalReference ? ExternalReferenceChannel.Entity.IsPVOverRange : Controller.Entity.IsPVOverRange;
            this.IntRefTem = Controller.Entity.IntRefTemperature;
            this.ExtRefTem = Controller.Entity.ExtRefTemperature;
            this.OutputPowerPercent = Controller.Entity.OutputPowerPercent;
            this.FanSpeed = Controller.Entity.FanSpeedPercent;
            // Decimal places come from configuration settings, not from the controller entity.
            this.IntTemDecimal = ControlConfigSettings.ControlResolution;
            this.ExtTemDecimal = ControlConfigSettings.ExternalResolution;
            this.IsExtOnline = ExternalReferenceChannel.Entity.IsOnline;
            this.SetpointLower = Controller.Entity.SetpointLower;
            this.SetpointUpper = Controller.Entity.SetpointUpper;

            // When the external sensor is offline, ExtSensorInfo stays null, so receivers must
            // cope with member 19 being absent; CjcText is never filled here.
            if (this.IsExtOnline)
            {
                this.ExtSensorInfo = new ExtInfo();
                this.ExtSensorInfo.Name = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                // Value text and unit name are joined with no separator; for example "25.3" and
                // "°C" give "25.3°C".
                this.ExtSensorInfo.SVText = string.Format("{0}{1}", ExternalReferenceChannel.Entity.SVText, ExternalReferenceChannel.Entity.SVUnit.Name);
            }
        }
    }

    /// <summary>
    /// Nested in LDTem as member 19; only Name and SVText are set by the LDTem constructor.
    /// </summary>
    [ProtoContract]
    public class ExtInfo
    {
        /// <summary>
        /// 外部探测器名称
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }
        /// <summary>
        /// 当前量测值及单位
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public string SVText { get; set; }
        /// <summary>
        /// 环境温度及单位
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public string CjcText { get; set; }
    }

    public enum ChannelType
    {
        None, RTD, TC, mA, V, Switch, Hart
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named member.
    /// </summary>
    public enum ValueStatus
    {
        /// <summary>
        /// 正常量测
        /// </summary>
        Normal = 1,
        /// <summary>
        /// 一定程度的超量程
        /// </summary>
        OverRange,
        /// <summary>
        /// 超出量程且无法量测任何值，或者 <see cref="Exception.InvalidCalculation"/> 异常
        /// </summary>
        OverAndNaN
    }

    /// <summary>
    /// ConnectedAndOnline takes the next value, 3, after ConnectedNotOnline.
    /// </summary>
    public enum DevState
    {
        DisConnect = 0,
        Connecting = 1,
        ConnectedNotOnline = 2,
        ConnectedAndOnline
    }

    public delegate void UpdateIntervalChangedHandler(int interval);
    public delegate void OnClientStateChangedEventHandler(DevState state);

    public delegate void OnDevRelationRefreshHandle();
    public delegate void OnQRcodeRequestInfoChangedEventHandler();
    public delegate void LinkedToServerChangedHandler();
}
