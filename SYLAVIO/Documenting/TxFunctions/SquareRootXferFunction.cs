using System;
using SelreFen.Application.Core;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.TxFunctions
{
    /// <summary>
    /// The output follows the square root of the input's share of its range (flow from a
    /// differential pressure): out = Lo + (Uo - Lo)·√((in - Li)/(Ui - Li)). Below the lower end
    /// the output stays at its lower end.
    /// </summary>
    public class SquareRootXferFunction : TXferFunction
    {
        public const string NAME = "SquareRoot";

        private readonly TRange input;
        private readonly TRange output;

        public SquareRootXferFunction(TRange input, TRange output)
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
            double share = (value - input.Lrv) / (input.Urv - input.Lrv);
            return output.Lrv + (output.Urv - output.Lrv) * Math.Sqrt(Math.Max(0, share));
        }

        public override double GetNominalInput(TValue value)
        {
            double share = (value - output.Lrv) / (output.Urv - output.Lrv);
            return input.Lrv + (input.Urv - input.Lrv) * share * Math.Abs(share);
        }
    }
}
