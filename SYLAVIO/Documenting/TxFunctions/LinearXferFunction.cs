/*
 * Converts between a transmitter's input and output by straight-line interpolation between the two
 * ranges' lower and upper range values; GetNominalInput is the exact inverse of GetNominalOutput.
 */
using SelreFen.Application.Core;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.TxFunctions
{
    /// <summary>
    /// The input range mapped straight onto the output range, e.g. 0~100 °C onto 4~20 mA.
    /// </summary>
    public class LinearXferFunction : TXferFunction
    {
        public const string NAME = "Linear";

        private readonly TRange input;
        private readonly TRange output;

        public LinearXferFunction(TRange input, TRange output)
        {
            this.input = input;
            this.output = output;
        }

        public override string Name
        {
            get { return NAME; }
        }

        public override double GetNominalOutput(TValue value)
        {
            // Example with 0~100 onto 4~20: an input of 25 gives 4 + 25 × 16 / 100 = 8, and
            // GetNominalInput(8) gives (8 − 4) × 100 / 16 = 25. An input range of zero width
            // divides by zero.
            return output.Lrv + (value - input.Lrv) * (output.Urv - output.Lrv) / (input.Urv - input.Lrv);
        }

        public override double GetNominalInput(TValue value)
        {
            return input.Lrv + (value - output.Lrv) * (input.Urv - input.Lrv) / (output.Urv - output.Lrv);
        }
    }
}
