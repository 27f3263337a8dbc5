namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// The way a ucFlipPanel was swiped: to the right shows the previous page, to the left the
    /// next.
    /// </summary>
    public enum FlipDirection
    {
        Previous,
        Next
    }
}
