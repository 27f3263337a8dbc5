using System;
using SYLAVIO.Documenting.Serialization.DIInstruments;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// The instruments in the documenting store (the same records SCPIManager serves).
    /// </summary>
    public static class InstrumentManager
    {
        /// <summary>
        /// The instrument with this Id, or null when the store does not hold it.
        /// </summary>
        public static TInstrument Load(Guid id)
        {
            DIInstrument instrument = SCPIManager.LoadInstrument(id);
            return instrument != null ? instrument.ConvertToTInstrument() : null;
        }

        public static void Add(TInstrument instrument)
        {
            SCPIManager.AddInstrument(instrument.ConvertToDIInstrument());
        }

        public static void Update(TInstrument instrument)
        {
            SCPIManager.UpdateInstrument(instrument.ConvertToDIInstrument());
        }
    }
}
