using System;
using System.Runtime.InteropServices;

namespace SelreFen.OS
{
    /// <summary>
    /// The data of a WM_COPYDATA message: a number of the sender's choice and a block of bytes, valid only while the
    /// message is handled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
}
