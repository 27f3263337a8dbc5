namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// What a NumericBox accepts: a number with a point, or a whole number.
    /// </summary>
    public enum TextStyle
    {
        Float,
        Int
    }
}
