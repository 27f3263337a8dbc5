namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// A channel has new readings.
    /// </summary>
    public delegate void OnPVValueChangedEventHandler(IChannel ch, params double[] value);
}
