using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A grid of text cells drawn as one control: columns of fixed widths, rows of given heights,
    /// cells that can be merged over several rows and columns. Rows are addressed by their Number
    /// and columns from 0; writing to a cell a merge covers writes to the merged cell.
    /// </summary>
    public class ucTable : Control
    {
        private const int DefaultRowHeight = 40;

        private readonly TableCellCollection<TableColumn> columnHead = new TableCellCollection<TableColumn>();
        private readonly List<TableRow> rows = new List<TableRow>();
        private int columnHeadHeight = DefaultRowHeight;
        private int paddingTop;

        public ucTable()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Font = new Font("Arial", 11F, FontStyle.Regular);
            BackColor = ThemesManager.Theme.FormBackColor;
        }

        /// <summary>
        /// The columns.
        /// </summary>
        public TableCellCollection<TableColumn> ColumnHead
        {
            get { return columnHead; }
        }

        /// <summary>
        /// The height of the row of column head texts; 0 draws none.
        /// </summary>
        public int ColumnHeadHeight
        {
            get { return columnHeadHeight; }
            set { columnHeadHeight = value; Invalidate(); }
        }

        public bool ColumnHeadAlwaysVisible { get; set; }

        /// <summary>
        /// Space above the first row.
        /// </summary>
        public int PaddingTop
        {
            get { return paddingTop; }
            set { paddingTop = value; Invalidate(); }
        }

        /// <summary>
        /// True passes taps and drags on the table to the scrolling panel it lies on.
        /// </summary>
        public bool IsForwardingClickToParent { get; set; }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public int TotalWidth
        {
            get
            {
                int width = 0;
                foreach (TableColumn column in columnHead)
                    width += column.Width;
                return width;
            }
        }

        public int TotalHeight
        {
            get
            {
                int height = columnHeadHeight + paddingTop;
                foreach (TableRow row in rows)
                    height += row.Height;
                return height;
            }
        }

        public void AddColumn(string headText, int width)
        {
            columnHead.Add(new TableColumn(headText, width));
        }

        public TableRow AddRow(params string[] texts)
        {
            return AddRow(DefaultRowHeight, texts);
        }

        /// <summary>
        /// Adds a row with one cell per column; the texts fill the first cells.
        /// </summary>
        public TableRow AddRow(int height, params string[] texts)
        {
            TableRow row = new TableRow(rows.Count, height);
            for (int i = 0; i < columnHead.Count; i++)
                row.Add(new TableCell(row.Number, i, i < texts.Length ? texts[i] : string.Empty));
            rows.Add(row);
            Invalidate();
            return row;
        }

        /// <summary>
        /// Makes start span rowSpan rows and colSpan columns (cut at the table's edges).
        /// </summary>
        public void MergeCells(TableCell start, int rowSpan, int colSpan)
        {
            start.RowSpan = Math.Max(1, Math.Min(rowSpan, rows.Count - start.Row));
            start.ColumnSpan = Math.Max(1, Math.Min(colSpan, columnHead.Count - start.Column));
            for (int r = start.Row; r < start.Row + start.RowSpan; r++)
            {
                for (int c = start.Column; c < start.Column + start.ColumnSpan; c++)
                {
                    TableCell cell = rows[r][c];
                    if (cell != start)
                        cell.Owner = start;
                }
            }
            Invalidate();
        }

        public void SetCellText(int row, int col, string text)
        {
            GetShownCell(row, col).Text = text ?? string.Empty;
            Invalidate();
        }

        public void SetCellText(int row, int col, string text, Color foreColor)
        {
            SetCellText(row, col, text);
            SetTableCellColor(row, col, foreColor);
        }

        /// <summary>
        /// Sets the text colour of a cell; Color.Empty gives the default colour back.
        /// </summary>
        public void SetTableCellColor(int row, int col, Color color)
        {
            GetShownCell(row, col).ForeColor = color.IsEmpty ? TableCell.DefaultForeColor : color;
            Invalidate();
        }

        /// <summary>
        /// The cell at row, col, or the merged cell that covers it.
        /// </summary>
        private TableCell GetShownCell(int row, int col)
        {
            TableCell cell = rows[row][col];
            return cell.Owner ?? cell;
        }

        private ucPanel ScrollingParent
        {
            get { return IsForwardingClickToParent ? Parent as ucPanel : null; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ScrollingParent != null)
                ScrollingParent.BeginDrag(ScrollingParent.PointToClient(PointToScreen(e.Location)).Y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ScrollingParent != null)
                ScrollingParent.Drag(ScrollingParent.PointToClient(PointToScreen(e.Location)).Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ScrollingParent != null)
                ScrollingParent.EndDrag();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int[] lefts = new int[columnHead.Count + 1];
            for (int c = 0; c < columnHead.Count; c++)
                lefts[c + 1] = lefts[c] + columnHead[c].Width;
            int[] tops = new int[rows.Count + 1];
            tops[0] = columnHeadHeight + paddingTop;
            for (int r = 0; r < rows.Count; r++)
                tops[r + 1] = tops[r] + rows[r].Height;

            using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
            {
                if (columnHeadHeight > 0)
                {
                    for (int c = 0; c < columnHead.Count; c++)
                    {
                        Rectangle rect = new Rectangle(lefts[c], 0, columnHead[c].Width - 1, columnHeadHeight - 1);
                        g.DrawRectangle(pen, rect);
                        GraphicsHelper.DrawString(g, columnHead[c].HeadText, Font, ForeColor, rect, Alignment.MiddleCenter, true);
                    }
                }
                foreach (TableRow row in rows)
                {
                    foreach (TableCell cell in row)
                    {
                        if (cell.Owner != null)
                            continue;
                        Rectangle rect = Rectangle.FromLTRB(lefts[cell.Column], tops[cell.Row],
                            lefts[cell.Column + cell.ColumnSpan] - 1, tops[cell.Row + cell.RowSpan] - 1);
                        if (!rect.IntersectsWith(e.ClipRectangle))
                            continue;
                        g.DrawRectangle(pen, rect);
                        GraphicsHelper.DrawString(g, cell.Text, Font, cell.ForeColor, rect, Alignment.MiddleCenter, true);
                    }
                }
            }
        }
    }
}
