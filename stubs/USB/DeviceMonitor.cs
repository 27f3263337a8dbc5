// Stand-in for the USB disk notification of the device's operating system. The USB disk is the
// folder "\Hard Disk" (DiskPath); the stand-in looks for it once a second and raises the event when
// it appears or goes away, so a user attaches the disk by creating the folder.
using System.IO;
using System.Threading;

namespace SelreFen.OS
{
    public static class DeviceMonitor
    {
        /// <summary>
        /// The folder the device mounts a USB disk on.
        /// </summary>
        public const string DiskPath = "\\Hard Disk";

        private static readonly object sync = new object();
        private static OnUSBDetectNotificationHandler handlers;
        private static Timer pollTimer;
        private static bool attached;

        /// <summary>
        /// Raised on the stand-in's timer thread, not on the UI thread.
        /// </summary>
        public static event OnUSBDetectNotificationHandler OnUSBDetectNotification
        {
            add
            {
                lock (sync)
                {
                    handlers += value;
                    if (pollTimer == null)
                    {
                        attached = Directory.Exists(DiskPath);
                        pollTimer = new Timer(Poll, null, 1000, 1000);
                    }
                }
            }
            remove
            {
                lock (sync)
                {
                    handlers -= value;
                    if (handlers == null && pollTimer != null)
                    {
                        pollTimer.Dispose();
                        pollTimer = null;
                    }
                }
            }
        }

        private static void Poll(object state)
        {
            OnUSBDetectNotificationHandler h;
            bool now = Directory.Exists(DiskPath);
            lock (sync)
            {
                if (now == attached)
                    return;
                attached = now;
                h = handlers;
            }
            if (h != null)
                h(null, Path.GetFileName(DiskPath.Replace('\\', '/')), now);
        }
    }
}
