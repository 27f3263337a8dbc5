namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// A switch contact has opened or closed.
    /// </summary>
    public delegate void OnSwitchStatusChangedEventHandler(object sender, ref SwitchAction swAction);
}
