using SelreFen.Application.Core;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// One figure of a summary (largest error, hysteresis, dead band ...): its value as text,
    /// whether it is over the limit, and the tolerance it was judged against.
    /// </summary>
    public class ErrorResultItem
    {
        public ErrorResultItem(TError error, TValue value, bool isOver)
        {
            Error = error;
            ResultErrorText = value != null ? value.ToString() : string.Empty;
            IsOver = isOver;
        }

        /// <summary>
        /// The tolerance (a TError or TReadingError); null when there is none.
        /// </summary>
        public object Error { get; private set; }

        public string ToleranceText
        {
            get { return Error != null ? Error.ToString() : string.Empty; }
        }

        public string ResultErrorText { get; private set; }

        public bool IsOver { get; private set; }

        public override string ToString()
        {
            return ResultErrorText;
        }
    }
}
