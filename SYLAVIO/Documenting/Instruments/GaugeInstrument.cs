using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// A thermometer read off a scale (liquid in glass, bimetallic, filled system, transformer
    /// windings, surface); ScaleInterval is the value of one scale division.
    /// </summary>
    public class GaugeInstrument : TInstrument
    {
        public GaugeInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, string accuracy, double resolution, TErrorDataInfo errorDataInfo,
            double scaleInterval)
            : base(category, name, sn, location, owner, note, creationFlag, inputInfo, outputInfo, accuracy, resolution, errorDataInfo)
        {
            ScaleInterval = scaleInterval;
        }

        public GaugeInstrument(DIInstrumentGauge instrument)
            : base(instrument)
        {
            ScaleInterval = instrument.ScaleInterval;
        }

        public double ScaleInterval { get; set; }

        public override DIInstrument ConvertToDIInstrument()
        {
            return new DIInstrumentGauge(this);
        }
    }
}
