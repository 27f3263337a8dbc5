namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// The side errors are expressed on: Input uses the input range, the others the output range.
    /// </summary>
    public enum ErrorMode
    {
        Input = 0,
        Output = 1,
        UC = 2
    }
}
