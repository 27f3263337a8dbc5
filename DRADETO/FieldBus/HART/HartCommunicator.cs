using System.Collections.Generic;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.OnlineDD;
using Stubs.Devices;

namespace DRADETO.FieldBus.HART
{
  /// <summary>
  /// The HART master on the modem of channel A: polls the loop for field devices and holds the
  /// one connected.
  /// </summary>
  public class HartCommunicator
  {
    private readonly object sync = new object();
    private readonly List<HartUniversalDevice> devices = new List<HartUniversalDevice>();
    private OnlineHartDDDevice online;

    /// <summary>
    /// The devices found by the last polls (a copy).
    /// </summary>
    public List<HartUniversalDevice> Devices
    {
      get { lock (sync) return new List<HartUniversalDevice>(devices); }
    }

    /// <summary>
    /// The device connected; null before a connection.
    /// </summary>
    public OnlineHartDDDevice OnlineHartDDDevice
    {
      get { lock (sync) return online; }
    }

    /// <summary>
    /// Forgets the devices found and the one connected.
    /// </summary>
    public void ClearAllConnectedDevices()
    {
      lock (sync)
      {
        devices.Clear();
        online = null;
      }
    }

    /// <summary>
    /// Polls the addresses start..end and adds the devices that answer.
    /// </summary>
    public void Poll(byte start, byte end)
    {
      for (int address = start; address <= end; address++)
      {
        HartTransmitter transmitter = HartTransmitter.AtAddress((byte)address);
        lock (sync)
        {
          if (transmitter != null && !devices.Exists(d => d.IdentifierInfo.Polling_Address == address))
            devices.Add(new HartUniversalDevice(transmitter));
        }
      }
    }

    /// <summary>
    /// Connects to a device found; false when it no longer answers.
    /// </summary>
    public bool Connect(HartUniversalDevice device)
    {
      if (!device.Transmitter.Answers)
        return false;
      OnlineHartDDDevice connected = new OnlineHartDDDevice(device.Transmitter);
      lock (sync)
        online = connected;
      return true;
    }
  }
}
