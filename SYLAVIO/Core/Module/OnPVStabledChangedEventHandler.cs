namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// A channel's reading has settled (bStabled) or left its band.
    /// </summary>
    public delegate void OnPVStabledChangedEventHandler(IChannel ch, bool bStabled);
}
