using ProtoBuf;
using SYLAVIO.Documenting.DIErrors;
using SYLAVIO.Documenting.Instruments;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Stored form of an RTD dial gauge: a digital gauge's values and the dial's error data.
    /// </summary>
    [ProtoContract()]
    public class DIInstrumentRTDDialGauge : DIInstrumentDigitGauge
    {
        [ProtoMember(1)]
        public DITErrorDataInfo DialErrorDataInfo { get; set; }

        public DIInstrumentRTDDialGauge()
        {
        }

        public DIInstrumentRTDDialGauge(RTDDialGaugeInstrument instrument)
            : base(instrument)
        {
            DialErrorDataInfo = instrument.DialErrorInfo != null ? (DITErrorDataInfo)instrument.DialErrorInfo.ErrorDataInfo : null;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new RTDDialGaugeInstrument(this);
        }
    }
}
