using System.Runtime.InteropServices;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// The scroll state of a scrolling panel, laid out as the Win32 structure of that name
    /// (ucPanel.GetScrollInfo/SetScrollInfo carry it).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCROLLINFO
    {
        public int cbSize;
        public int fMask;
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;
        public int nTrackPos;
    }
}
