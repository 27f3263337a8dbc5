/*
 * Wraps a HartTransmitter and reads its identity once, at construction: the polling address,
 * manufacturer ID, device ID and device type are parsed from the transmitter's text values.
 */
using Stubs.Devices;

namespace DRADETO.FieldBus.HART.Device
{
  /// <summary>
  /// A field device found on the loop, known by the universal commands.
  /// </summary>
  public class HartUniversalDevice
  {
    internal HartUniversalDevice(HartTransmitter transmitter)
    {
      Transmitter = transmitter;
      // Parse throws on a non-numeric reading, so construction fails instead of producing a device
      // with partial data.
      IdentifierInfo = new HartIdentifierInfo
      {
        Polling_Address = transmitter.Address,
        ManufacturerId = int.Parse(transmitter.Read("ManufactureID")),
        DeviceId = uint.Parse(transmitter.Read("DeviceID"))
      };
      DeviceType = ushort.Parse(transmitter.Read("DeviceType"));
    }

    public HartIdentifierInfo IdentifierInfo { get; private set; }

    public ushort DeviceType { get; private set; }

    internal HartTransmitter Transmitter { get; private set; }
  }
}
