using System.Runtime.InteropServices;

namespace SelreFen.OS.Native
{
    /// <summary>
    /// The printer settings a printer device context is opened with (the fields the program sets).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEVMODE
    {
        public short dmSize;
        public DM dmFields;
        public short dmOrientation;
        public short dmPaperSize;
        public short dmPrintQuality;
        public short dmColor;
    }
}
