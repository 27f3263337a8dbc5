/*
 * Runtime transmitter: TInstrument's values plus TransmitterType and HartProcessType. One
 * constructor takes them as values, the other copies them from a DIInstrumentTransmitter, and
 * ConvertToDIInstrument writes them back into that record kind, so these two properties must stay
 * in step on both sides.
 */
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// A temperature transmitter: its output is analog or digital, and a HART one is checked on
    /// the process value HartProcessType names.
    /// </summary>
    public class TransmitterInstrument : TInstrument
    {
        public TransmitterInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, string accuracy, double resolution, TErrorDataInfo errorDataInfo,
            TransmitterType transmitterType, HartProcessType hartProcessType)
            : base(category, name, sn, location, owner, note, creationFlag, inputInfo, outputInfo, accuracy, resolution, errorDataInfo)
        {
            TransmitterType = transmitterType;
            HartProcessType = hartProcessType;
        }

        public TransmitterInstrument(DIInstrumentTransmitter instrument)
            : base(instrument)
        {
            // The base constructor copies the common values first; only these two come from the
            // transmitter record itself.
            TransmitterType = instrument.TransmitterType;
            HartProcessType = instrument.HartProcessType;
        }

        public TransmitterType TransmitterType { get; set; }

        public HartProcessType HartProcessType { get; set; }

        public override DIInstrument ConvertToDIInstrument()
        {
            // DIInstrumentTransmitter is registered under ProtoInclude tag 103 of DIInstrument, so
            // the record reads back as a transmitter.
            return new DIInstrumentTransmitter(this);
        }
    }
}
