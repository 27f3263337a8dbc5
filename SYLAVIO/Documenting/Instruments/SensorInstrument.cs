/*
 * Runtime form of an instrument that adds nothing to TInstrument's values: both constructors pass
 * straight to the base, and ConvertToDIInstrument turns it into a DIInstrumentSensor record.
 */
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// An instrument described by its ranges and transfer function alone: RTD, thermocouple,
    /// thermistor, temperature controller.
    /// </summary>
    public class SensorInstrument : TInstrument
    {
        public SensorInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, string accuracy, double resolution, TErrorDataInfo errorDataInfo)
            : base(category, name, sn, location, owner, note, creationFlag, inputInfo, outputInfo, accuracy, resolution, errorDataInfo)
        {
        }

        public SensorInstrument(DIInstrumentSensor instrument)
            : base(instrument)
        {
        }

        public override DIInstrument ConvertToDIInstrument()
        {
            // DIInstrumentSensor is registered under ProtoInclude tag 100 of DIInstrument, so the
            // stored record reads back as a sensor.
            return new DIInstrumentSensor(this);
        }
    }
}
