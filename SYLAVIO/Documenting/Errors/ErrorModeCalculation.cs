/*
 * Computes the absolute error of a measured point and the reference value it is judged against, on
 * either the input side or the output side of a transfer function. The constructor fixes the mode,
 * keeps only the range of the chosen side and stores the transfer function. Both calculation
 * methods branch on that mode and use the transfer function to carry a value across from the other
 * side. Nothing can change after construction, because all setters are private.
 */
using System;
using SYLAVIO.Documenting.Constants;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.TxFunctions;
using SYLAVIO.Documenting.Resolutions;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SelreFen.Application.Core;

namespace SYLAVIO.Documenting.Errors
{
    internal class ErrorModeCalculation
    {
        private TRange _Range;
        public TRange Range
        {
            get { return _Range; }
            private set { _Range = value; }
        }

        public string AbsoluteUnitText
        {
            get { return Range != null ? Range.UnitText : String.Empty; }
        }

        private TXferFunction _xferFunction;
        public TXferFunction XferFunction
        {
            get { return _xferFunction; }
            private set { _xferFunction = value; }
        }

        private ErrorMode _Mode;
        public ErrorMode Mode
        {
            get { return _Mode; }
            private set { _Mode = value; }
        }

        public ErrorModeCalculation(ErrorMode mode, TRange inputRange, TRange outputRange, TXferFunction xfer)
        {
            // Range is the measured side's range; AbsoluteUnitText and the rounding in
            // GetIdealValueForSetValue both come from it.
            Range = mode == ErrorMode.Input ? inputRange : outputRange;
            Mode = mode;
            XferFunction = xfer;
        }

        public TValue[] GetAbsErrorValues(TValue input, TValue output)
        {
            if (Mode == ErrorMode.Input)
            {
                // Input mode: the nominal is the input that would ideally give the observed
                // output, and the error is nominal minus actual input. For example, a nominal of
                // 50.2 and an input of 50 give 0.2, and the actual input is returned as the
                // reference.
                double nominalInput = XferFunction.GetNominalInput(output);
                return new TValue[] { new TValue((nominalInput - input), input.Decimals), new TValue(input, input.Decimals) }; // Absolutfehler, Sollwert
            }
            else
            {
                // Output mode reverses the sign: the error is actual output minus the ideal output
                // for the input, and that ideal output is returned as the reference, both with the
                // output's decimals.
                double nominalOutput = XferFunction.GetNominalOutput(input);
                return new TValue[] { new TValue((output - nominalOutput), output.Decimals), new TValue(nominalOutput, output.Decimals) }; // Absolutfehler, Sollwert
            }
        }

        /// <summary>
        /// 获取SetValue对应Mode的理想Value。
        /// 如果Mode为Input，返回SetValue。
        /// 如果Mode为Output，返回SetValue在传输函数下的理想Value
        /// </summary>
        /// <param name="setValue"></param>
        /// <returns></returns>
        public TValue GetIdealValueForSetValue(TValue setValue)
        {
            if (Mode == ErrorMode.Input)
            {
                return setValue;
            }
            else
            {
                // Only output mode converts, and it rounds to Range.Decimals, which here is the
                // output range.
                return new TValue(XferFunction.GetNominalOutput(setValue), Range.Decimals);
            }
        }
    }
}
