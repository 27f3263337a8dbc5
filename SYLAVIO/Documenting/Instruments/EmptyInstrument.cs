using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// Stands for an instrument a task names but the store no longer holds: only its name and SN
    /// are known, so it has no ranges, no errors and no stored form.
    /// </summary>
    public class EmptyInstrument : TInstrument
    {
        public EmptyInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note)
            : base(category, name, sn, location, owner, note, CreationFlag.Local, null, null, string.Empty, 0, null)
        {
        }

        /// <summary>
        /// Null: a placeholder is not stored.
        /// </summary>
        public override DIInstrument ConvertToDIInstrument()
        {
            return null;
        }
    }
}
