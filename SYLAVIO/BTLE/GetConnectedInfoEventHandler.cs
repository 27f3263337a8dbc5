using System.Collections.Generic;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The module's name, address and connection state changed (BLE.DeviceInfo).
    /// </summary>
    public delegate void GetConnectedInfoEventHandler(object sender, Dictionary<string, string> info);
}
