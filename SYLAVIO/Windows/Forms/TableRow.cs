namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A row of a ucTable: one cell per column.
    /// </summary>
    public class TableRow : TableCellCollection<TableCell>
    {
        internal TableRow(int number, int height)
        {
            Number = number;
            Height = height;
        }

        /// <summary>
        /// The index of the row in its table, from 0.
        /// </summary>
        public int Number { get; private set; }

        internal int Height { get; private set; }
    }
}
