// Stand-in for the HART DD engine's parameter (DRADETO.FieldBus.HARTDD.Parser.Common.Param): a named
// variable of the online device with its last value read, and the commands that read and write it.
using System.Globalization;
using Stubs.Devices;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class Param
    {
        private readonly string name;
        private string value = string.Empty;

        public Param(string name)
        {
            this.name = name;
            ReadCommand = new HartCommand(this, false);
            WriteCommand = new HartCommand(this, true);
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The value was read from (or written to) the device and is current.
        /// </summary>
        public bool IsGood { get; private set; }

        public bool IsCanWrite
        {
            get { return HartTransmitter.IsWritable(name); }
        }

        public HartCommand ReadCommand { get; private set; }

        public HartCommand WriteCommand { get; private set; }

        public Param Clone()
        {
            Param copy = new Param(name);
            copy.value = value;
            copy.IsGood = IsGood;
            return copy;
        }

        /// <summary>
        /// Takes a value to write; 0 when it is no value of this parameter (a number expected).
        /// </summary>
        public int SetValue(string text)
        {
            double d;
            if (text == null || (HartTransmitter.IsNumeric(name) && !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)))
                return 0;
            value = text;
            IsGood = false;
            return 1;
        }

        /// <summary>
        /// The value the device gave (or took).
        /// </summary>
        internal void Load(string text)
        {
            value = text ?? string.Empty;
            IsGood = text != null;
        }

        internal string Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            return value;
        }
    }
}
