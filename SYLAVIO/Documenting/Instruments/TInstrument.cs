using System;
using System.Reflection;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// An instrument under test: who and where it is, its input and output ranges and the
    /// errors it is judged by. Each kind stores itself as its own DIInstrument.
    /// </summary>
    public abstract class TInstrument
    {
        #region Constructors
        /// <summary>
        /// A new instrument with a new Id. The error data, when given, is judged between the input
        /// and the output range.
        /// </summary>
        protected TInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, string accuracy, double resolution, TErrorDataInfo errorDataInfo)
        {
            Id = Guid.NewGuid();
            Category = category;
            Name = name;
            SN = sn;
            Location = location;
            Owner = owner;
            Note = note;
            CreationFlag = creationFlag;
            InputInfo = inputInfo;
            OutputInfo = outputInfo;
            Accuracy = accuracy;
            Resolution = resolution;
            ErrorInfo = errorDataInfo != null ? new TErrorInfo(errorDataInfo, inputInfo, outputInfo) : null;
        }

        protected TInstrument(DIInstrument instrument)
            : this(instrument.Category, instrument.Name, instrument.SN, instrument.Location, instrument.Owner, instrument.Note,
                  (CreationFlag)instrument.CreationFlag, instrument.InputInfo, instrument.OutputInfo, instrument.Accuracy,
                  instrument.Resolution, (TErrorDataInfo)instrument.ErrorDataInfo)
        {
            Id = instrument.Id;
        }
        #endregion

        #region Properties
        public Guid Id { get; private set; }

        public InstrumentCategory Category { get; set; }

        public string Name { get; set; }

        public string SN { get; set; }

        public string Location { get; set; }

        public string Owner { get; set; }

        public string Note { get; set; }

        public CreationFlag CreationFlag { get; set; }

        public TRange InputInfo { get; set; }

        public TRange OutputInfo { get; set; }

        public string Accuracy { get; set; }

        public double Resolution { get; set; }

        public IError ErrorInfo { get; protected set; }
        #endregion

        #region Methods
        /// <summary>
        /// Takes every value of an instrument of the same kind, keeping this one's Id.
        /// </summary>
        public void Edit(TInstrument instrument)
        {
            Guid id = Id;
            for (Type type = GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(this, field.GetValue(instrument));
            }
            Id = id;
        }

        /// <summary>
        /// The stored form of this instrument.
        /// </summary>
        public abstract DIInstrument ConvertToDIInstrument();
        #endregion
    }
}
