namespace SYLAVIO.UI.Components.DLoggerChart
{
    /// <summary>
    /// An axis of a ucLogChart: its title, the number of grid divisions, the range shown and the
    /// decimals of its labels. The length in pixels the callers pass is not kept: the chart lays
    /// its axes over its own GridArea.
    /// </summary>
    public class DAxis
    {
        public DAxis(string title, int pixelLength, int divisions, double min, double max, int decimals)
        {
            Title = title;
            Divisions = divisions;
            Min = min;
            Max = max;
            Decimals = decimals;
        }

        public string Title { get; private set; }

        public int Divisions { get; private set; }

        public double Min { get; private set; }

        public double Max { get; internal set; }

        public int Decimals { get; private set; }

        /// <summary>
        /// Doubles the span until value lies in it; a time axis grows so with the data.
        /// </summary>
        internal void Stretch(double value)
        {
            if (Max <= Min)
                return;
            while (value > Max)
                Max = Min + (Max - Min) * 2;
        }
    }
}
