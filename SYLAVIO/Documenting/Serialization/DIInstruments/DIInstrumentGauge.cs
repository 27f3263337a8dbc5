/*
 * Protobuf contract for a gauge instrument that adds the scale interval to the base instrument
 * fields; it is filled from a GaugeInstrument for saving and turned back into one through
 * ConvertToTInstrument.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Documenting.Instruments;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    [ProtoContract()]
    public class DIInstrumentGauge : DIInstrument
    {
        private double _scaleInterval = 1.0f;
        /// <summary>
        /// IsRequired makes protobuf-net write the interval even when it equals a default value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }

        public DIInstrumentGauge()
        {
        }

        public DIInstrumentGauge(GaugeInstrument instrument) : base(instrument)
        {
            ScaleInterval = instrument.ScaleInterval;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new GaugeInstrument(this);
        }
    }
}
