using System.Drawing;
using System.Drawing.Imaging;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Drawing helpers shared by the controls, the list rows the apps paint and the printouts.
    /// </summary>
    public static class GraphicsHelper
    {
        /// <summary>
        /// The colour the pictures use for "no paint here" (magenta).
        /// </summary>
        public static readonly Color DefaultColorKey = Color.FromArgb(255, 0, 255);

        /// <summary>
        /// Draws the src part of img into dest, leaving the pixels of DefaultColorKey out.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image img, Rectangle dest, Rectangle src)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorKey(DefaultColorKey, DefaultColorKey);
                g.DrawImage(img, dest, src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// Draws text in rect at the given alignment; wrap lets a long text break into lines,
        /// else it is cut at the rectangle.
        /// </summary>
        public static void DrawString(Graphics g, string text, Font font, Color color, Rectangle rect, Alignment alignment, bool wrap)
        {
            using (StringFormat format = GetStringFormat(alignment))
            using (SolidBrush brush = new SolidBrush(color))
            {
                if (!wrap)
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, font, brush, rect, format);
            }
        }

        /// <summary>
        /// A new StringFormat for the alignment; the caller disposes it.
        /// </summary>
        public static StringFormat GetStringFormat(Alignment alignment)
        {
            StringFormat format = new StringFormat();
            switch (alignment)
            {
                case Alignment.TopLeft:
                case Alignment.MiddleLeft:
                    format.Alignment = StringAlignment.Near;
                    break;
                case Alignment.TopRight:
                case Alignment.MiddleRight:
                    format.Alignment = StringAlignment.Far;
                    break;
                default:
                    format.Alignment = StringAlignment.Center;
                    break;
            }
            format.LineAlignment = (alignment == Alignment.TopLeft || alignment == Alignment.TopRight)
                ? StringAlignment.Near : StringAlignment.Center;
            return format;
        }
    }
}
