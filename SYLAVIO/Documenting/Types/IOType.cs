namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// Whether a range is an analog input or an analog output of the instrument.
    /// </summary>
    public enum IOType
    {
        AI = 0,
        AO = 1
    }
}
