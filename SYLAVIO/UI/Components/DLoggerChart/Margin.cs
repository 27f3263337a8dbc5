namespace SYLAVIO.UI.Components.DLoggerChart
{
    /// <summary>
    /// The space between a chart's edges and its grid, in pixels.
    /// </summary>
    public class Margin
    {
        public Margin(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }
    }
}
