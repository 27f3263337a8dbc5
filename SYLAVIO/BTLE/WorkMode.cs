namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The module's transfer mode: AT commands (CMD) or the transparent data link to the phone (MLDP).
    /// </summary>
    public enum WorkMode
    {
        CMD,
        MLDP
    }
}
