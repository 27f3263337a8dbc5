// Stand-in for the Windows (coredll/user32) calls of SelreFen.OS's Native class; there is no Win32 API under Mono.
// Native is in the global namespace: the Win32 structures have the namespace SelreFen.OS.Native (named in usings),
// so a class of that name cannot be in SelreFen.OS; callers with "using SelreFen.OS;" still find it.
using System;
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
}
