/*
 * Creates or edits a temperature transmitter. It differs from the other range forms by asking the
 * base for the output error mode and by building a TransmitterInstrument.
 */
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A temperature transmitter: its input range, output range (4..20 mA) and tolerance in output.
    /// </summary>
    public class TransmitterForm : RangeInstrumentForm
    {
        public TransmitterForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_TRANSMITTER, ErrorMode.Output, null)
        {
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            // Every transmitter made here is analog with HART process type AO; nothing on the form
            // can change these.
            return new TransmitterInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error, TransmitterType.Analog, HartProcessType.AO);
        }
    }
}
