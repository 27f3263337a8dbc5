using System.Drawing;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A cell of a ucTable. A merged cell spans RowSpan rows and ColumnSpan columns; the cells it
    /// covers point to it through Owner.
    /// </summary>
    public class TableCell
    {
        /// <summary>
        /// The colour of a text written without one.
        /// </summary>
        public static Color DefaultForeColor = ThemesManager.Theme.TextClr;

        internal TableCell(int row, int column, string text)
        {
            Row = row;
            Column = column;
            Text = text ?? string.Empty;
            ForeColor = DefaultForeColor;
            RowSpan = ColumnSpan = 1;
        }

        internal int Row { get; private set; }

        internal int Column { get; private set; }

        internal string Text { get; set; }

        internal Color ForeColor { get; set; }

        internal int RowSpan { get; set; }

        internal int ColumnSpan { get; set; }

        /// <summary>
        /// The merged cell that covers this one, or null.
        /// </summary>
        internal TableCell Owner { get; set; }
    }
}
