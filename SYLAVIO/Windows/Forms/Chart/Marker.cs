using System.Drawing;

namespace SYLAVIO.Windows.Forms.Chart
{
    /// <summary>
    /// A mark on a chart at a time (s) and value, in a shape and colour.
    /// </summary>
    public class Marker
    {
        public Marker(double time, double value, MarkerStyle style, Color color)
        {
            Time = time;
            Value = value;
            Style = style;
            Color = color;
        }

        public double Time { get; private set; }

        public double Value { get; private set; }

        public MarkerStyle Style { get; private set; }

        public Color Color { get; private set; }
    }
}
