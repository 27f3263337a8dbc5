/*
 * Declares the protobuf contract for the values all instruments share. The protected constructor
 * copies them from a TInstrument for the subtype being built; each subtype adds its own members
 * and its ConvertToTInstrument. protobuf-net writes the subtype's part under the ProtoInclude tag
 * that names it.
 */
using System;
using ProtoBuf;
using SYLAVIO.Documenting.DIErrors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Stored form of an instrument: the values every instrument has. Each kind adds its own in a
    /// subtype; a record read as DIInstrument comes back as the subtype it was written as.
    /// </summary>
    [ProtoContract()]
    [ProtoInclude(100, typeof(DIInstrumentSensor))]
    [ProtoInclude(101, typeof(DIInstrumentGauge))]
    [ProtoInclude(102, typeof(DIInstrumentDigitGauge))]
    [ProtoInclude(103, typeof(DIInstrumentTransmitter))]
    [ProtoInclude(104, typeof(DIInstrumentSwitch))]
    [ProtoInclude(105, typeof(DIIstrumentDoubleContactSwitch))]
    public abstract class DIInstrument
    {
        #region Properties
        /// <summary>
        /// Members use tags 1 to 13 and the subtypes use 100 to 105, so the two ranges never
        /// overlap; stored records depend on these numbers, so changing or reusing one makes
        /// existing data read wrongly.
        /// </summary>
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public string SN { get; set; }

        [ProtoMember(4)]
        public string Location { get; set; }

        [ProtoMember(5)]
        public string Owner { get; set; }

        [ProtoMember(6)]
        public string Note { get; set; }

        /// <summary>
        /// IsRequired writes the category even when it is the enum's zero value.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public InstrumentCategory Category { get; set; }

        [ProtoMember(8)]
        public ushort CreationFlag { get; set; }

        [ProtoMember(9)]
        public string Accuracy { get; set; }

        [ProtoMember(10)]
        public double Resolution { get; set; }

        [ProtoMember(11)]
        public DIRange InputInfo { get; set; }

        [ProtoMember(12)]
        public DIRange OutputInfo { get; set; }

        [ProtoMember(13)]
        public DITErrorDataInfo ErrorDataInfo { get; set; }
        #endregion

        protected DIInstrument()
        {
        }

        protected DIInstrument(TInstrument instrument)
        {
            Id = instrument.Id;
            Name = instrument.Name;
            SN = instrument.SN;
            Location = instrument.Location;
            Owner = instrument.Owner;
            Note = instrument.Note;
            Category = instrument.Category;
            // The flag enum is stored as its plain ushort value.
            CreationFlag = (ushort)instrument.CreationFlag;
            Accuracy = instrument.Accuracy;
            Resolution = instrument.Resolution;
            InputInfo = instrument.InputInfo;
            OutputInfo = instrument.OutputInfo;
            // A missing ErrorInfo stores no error data; otherwise its ErrorDataInfo is cast to the
            // stored form.
            ErrorDataInfo = instrument.ErrorInfo != null ? (DITErrorDataInfo)instrument.ErrorInfo.ErrorDataInfo : null;
        }

        /// <summary>
        /// Rebuilds the runtime instrument of this record's kind.
        /// </summary>
        public abstract TInstrument ConvertToTInstrument();
    }
}
