namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Where a control places its text.
    /// </summary>
    public enum Alignment
    {
        TopLeft,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }
}
