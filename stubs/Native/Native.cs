// Stand-in for the Windows (coredll/user32) calls of SelreFen.OS's Native class; there is no Win32 API under Mono: memory, disk and USB disk queries read this machine.
// Native is in the global namespace: the Win32 structures have the namespace SelreFen.OS.Native (named in usings),
// so a class of that name cannot be in SelreFen.OS; callers with "using SelreFen.OS;" still find it.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SelreFen.OS;

/// <summary>
/// Calls of the operating system.
/// </summary>
public static class Native
{
    /// <summary>
    /// Passes a message on to a window procedure, such as the one a subclassed window had before.
    /// </summary>
    public static IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
    {
        WndProcDelegate wndProc = (WndProcDelegate)Marshal.GetDelegateForFunctionPointer(lpPrevWndFunc, typeof(WndProcDelegate));
        return wndProc(hWnd, msg, wParam, lParam);
    }

    /// <summary>
    /// The memory status, from this machine's /proc/meminfo.
    /// </summary>
    public static void GlobalMemoryStatusCE(out OSMemoryStatus status)
    {
        status = new OSMemoryStatus();
        foreach (string line in File.ReadAllLines("/proc/meminfo"))
        {
            string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts[0] == "MemTotal")
                status.dwTotalPhys = ulong.Parse(parts[1]) * 1024;
            else if (parts[0] == "MemAvailable")
                status.dwAvailPhys = ulong.Parse(parts[1]) * 1024;
        }
    }

    /// <summary>
    /// The free and total bytes of the disk that holds a folder; false when the folder does not exist.
    /// </summary>
    public static bool GetDiskFreeSpaceEx(string directory, ref ulong freeBytesAvailable, ref ulong totalBytes, ref ulong totalFreeBytes)
    {
        if (!Directory.Exists(directory))
            return false;
        DriveInfo drive = new DriveInfo(Path.GetFullPath(directory));
        freeBytesAvailable = (ulong)drive.AvailableFreeSpace;
        totalBytes = (ulong)drive.TotalSize;
        totalFreeBytes = (ulong)drive.TotalFreeSpace;
        return true;
    }

    /// <summary>
    /// How many USB disks are plugged in: the USB disk is the folder DeviceMonitor.DiskPath.
    /// </summary>
    public static int GetUsbDiskCount()
    {
        return GetUsbDiskVolumes().Length;
    }

    /// <summary>
    /// The folders of the plugged-in USB disks.
    /// </summary>
    public static string[] GetUsbDiskVolumes()
    {
        return Directory.Exists(DeviceMonitor.DiskPath) ? new[] { DeviceMonitor.DiskPath } : new string[0];
    }

    /// <summary>
    /// Milliseconds since the system started.
    /// </summary>
    public static int GetTickCount()
    {
        return Environment.TickCount;
    }
}
