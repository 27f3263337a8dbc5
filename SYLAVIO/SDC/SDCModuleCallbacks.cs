namespace SYLAVIO.SDC
{
  /// <summary>
  /// Use this event to apply special corresponding callback functions to be SDCModule.
  /// </summary>
  public delegate void OnSynchronizeXmlHartParamsEventHandler(bool isSynchronizing);
  /// <summary>
  /// Carries no arguments; subscribers receive only the notification itself.
  /// </summary>
  public delegate void OnZOrderChangedEventHandler();
}
