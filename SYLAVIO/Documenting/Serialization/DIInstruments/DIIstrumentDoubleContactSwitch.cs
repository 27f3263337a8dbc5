/*
 * Protobuf contract for a switch with two contacts. Tags 1 to 8 describe the first contact, and
 * tags 9 to 16 mirror them for the second: switch type, setpoint, dead band limits, setpoint
 * bounds, category and setpoint error. Tags 17 to 19 add the second contact's resolution, input
 * range and error data, which have no first-contact counterparts in this class. The converting
 * constructor copies every value from a DoubleContactSwitchInstrument, and ConvertToTInstrument
 * passes this object to that type's constructor to rebuild it.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.DIErrors;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    [ProtoContract()]
    public class DIIstrumentDoubleContactSwitch : DIInstrument
    {
        /// <summary>
        /// Both switch types are IsRequired, so they are written even at the enum's zero value. The
        /// numeric members are optional: at zero they are skipped and read back as the field
        /// default, which is also zero.
        /// </summary>
        private SwitchType _switchType;
        /// <summary>
        /// 接点类型 
        /// </summary>
        [ProtoMember(1, IsRequired=true)]
        public SwitchType SwitchType
        {
            get { return _switchType; }
            set { _switchType = value; }
        }

        /// <summary>
        /// Only the tag number identifies a member in stored data, so members can be renamed, but
        /// tags 1 to 19 must not be renumbered or reused.
        /// </summary>
        private double _firstSetpoint;
        /// <summary>
        /// 微动开关的第一动作点
        /// </summary>
        [ProtoMember(2)]
        public double FirstSetpoint
        {
            get { return _firstSetpoint; }
            set { _firstSetpoint = value; }
        }

        private double _deadBandMax;
        /// <summary>
        /// 微动开关和压力开关的切换死区的上限
        /// </summary>
        [ProtoMember(3)]
        public double DeadBandMax
        {
            get { return _deadBandMax; }
            set { _deadBandMax = value; }
        }

        private double _deadBandMin;
        /// <summary>
        /// 微动开关和压力开关的切换死区的下限
        /// </summary>
        [ProtoMember(4)]
        public double DeadBandMin
        {
            get { return _deadBandMin; }
            set { _deadBandMin = value; }
        }
        
        private double _setpointLower;
        [ProtoMember(5)]
        public double SetpointLower
        {
            get { return _setpointLower; }
            set { _setpointLower = value; }
        }

        private double _setpointUpper;
        [ProtoMember(6)]
        public double SetpointUpper
        {
            get { return _setpointUpper; }
            set { _setpointUpper = value; }
        }

        private SwitchCategory _switchCatgory;
        [ProtoMember(7)]
        public SwitchCategory SwitchCatgory
        {
            get { return _switchCatgory; }
            set { _switchCatgory = value; }
        }

        private double _setpointError;
        [ProtoMember(8)]
        public double SetpointError
        {
            get { return _setpointError; }
            set { _setpointError = value; }
        }

        private SwitchType _secondSwitchType;
        /// <summary>
        /// 接点类型 
        /// </summary>
        [ProtoMember(9, IsRequired=true)]
        public SwitchType SecondSwitchType
        {
            get { return _secondSwitchType; }
            set { _secondSwitchType = value; }
        }

        private double _secondSetpoint;
        /// <summary>
        /// 微动开关的第二动作点
        /// </summary>
        [ProtoMember(10)]
        public double SecondSetpoint
        {
            get { return _secondSetpoint; }
            set { _secondSetpoint = value; }
        }

        private double _secondDeadBandMax;
        /// <summary>
        /// 微动开关和压力开关的切换死区的上限
        /// </summary>
        [ProtoMember(11)]
        public double SecondDeadBandMax
        {
            get { return _secondDeadBandMax; }
            set { _secondDeadBandMax = value; }
        }

        private double _secondDeadBandMin;
        /// <summary>
        /// 微动开关和压力开关的切换死区的下限
        /// </summary>
        [ProtoMember(12)]
        public double SecondDeadBandMin
        {
            get { return _secondDeadBandMin; }
            set { _secondDeadBandMin = value; }
        }

        private double _secondSetpointLower;
        [ProtoMember(13)]
        public double SecondSetpointLower
        {
            get { return _secondSetpointLower; }
            set { _secondSetpointLower = value; }
        }

        private double _secondSetpointUpper;
        [ProtoMember(14)]
        public double SecondSetpointUpper
        {
            get { return _secondSetpointUpper; }
            set { _secondSetpointUpper = value; }
        }

        private SwitchCategory _secondSwitchCatgory;
        [ProtoMember(15)]
        public SwitchCategory SecondSwitchCatgory
        {
            get { return _secondSwitchCatgory; }
            set { _secondSwitchCatgory = value; }
        }

        private double _secondSetpointError;
        [ProtoMember(16)]
        public double SecondSetpointError
        {
            get { return _secondSetpointError; }
            set { _secondSetpointError = value; }
        }
        
        private double _secondResolution;
        [ProtoMember(17)]
        public double SecondResolution
        {
            get { return _secondResolution; }
            set { _secondResolution = value; }
        }

        /// <summary>
        /// The constructor assigns the instrument's SecondInputInfo directly, so that value must
        /// already be, or convert to, a DIRange.
        /// </summary>
        private DIRange _secondInputInfo;
        [ProtoMember(18)]
        public DIRange SecondInputInfo
        {
            get { return _secondInputInfo; }
            set { _secondInputInfo = value; }
        }

        private DITErrorDataInfo _secondErrorDataInfo;
        [ProtoMember(19)]
        public DITErrorDataInfo SecondErrorDataInfo
        {
            get { return _secondErrorDataInfo; }
            set { _secondErrorDataInfo = value; }
        }


        /// <summary>
        /// protobuf-net creates the object here before reading, and members with no stored value
        /// keep their field defaults.
        /// </summary>
        public DIIstrumentDoubleContactSwitch() 
        { 
        
        }

        /// <summary>
        /// The base constructor runs first for the shared instrument fields; then the first
        /// contact's values are copied, followed by the second's.
        /// </summary>
        public DIIstrumentDoubleContactSwitch(DoubleContactSwitchInstrument instrument)
            : base(instrument)
        {
            SwitchType = instrument.SwitchType;
            FirstSetpoint = instrument.FirstSetpoint;
            DeadBandMax = instrument.DeadBandMax;
            DeadBandMin = instrument.DeadBandMin;
            SetpointLower = instrument.SetpointLower;
            SetpointUpper = instrument.SetpointUpper;
            SwitchCatgory = instrument.SwitchCatgory;
            SetpointError = instrument.SetpointError;

            SecondSwitchType = instrument.SecondSwitchType;
            SecondSetpoint = instrument.SecondSetpoint;
            SecondDeadBandMax = instrument.SecondDeadBandMax;
            SecondDeadBandMin = instrument.SecondDeadBandMin;
            SecondSetpointLower = instrument.SecondSetpointLower;
            SecondSetpointUpper = instrument.SecondSetpointUpper;
            SecondSwitchCatgory = instrument.SecondSwitchCatgory;
            SecondSetpointError = instrument.SecondSetpointError;
            SecondResolution = instrument.SecondResolution;
            SecondInputInfo = instrument.SecondInputInfo;
            // SecondErrorInfo must not be null here; its ErrorDataInfo is cast to the DI form so
            // it can be stored under tag 19.
            SecondErrorDataInfo = (DITErrorDataInfo)instrument.SecondErrorInfo.ErrorDataInfo;
        }

        /// <summary>
        /// This is the reverse of the converting constructor: the instrument type rebuilds itself
        /// from the stored values.
        /// </summary>
        public override TInstrument ConvertToTInstrument()
        {
            return new DoubleContactSwitchInstrument(this);
        }
    }
}
