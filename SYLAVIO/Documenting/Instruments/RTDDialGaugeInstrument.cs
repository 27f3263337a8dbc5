using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// A dial thermometer with a built-in RTD: the RTD is judged by ErrorInfo, the dial's
    /// indication (in the input unit) by DialErrorInfo, the analog output as for a digital one.
    /// </summary>
    public class RTDDialGaugeInstrument : DigitGaugeInstrument
    {
        public RTDDialGaugeInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, string accuracy, double resolution, TErrorDataInfo errorDataInfo,
            TRange analogOutputInfo, TErrorDataInfo analogErrorDataInfo, TErrorDataInfo dialErrorDataInfo)
            : base(category, name, sn, location, owner, note, creationFlag, inputInfo, outputInfo, accuracy, resolution, errorDataInfo,
                  analogOutputInfo, analogErrorDataInfo)
        {
            DialErrorInfo = dialErrorDataInfo != null ? new TErrorInfo(dialErrorDataInfo, inputInfo, inputInfo) : null;
        }

        public RTDDialGaugeInstrument(DIInstrumentRTDDialGauge instrument)
            : base(instrument)
        {
            TErrorDataInfo dialErrorDataInfo = (TErrorDataInfo)instrument.DialErrorDataInfo;
            DialErrorInfo = dialErrorDataInfo != null ? new TErrorInfo(dialErrorDataInfo, InputInfo, InputInfo) : null;
        }

        public IError DialErrorInfo { get; protected set; }

        public override DIInstrument ConvertToDIInstrument()
        {
            return new DIInstrumentRTDDialGauge(this);
        }
    }
}
