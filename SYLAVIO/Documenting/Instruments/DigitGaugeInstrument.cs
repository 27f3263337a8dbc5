/*
 * Extends TInstrument with an analog output range and its own error info. Both constructors end in
 * SetAnalog, which builds a TErrorInfo that maps the instrument's InputInfo to the analog range.
 * Without analog error data, that error info stays null.
 */
using SYLAVIO.Documenting.DIErrors;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// A digital thermometer; its analog output (e.g. 4~20 mA) is judged by its own error data
    /// between the input range and AnalogOutputInfo.
    /// </summary>
    public class DigitGaugeInstrument : TInstrument
    {
        public DigitGaugeInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, string accuracy, double resolution, TErrorDataInfo errorDataInfo,
            TRange analogOutputInfo, TErrorDataInfo analogErrorDataInfo)
            : base(category, name, sn, location, owner, note, creationFlag, inputInfo, outputInfo, accuracy, resolution, errorDataInfo)
        {
            SetAnalog(analogOutputInfo, analogErrorDataInfo);
        }

        public DigitGaugeInstrument(DIInstrumentDigitGauge instrument)
            : base(instrument)
        {
            // The stored error data goes through the explicit cast, which maps null to null.
            SetAnalog(instrument.AnalogOutputInfo, (TErrorDataInfo)instrument.AnalogErrorDataInfo);
        }

        public TRange AnalogOutputInfo { get; set; }

        public IError AnalogErrorInfo { get; protected set; }

        private void SetAnalog(TRange analogOutputInfo, TErrorDataInfo analogErrorDataInfo)
        {
            AnalogOutputInfo = analogOutputInfo;
            // InputInfo is already set by the base constructor at this point. Changing
            // AnalogOutputInfo later does not rebuild AnalogErrorInfo.
            AnalogErrorInfo = analogErrorDataInfo != null ? new TErrorInfo(analogErrorDataInfo, InputInfo, analogOutputInfo) : null;
        }

        public override DIInstrument ConvertToDIInstrument()
        {
            // Gives the stored form, which this class's second constructor reads back.
            return new DIInstrumentDigitGauge(this);
        }
    }
}
