/*
 * Creates or edits a thermistor and builds it as a SensorInstrument. The base form supplies the
 * range, output range, tolerance and identity fields, and this class adds only the category and
 * the input error mode.
 */
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A thermistor: its temperature range, resistance range and tolerance in temperature.
    /// </summary>
    public class ThermistorForm : RangeInstrumentForm
    {
        public ThermistorForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_THERMISTOR, ErrorMode.Input, null)
        {
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            // The instrument's flag is always Valid, and error is passed through from the caller.
            return new SensorInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error);
        }
    }
}
