using System.Drawing;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// Text formats for drawing the rows of a paged list of T1 items.
    /// </summary>
    public class ucGenericPageList<T1, T2>
    {
        /// <summary>
        /// Vertically centred, at the left, cut with an ellipsis.
        /// </summary>
        public static readonly StringFormat MiddleLeftFormat = new StringFormat(StringFormatFlags.NoWrap)
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter
        };

        /// <summary>
        /// Vertically centred, at the right, cut with an ellipsis.
        /// </summary>
        public static readonly StringFormat MiddleRightFormat = new StringFormat(StringFormatFlags.NoWrap)
        {
            Alignment = StringAlignment.Far,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter
        };
    }
}
