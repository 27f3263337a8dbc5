using System;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// A tolerance of the reading: "± 1 %" allows 1 % of the reference value at each point, so
    /// the allowed error differs from point to point. Errors are judged absolute.
    /// </summary>
    public class TReadingError : TError
    {
        public TReadingError(string text, string displayText)
            : base(text, displayText)
        {
        }

        public override double GetResultError(double absError, double span)
        {
            return absError;
        }

        public override double GetLimit(double reference)
        {
            return IsPercent ? Tolerance / 100 * Math.Abs(reference) : Tolerance;
        }

        public override string GetUnitText(string absoluteUnitText)
        {
            return absoluteUnitText;
        }
    }
}
