namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// What a ucProgressBar writes over its bar.
    /// </summary>
    public enum DisplayFormat
    {
        Percent,
        ValueWithoutPercent
    }
}
