using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// One tolerance, read from its text: "± 0.5 °C" is 0.5 in the error side's unit, "± 0.2 %" is
    /// 0.2 % of the span. Shown as its display text.
    /// </summary>
    public class TError
    {
        private readonly string displayText;

        public TError(string text, string displayText)
        {
            Match match = Regex.Match(text ?? string.Empty, @"\d+(\.(\d+))?");
            Tolerance = match.Success ? double.Parse(match.Value, CultureInfo.InvariantCulture) : 0;
            Decimals = match.Groups[2].Value.Length;
            IsPercent = text != null && text.Contains("%");
            this.displayText = displayText ?? text;
        }

        public double Tolerance { get; private set; }

        /// <summary>
        /// The decimals the tolerance is written with.
        /// </summary>
        public int Decimals { get; private set; }

        public bool IsPercent { get; private set; }

        /// <summary>
        /// The error as it is judged: absolute, or in % of the span.
        /// </summary>
        public virtual double GetResultError(double absError, double span)
        {
            return IsPercent ? absError / span * 100 : absError;
        }

        /// <summary>
        /// The largest allowed result error at this reference value.
        /// </summary>
        public virtual double GetLimit(double reference)
        {
            return Tolerance;
        }

        public virtual string GetUnitText(string absoluteUnitText)
        {
            return IsPercent ? "%" : absoluteUnitText;
        }

        public override string ToString()
        {
            return displayText;
        }
    }
}
