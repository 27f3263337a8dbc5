/*
 * Judges the measured points of one instrument against its tolerances. The constructor builds an
 * ErrorModeCalculation from the error data's mode, both ranges and the named transfer function; it
 * gives each point's absolute error and the ideal error-side value for a set value. GetError finds
 * the tolerance of the segment that value falls in. The Calculate methods combine these into the
 * largest error, hysteresis and repeatability for process points, or into the setpoint error, dead
 * band and repeatability for switch contacts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.TxFunctions;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// The errors of an instrument from its error data and ranges: each point's error on the side
    /// the mode picks (ErrorModeCalculation), judged against the tolerance of the segment the
    /// point lies in.
    /// </summary>
    public class TErrorInfo : IError
    {
        private readonly ErrorModeCalculation calculation;

        /// <summary>
        /// errorDataInfo must not be null; its Mode and XferFunctionName are read here.
        /// </summary>
        public TErrorInfo(TErrorDataInfo errorDataInfo, TRange inputRange, TRange outputRange)
        {
            ErrorDataInfo = errorDataInfo;
            calculation = new ErrorModeCalculation(errorDataInfo.Mode, inputRange, outputRange,
                TXferFunction.Create(errorDataInfo.XferFunctionName, inputRange, outputRange));
        }

        #region Properties
        public TErrorDataInfo ErrorDataInfo { get; private set; }

        /// <summary>
        /// The allowed dead band of a switch contact; not judged unless DeadBandMax is above
        /// DeadBandMin.
        /// </summary>
        public double DeadBandMin { get; set; }

        public double DeadBandMax { get; set; }

        public string AbsoluteErrorUnitText
        {
            get { return calculation.AbsoluteUnitText; }
        }

        /// <summary>
        /// The unit errors are judged in: "%" for a tolerance in % of the span, else the error
        /// side's unit.
        /// </summary>
        public string ResultErrorUnitText
        {
            get
            {
                // Takes the unit from the tolerance at the range's lower value, so all segments
                // are expected to share one kind of tolerance.
                TError error = GetError(calculation.Range.Lrv);
                return error != null ? error.GetUnitText(AbsoluteErrorUnitText) : AbsoluteErrorUnitText;
            }
        }

        private double Span
        {
            // Absolute, so a reversed range with Urv below Lrv still gives a positive span.
            get { return Math.Abs(calculation.Range.Urv - calculation.Range.Lrv); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The tolerance at a value on the error side: the segment's, or the only one for
        /// FullRange; null without tolerance texts.
        /// </summary>
        public TError GetError(double value)
        {
            string[] tolerances = ErrorDataInfo.ToleranceStrs;
            if (tolerances == null || tolerances.Length == 0)
                return null;
            double[] points = ErrorDataInfo.SegmentPoints;
            int index = 0;
            // SegmentPoints holds segment edges. With points 0, 50, 100 and value 70, the loop
            // stops at index 1, the second segment. A value of exactly 50 stays in the first
            // because the test is strict, and values outside the points fall into the first or
            // last segment.
            if (ErrorDataInfo.SegmentMethod == ErrorSegmentMethod.Segments && points != null)
            {
                while (index < points.Length - 2 && value > points[index + 1])
                    index++;
            }
            // If there are more segments than tolerance texts, the extra segments all use the last
            // text; a missing display text leaves display null.
            index = Math.Min(index, tolerances.Length - 1);
            string[] displays = ErrorDataInfo.DisplayToleranceStrs;
            string display = displays != null && index < displays.Length ? displays[index] : null;
            return ErrorDataInfo.ErrorType == ErrorType.ReadingError ? new TReadingError(tolerances[index], display) : new TError(tolerances[index], display);
        }

        public ErrorResult CalculateError(TValue setValue, TValue inputValue, TValue outputValue)
        {
            // values[0] is the error that is reported and judged; values[1] is what the limit is
            // taken from.
            TValue[] values = calculation.GetAbsErrorValues(inputValue, outputValue);
            TError error = GetError(calculation.GetIdealValueForSetValue(setValue));
            // Without tolerances, the absolute error is given as the result and the point is never
            // over.
            if (error == null)
                return new ErrorResult(values[0], values[0], false, null);
            int decimals = Math.Max(values[0].Decimals, error.Decimals);
            double limit = error.GetLimit(values[1]);
            double result = error.GetResultError(values[0], Span);
            // A point is over only when the rounded error exceeds the limit, so an error equal to
            // the limit passes; for example, limit 0.25 and result 0.251 at two decimals rounds to
            // 0.25 and passes.
            return new ErrorResult(values[0], new TValue(result, decimals), Math.Abs(Math.Round(result, decimals)) > limit, new TValue(limit, decimals));
        }

        /// <summary>
        /// list is a list of repeats, each a list of points in run order. Points at the same index
        /// in different repeats are compared for repeatability, so every repeat must keep the same
        /// point order. Null points are skipped but still hold their index.
        /// </summary>
        public MultiErrorResults CalculateErrors(TProcessResultPointList list)
        {
            ErrorResult max = null;
            TProcessResultPoint maxPoint = null;
            bool over = false, hysteresisOver = false, repeatabilityOver = false;
            TValue hysteresis = null, repeatability = null;
            Dictionary<int, List<ErrorResult>> byPosition = new Dictionary<int, List<ErrorResult>>();
            for (int i = 0; i < list.Count; i++)
            {
                // A set value met twice in one repeat was reached rising and falling.
                Dictionary<double, ErrorResult> bySetValue = new Dictionary<double, ErrorResult>();
                for (int j = 0; j < list[i].Count; j++)
                {
                    TProcessResultPoint point = list[i][j];
                    if (point == null)
                        continue;
                    ErrorResult result = CalculateError(point.SetValue, point.InputValue, point.OutputValue);
                    over |= result.IsOver;
                    // On equal magnitudes, the earlier point stays the maximum.
                    if (max == null || Math.Abs(result.ResultErrorValue) > Math.Abs(max.ResultErrorValue))
                    {
                        max = result;
                        maxPoint = point;
                    }
                    ErrorResult other;
                    // A third point with the same set value is compared with the first one, not
                    // the second.
                    if (bySetValue.TryGetValue(point.SetValue, out other))
                        Spread(ref hysteresis, ref hysteresisOver, new List<ErrorResult> { other, result });
                    else
                        bySetValue[point.SetValue] = result;
                    if (!byPosition.ContainsKey(j))
                        byPosition[j] = new List<ErrorResult>();
                    byPosition[j].Add(result);
                }
            }
            // An index reached in only one repeat gives no spread.
            foreach (List<ErrorResult> results in byPosition.Values.Where(r => r.Count > 1))
                Spread(ref repeatability, ref repeatabilityOver, results);
            return new MultiErrorResults(
                new ErrorResultItem(maxPoint != null ? GetError(calculation.GetIdealValueForSetValue(maxPoint.SetValue)) : null, max != null ? max.ResultErrorValue : null, over),
                new ErrorResultItem(null, hysteresis, hysteresisOver),
                new ErrorResultItem(null, repeatability, repeatabilityOver));
        }

        /// <summary>
        /// Keeps the largest spread (largest less smallest error) of the results, and whether a
        /// spread was over their allowed error.
        /// </summary>
        private static void Spread(ref TValue largest, ref bool isOver, List<ErrorResult> results)
        {
            // Errors 0.12 and -0.05 give a spread of 0.17; its decimals and allowed error come
            // from the first result only.
            double spread = results.Max(r => r.ResultErrorValue.Value) - results.Min(r => r.ResultErrorValue.Value);
            int decimals = results[0].ResultErrorValue.Decimals;
            if (largest == null || spread > largest)
                largest = new TValue(spread, decimals);
            isOver |= results[0].Tolerance != null && Math.Round(spread, decimals) > results[0].Tolerance;
        }

        public SwitchErrorResults CalculateContactErrors(List<Dictionary<int, TContactResultPoint>> list)
        {
            TValue setpoint = TContactResultPointList.GetSetpointValue(list);
            double closing = 0, opening = 0;
            foreach (TContactResultPoint point in list.SelectMany(points => points.Values))
            {
                if (point.SWState == SwitchStatus.Close)
                    closing += Math.Abs(point.ActionValue - setpoint);
                else
                    opening += Math.Abs(point.ActionValue - setpoint);
            }
            // Infers the contact type: the state whose actions lie nearer the setpoint in total is
            // taken as the switching one. Setpoint 10 with closing at 10.2 and opening at 9.5
            // gives 0.2 against 0.5, so NO; a tie also gives NO.
            return CalculateSwitchErrors(list, closing <= opening ? SwitchType.NO : SwitchType.NC);
        }

        public SwitchErrorResults CalculateSwitchErrors(List<Dictionary<int, TContactResultPoint>> list, SwitchType switchType)
        {
            TValue setpoint = TContactResultPointList.GetSetpointValue(list);
            SwitchStatus switching = switchType == SwitchType.NO ? SwitchStatus.Close : SwitchStatus.Open;
            SwitchStatus resetting = switching == SwitchStatus.Close ? SwitchStatus.Open : SwitchStatus.Close;
            TError error = setpoint != null ? GetError(calculation.GetIdealValueForSetValue(setpoint)) : null;
            // Without a tolerance the limit is double.MaxValue, so neither the setpoint error nor
            // repeatability can be over.
            double limit = error != null ? error.GetLimit(setpoint) : double.MaxValue;
            List<double> actions = new List<double>();
            TValue maxError = null, deadband = null;
            bool deadbandOver = false;
            int decimals = 0;
            foreach (Dictionary<int, TContactResultPoint> points in list)
            {
                TContactResultPoint action, reset;
                // Each dictionary is one repeat keyed by switch state; a repeat without the
                // switching action is skipped entirely.
                if (!points.TryGetValue((int)switching, out action))
                    continue;
                // decimals is a running maximum, so values kept from earlier repeats may carry
                // fewer decimals than later ones.
                decimals = Math.Max(decimals, Math.Max(action.ActionValue.Decimals, error != null ? error.Decimals : 0));
                actions.Add(action.ActionValue);
                double deviation = ResultError(error, action.ActionValue - setpoint);
                if (maxError == null || Math.Abs(deviation) > Math.Abs(maxError))
                    maxError = new TValue(deviation, decimals);
                if (points.TryGetValue((int)resetting, out reset))
                {
                    double band = Math.Round(Math.Abs(action.ActionValue - reset.ActionValue), decimals);
                    if (deadband == null || band > deadband)
                        deadband = new TValue(band, decimals);
                    // A band equal to either limit passes.
                    deadbandOver |= DeadBandMax > DeadBandMin && (band < DeadBandMin || band > DeadBandMax);
                }
            }
            // The spread of the switching points is converted by the tolerance in the same way as
            // the deviation.
            TValue repeatability = actions.Count > 0 ? new TValue(ResultError(error, actions.Max() - actions.Min()), decimals) : null;
            return new SwitchErrorResults(
                new ErrorResultItem(error, maxError, maxError != null && Math.Abs(Math.Round(maxError, decimals)) > limit),
                new ErrorResultItem(error, deadband, deadbandOver),
                new ErrorResultItem(error, repeatability, repeatability != null && Math.Round(repeatability, decimals) > limit));
        }

        private double ResultError(TError error, double absError)
        {
            // Turns an absolute error into the tolerance's result form using the span; without a
            // tolerance it stays absolute.
            return error != null ? error.GetResultError(absError, Span) : absError;
        }
        #endregion
    }
}
