namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// TypeError: the tolerance is a value (or % of span). ReadingError: the tolerance is a % of
    /// the reading.
    /// </summary>
    public enum ErrorType
    {
        TypeError = 0,
        ReadingError = 1
    }
}
