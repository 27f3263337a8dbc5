namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// The range of the voltage input.
    /// </summary>
    public enum VoltageType
    {
        Volt12 = 0,
        Volt30 = 1
    }
}
