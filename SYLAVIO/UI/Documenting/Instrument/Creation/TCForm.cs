/*
 * Creates or edits a thermocouple and builds it as a SensorInstrument from the values
 * RangeInstrumentForm collects. Unlike the gauge forms, it gives the base the names of TC.InnerTCs
 * as its last argument instead of null.
 */
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;
using System.Linq;
using SelreFen.Formulae.Temperature.TCS;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A thermocouple: its temperature range, mV range, type and tolerance in temperature.
    /// </summary>
    public class TCForm : RangeInstrumentForm
    {
        public TCForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_TC, ErrorMode.Input, TC.InnerTCs.Select(tc => tc.Name).ToArray())
        {
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            // This is the same SensorInstrument build as the thermistor form; only the category
            // differs.
            return new SensorInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error);
        }
    }
}
