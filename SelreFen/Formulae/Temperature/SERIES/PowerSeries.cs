using System;

namespace SelreFen.Formulae.Temperature.SERIES
{
    /// <summary>
    /// A power series c0 + c1·x + c2·x² + ... valid for x from Lower to Upper, as the published
    /// reference functions give their coefficients range by range.
    /// </summary>
    public class PowerSeries
    {
        private readonly double[] coefficients;

        public PowerSeries(double lower, double upper, params double[] coefficients)
        {
            this.Lower = lower;
            this.Upper = upper;
            this.coefficients = coefficients;
        }

        public double Lower { get; private set; }
        public double Upper { get; private set; }

        public bool Contains(double x)
        {
            return x >= Lower && x <= Upper;
        }

        /// <summary>
        /// Horner's scheme, from the highest power down.
        /// </summary>
        public double Evaluate(double x)
        {
            double sum = 0;
            for (int i = coefficients.Length - 1; i >= 0; i--)
                sum = sum * x + coefficients[i];
            return sum;
        }
    }
}
