namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A label for a measured value; it shows its Text as a ucLabel does.
    /// </summary>
    public class ucNumericLabel : ucLabel
    {
    }
}
