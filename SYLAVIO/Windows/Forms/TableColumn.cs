namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A column of a ucTable: its head text and width.
    /// </summary>
    public class TableColumn
    {
        internal TableColumn(string headText, int width)
        {
            HeadText = headText ?? string.Empty;
            Width = width;
        }

        internal string HeadText { get; private set; }

        internal int Width { get; private set; }
    }
}
