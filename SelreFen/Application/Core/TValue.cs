using SelreFen.Conversion;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A value with the number of decimals it is shown and stored with.
    /// </summary>
    public class TValue
    {
        public TValue(double value, int decimals)
        {
            Value = value;
            Decimals = decimals;
        }

        public double Value { get; private set; }

        public int Decimals { get; private set; }

        public static implicit operator double(TValue value)
        {
            return value.Value;
        }

        /// <summary>
        /// The value with its decimals, e.g. "12.30".
        /// </summary>
        public override string ToString()
        {
            return TextConverter.Format(Value, Decimals);
        }
    }
}
