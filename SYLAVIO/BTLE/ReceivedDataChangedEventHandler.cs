namespace SYLAVIO.BTLE
{
    /// <summary>
    /// A line the connected app sent (a remote command).
    /// </summary>
    public delegate void ReceivedDataChangedEventHandler(string data);
}
