namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// Where a thermocouple channel takes its cold-junction temperature from.
    /// </summary>
    public enum CJCType
    {
        /// <summary>the module's own cold-junction sensor</summary>
        Auto,
        /// <summary>a fixed temperature the user enters</summary>
        Fixed
    }
}
