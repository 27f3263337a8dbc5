// Stand-in for the USB disk notification of the device's operating system (see DeviceMonitor).
namespace SelreFen.OS
{
    /// <summary>
    /// A USB disk was attached (bAttached true) or removed; diskName is the disk's folder name.
    /// </summary>
    public delegate void OnUSBDetectNotificationHandler(object sender, string diskName, bool bAttached);
}
