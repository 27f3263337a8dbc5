namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// State of a switch contact.
    /// </summary>
    public enum SwitchStatus
    {
        Open = 0,
        Close = 1,
        Closed = Close,
        On = Open,
        Off = Close
    }
}
