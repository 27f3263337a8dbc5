using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A digital thermometer: its display range and tolerance.
    /// </summary>
    public class DigitalThermometerForm : RangeInstrumentForm
    {
        public DigitalThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_DIGITALTHERMOMETER, ErrorMode.Input, null)
        {
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            return new DigitGaugeInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error, null, null);
        }
    }
}
