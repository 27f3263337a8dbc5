namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The module was opened (woken) or closed (dormant).
    /// </summary>
    public delegate void ModuleStatusChangedEventHandler(bool isOpened);
}
