namespace SYLAVIO.BTLE
{
    /// <summary>
    /// Whether a phone is connected to the module.
    /// </summary>
    public enum ConnectionStatus
    {
        DisConnected,
        Connected
    }
}
