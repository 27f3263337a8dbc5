using System.Collections.Generic;
using System.Drawing;

namespace SYLAVIO.UI.Components.DLoggerChart
{
    /// <summary>
    /// A named line of a ucLogChart: its points, the pen it is drawn with, and the Y axis it
    /// belongs to.
    /// </summary>
    public class DLine
    {
        public DLine(string name, Color color, float width, bool leftAxis)
        {
            Name = name;
            LinePen = new Pen(color, width);
            LeftAxis = leftAxis;
            Data = new List<DPoint>();
        }

        public string Name { get; private set; }

        public List<DPoint> Data { get; set; }

        public Pen LinePen { get; private set; }

        /// <summary>
        /// True: drawn against the left Y axis, else against the right one.
        /// </summary>
        public bool LeftAxis { get; private set; }
    }
}
