using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// An RTD: its temperature range, resistance range, curve and tolerance in temperature.
    /// </summary>
    public class RTDForm : RangeInstrumentForm
    {
        private static readonly string[] RTDNames = { "Pt100(385)", "Pt200(385)", "Pt500(385)", "Pt1000(385)", "Pt100(3916)", "Pt100(3926)" };

        public RTDForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_RTD, ErrorMode.Input, RTDNames)
        {
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            return new SensorInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error);
        }
    }
}
