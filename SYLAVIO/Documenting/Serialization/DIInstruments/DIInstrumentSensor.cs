using ProtoBuf;
using SYLAVIO.Documenting.Instruments;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Stored form of a SensorInstrument, which has no values beyond the common ones.
    /// </summary>
    [ProtoContract()]
    public class DIInstrumentSensor : DIInstrument
    {
        public DIInstrumentSensor()
        {
        }

        public DIInstrumentSensor(SensorInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new SensorInstrument(this);
        }
    }
}
