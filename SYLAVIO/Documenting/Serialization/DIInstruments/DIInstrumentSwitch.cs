/*
 * Declares the protobuf contract for a switch's setpoint and dead-band values, copied field by
 * field from a SwitchInstrument and rebuilt into one by ConvertToTInstrument.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Stored form of a single-contact switch; the members are numbered as the first contact of
    /// DIIstrumentDoubleContactSwitch.
    /// </summary>
    [ProtoContract()]
    public class DIInstrumentSwitch : DIInstrument
    {
        /// <summary>
        /// IsRequired writes SwitchType even when it is the enum's zero value; the doubles are left
        /// out when zero and read back as zero.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public SwitchType SwitchType { get; set; }

        [ProtoMember(2)]
        public double FirstSetpoint { get; set; }

        [ProtoMember(3)]
        public double DeadBandMax { get; set; }

        [ProtoMember(4)]
        public double DeadBandMin { get; set; }

        [ProtoMember(5)]
        public double SetpointLower { get; set; }

        [ProtoMember(6)]
        public double SetpointUpper { get; set; }

        [ProtoMember(7)]
        public SwitchCategory SwitchCatgory { get; set; }

        [ProtoMember(8)]
        public double SetpointError { get; set; }

        /// <summary>
        /// protobuf-net creates the record through this parameterless constructor when reading,
        /// then fills the members.
        /// </summary>
        public DIInstrumentSwitch()
        {
        }

        public DIInstrumentSwitch(SwitchInstrument instrument)
            : base(instrument)
        {
            SwitchType = instrument.SwitchType;
            FirstSetpoint = instrument.FirstSetpoint;
            DeadBandMax = instrument.DeadBandMax;
            DeadBandMin = instrument.DeadBandMin;
            SetpointLower = instrument.SetpointLower;
            SetpointUpper = instrument.SetpointUpper;
            // SwitchCatgory keeps its spelling on both sides; renaming the property would not
            // change stored data, since only tag 7 is written.
            SwitchCatgory = instrument.SwitchCatgory;
            SetpointError = instrument.SetpointError;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new SwitchInstrument(this);
        }
    }
}
