/*
 * Protobuf contract for a transmitter that stores the transmitter type and the HART process type
 * on top of the base instrument fields; they are copied from a TransmitterInstrument when saving
 * and handed back to a new TransmitterInstrument when loading.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Documenting.Instruments;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    [ProtoContract()]
    public class DIInstrumentTransmitter : DIInstrument
    {

        /// <summary>
        /// These defaults apply to objects built by the parameterless constructor. IsRequired on
        /// both members makes protobuf-net write them even when they hold the enum's zero value.
        /// </summary>
        private TransmitterType _transmitterType = TransmitterType.Analog;
        /// <summary>
        /// 变送器类型（模拟/电流数字/电压数字/频率数字）
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public TransmitterType TransmitterType
        {
            get { return _transmitterType; }
            set { _transmitterType = value; }
        }

        private HartProcessType _hartProcessType = HartProcessType.AO;
        /// <summary>
        /// 应该输出的过程量类型
        /// </summary>
        [ProtoMember(2, IsRequired=true)]        
        public HartProcessType HartProcessType
        {
            get { return _hartProcessType; }
            set { _hartProcessType = value; }
        }
        
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor before it fills
        /// members from the stream.
        /// </summary>
        public DIInstrumentTransmitter()
        {
        }

        public DIInstrumentTransmitter(TransmitterInstrument instrument)
            : base(instrument)
        {
            TransmitterType = instrument.TransmitterType;
            HartProcessType = instrument.HartProcessType;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TransmitterInstrument(this);
        }
    }
}
