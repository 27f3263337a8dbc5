namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// The look of a list row. A ucListItem shows its tail image (the detail arrow) only as
    /// Navigation; HeadAndTail and None show the texts alone. A ucListBox shows LeftRight rows
    /// or CheckBox rows.
    /// </summary>
    public enum ListItemStyle
    {
        None,
        HeadAndTail,
        Navigation,
        CheckBox,
        LeftRight
    }
}
