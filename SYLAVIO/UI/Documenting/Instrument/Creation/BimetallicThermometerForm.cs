using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A bimetallic thermometer: its scale range and tolerance.
    /// </summary>
    public class BimetallicThermometerForm : RangeInstrumentForm
    {
        public BimetallicThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_BIMETALLICTHERMOMETER, ErrorMode.Input, null)
        {
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            return new GaugeInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error, Resolution);
        }
    }
}
