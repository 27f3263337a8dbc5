using SelreFen.Application.Core;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// The error of one point: absolute, as judged (absolute or % of span), whether it is over the
    /// allowed error, and the allowed error (null without a tolerance).
    /// </summary>
    public class ErrorResult
    {
        public ErrorResult(TValue absErrorValue, TValue resultErrorValue, bool isOver, TValue tolerance)
        {
            AbsErrorValue = absErrorValue;
            ResultErrorValue = resultErrorValue;
            IsOver = isOver;
            Tolerance = tolerance;
        }

        public TValue AbsErrorValue { get; private set; }

        public TValue ResultErrorValue { get; private set; }

        public string ResultErrorValueText
        {
            get { return ResultErrorValue.ToString(); }
        }

        public bool IsOver { get; private set; }

        public TValue Tolerance { get; private set; }
    }
}
