namespace SYLAVIO.BTLE
{
    /// <summary>
    /// A phone connected or disconnected.
    /// </summary>
    public delegate void ConnectionStatusChangedEventHandler(ConnectionStatus status);
}
