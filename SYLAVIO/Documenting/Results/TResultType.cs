namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// Which reading a result is judged on: the instrument's actual reading or the standard's.
    /// </summary>
    public enum TResultType
    {
        Actual = 0,
        Standard = 1
    }
}
