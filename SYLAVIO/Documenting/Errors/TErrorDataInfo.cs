using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// What an instrument's errors are judged against: the side (mode), the tolerance texts (one
    /// per segment, e.g. "± 0.5 °C" or "± 0.2 %"), the texts shown for them, whether a tolerance
    /// is of the value or of the reading, and the transfer function by name (null: linear).
    /// </summary>
    public class TErrorDataInfo
    {
        public TErrorDataInfo(InstrumentCategory category, ErrorSegmentMethod segmentMethod, ErrorMode mode, double[] segmentPoints,
            string[] toleranceStrs, string[] displayToleranceStrs, ErrorType errorType, string xferFunctionName)
        {
            Category = category;
            SegmentMethod = segmentMethod;
            Mode = mode;
            SegmentPoints = segmentPoints;
            ToleranceStrs = toleranceStrs;
            DisplayToleranceStrs = displayToleranceStrs;
            ErrorType = errorType;
            XferFunctionName = xferFunctionName;
        }

        public InstrumentCategory Category { get; private set; }

        public ErrorSegmentMethod SegmentMethod { get; private set; }

        public ErrorMode Mode { get; private set; }

        /// <summary>
        /// The ends of the segments on the error side, ascending: n + 1 points for n segments.
        /// </summary>
        public double[] SegmentPoints { get; private set; }

        public string[] ToleranceStrs { get; private set; }

        public string[] DisplayToleranceStrs { get; private set; }

        public ErrorType ErrorType { get; private set; }

        public string XferFunctionName { get; private set; }
    }
}
