using System.Drawing;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// One row of a ucListBox as its owner sees it: the bound object, where the row is, the fonts
    /// and brush to draw it with, and the image the box shows at its right end.
    /// </summary>
    public class LBItem
    {
        public LBItem(object bindingContext, Rectangle rect, Font textFont, Font secondTextFont, Brush textBrush)
        {
            BindingContext = bindingContext;
            Rect = rect;
            TextFont = textFont;
            SecondTextFont = secondTextFont;
            TextBrush = textBrush;
        }

        /// <summary>
        /// The object GetData gave for this row.
        /// </summary>
        public object BindingContext { get; private set; }

        /// <summary>
        /// The row in the list box's coordinates.
        /// </summary>
        public Rectangle Rect { get; internal set; }

        public Font TextFont { get; private set; }

        public Font SecondTextFont { get; private set; }

        public Brush TextBrush { get; private set; }

        public Image TailImage { get; set; }
    }
}
