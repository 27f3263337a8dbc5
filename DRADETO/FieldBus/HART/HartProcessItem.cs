namespace DRADETO.FieldBus.HART
{
  /// <summary>
  /// The value of the device a HART channel shows; the names are those of the DD parameters.
  /// </summary>
  public enum HartProcessItem
  {
    PV = 0,
    PVAO,
    PercentOfRange,
    SV,
    TV,
    FV,
    LoopCurrent
  }
}
