namespace DRADETO.FieldBus.HART.Device
{
  /// <summary>
  /// How a field device answered the identify command: its polling address and identity.
  /// </summary>
  public class HartIdentifierInfo
  {
    public byte Polling_Address { get; set; }

    public int ManufacturerId { get; set; }

    public uint DeviceId { get; set; }
  }
}
