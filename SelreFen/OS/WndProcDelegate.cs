using System;

namespace SelreFen.OS
{
    /// <summary>
    /// A window procedure: handles one message of a window and returns its result.
    /// </summary>
    public delegate IntPtr WndProcDelegate(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam);
}
