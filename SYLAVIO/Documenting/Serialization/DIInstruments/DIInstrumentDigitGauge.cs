/*
 * Declares the protobuf contract for a digital thermometer's extra values, copied from a
 * DigitGaugeInstrument and turned back into one by ConvertToTInstrument.
 */
using ProtoBuf;
using SYLAVIO.Documenting.DIErrors;
using SYLAVIO.Documenting.Instruments;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Stored form of a digital thermometer: its analog output range and error data.
    /// </summary>
    [ProtoContract()]
    [ProtoInclude(100, typeof(DIInstrumentRTDDialGauge))]
    public class DIInstrumentDigitGauge : DIInstrument
    {
        /// <summary>
        /// Tags restart at 1 because protobuf-net keeps each subtype's members in their own nested
        /// message; tag 100 is taken by the RTD dial gauge subtype.
        /// </summary>
        [ProtoMember(1)]
        public DIRange AnalogOutputInfo { get; set; }

        [ProtoMember(2)]
        public DITErrorDataInfo AnalogErrorDataInfo { get; set; }

        public DIInstrumentDigitGauge()
        {
        }

        public DIInstrumentDigitGauge(DigitGaugeInstrument instrument)
            : base(instrument)
        {
            AnalogOutputInfo = instrument.AnalogOutputInfo;
            // With no analog error info, null is stored.
            AnalogErrorDataInfo = instrument.AnalogErrorInfo != null ? (DITErrorDataInfo)instrument.AnalogErrorInfo.ErrorDataInfo : null;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new DigitGaugeInstrument(this);
        }
    }
}
