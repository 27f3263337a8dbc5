using System;
using SelreFen.Application.Core;

namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// A range of an instrument: lower and upper range values in a unit. With a resolution the
    /// values are shown with the resolution's decimals, otherwise with those of the range values.
    /// </summary>
    public class TRange
    {
        #region Constructors
        public TRange(IOType ioType, double resolution, TValue lrv, TValue urv, Unit unit)
        {
            IOType = ioType;
            Resolution = resolution;
            Lrv = lrv;
            Urv = urv;
            Unit = unit;
        }

        public TRange(TValue lrv, TValue urv, Unit unit)
            : this(IOType.AI, 0, lrv, urv, unit)
        {
        }
        #endregion

        #region Properties
        public IOType IOType { get; private set; }

        /// <summary>
        /// The smallest step shown, e.g. 0.01; 0 when not given.
        /// </summary>
        public double Resolution { get; private set; }

        public TValue Lrv { get; private set; }

        public TValue Urv { get; private set; }

        public Unit Unit { get; private set; }

        public string UnitText
        {
            get { return Unit != null ? Unit.Name : string.Empty; }
        }

        /// <summary>
        /// 0.01 gives 2, 0.5 gives 1; without a resolution the most decimals of Lrv and Urv.
        /// </summary>
        public int Decimals
        {
            get { return Resolution > 0 ? Math.Max(0, (int)Math.Ceiling(-Math.Log10(Resolution) - 1e-9)) : Math.Max(Lrv.Decimals, Urv.Decimals); }
        }

        /// <summary>
        /// Significant digits: the integer digits of the larger end plus the decimals, e.g. 5 for
        /// (0.00 ~ 100.00).
        /// </summary>
        public int Digits
        {
            get { return IntegerDigits(Math.Max(Math.Abs(Lrv.Value), Math.Abs(Urv.Value))) + Decimals; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The decimals that leave the given significant digits for the larger of the two values,
        /// e.g. 5 digits over 0..100 give 2; never below 0.
        /// </summary>
        public static int GetDecimals(int digits, double lower, double upper)
        {
            return Math.Max(0, digits - IntegerDigits(Math.Max(Math.Abs(lower), Math.Abs(upper))));
        }

        private static int IntegerDigits(double value)
        {
            return value < 1 ? 1 : (int)Math.Floor(Math.Log10(value)) + 1;
        }

        /// <summary>
        /// "(0.00 ~ 100.00)"
        /// </summary>
        public string ToLowerUpperString()
        {
            return string.Format("({0} ~ {1})", Lrv, Urv);
        }

        /// <summary>
        /// "(0.00 ~ 100.00)°C"
        /// </summary>
        public override string ToString()
        {
            return ToLowerUpperString() + UnitText;
        }
        #endregion
    }
}
