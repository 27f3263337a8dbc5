namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// The way the temperature moves over a test segment.
    /// </summary>
    public enum ProcessDirection
    {
        Up,
        Down
    }
}
