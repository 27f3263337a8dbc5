namespace SYLAVIO.Windows.Forms.Chart
{
    /// <summary>
    /// The shape of a chart marker.
    /// </summary>
    public enum MarkerStyle
    {
        Trigon
    }
}
