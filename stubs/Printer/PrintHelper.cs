// Stand-in for the printer the calibrator prints its reports on (a printer device context opened
// through the Windows CE printer driver). The printer is online while devices.ini says
// [Printer] Online=1; each printed page is written as a PNG file into the folder [Printer] Folder
// (default "Printer" in the working directory).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using SelreFen.OS.Native;
using Stubs.Devices;

namespace SelreFen.OS
{
    /// <summary>
    /// Opens the printer, tells its page size and prints pages.
    /// </summary>
    public static class PrintHelper
    {
        public const short DMORIENT_PORTRAIT = 1;
        public const short DMPAPER_A4 = 9;
        public const short DMCOLOR_MONOCHROME = 1;

        private static int lastHandle;

        /// <summary>
        /// The folder the printed pages are written to.
        /// </summary>
        public static string Folder
        {
            get { return DeviceSettings.GetString("Printer", "Folder", "Printer"); }
        }

        /// <summary>
        /// Opens the printer with the settings; false while it is off line.
        /// </summary>
        public static bool OpenPrinterDC(DEVMODE devMode, out IntPtr hdc)
        {
            hdc = IntPtr.Zero;
            if (!DeviceSettings.GetBool("Printer", "Online", true))
                return false;
            hdc = new IntPtr(Interlocked.Increment(ref lastHandle));
            return true;
        }

        /// <summary>
        /// The scale of a report page to the printer's dots (an A4 page at about 280 dpi).
        /// </summary>
        public static bool InitializePrinter(IntPtr hdc, out int scaleX, out int scaleY, out Size pageSize)
        {
            scaleX = scaleY = 3;
            pageSize = new Size(2330, 3283);
            return hdc != IntPtr.Zero;
        }

        /// <summary>
        /// Prints a page: writes it as &lt;Folder&gt;/&lt;time&gt;_&lt;page&gt;.png.
        /// </summary>
        public static bool PrintPage(IntPtr hdc, Image page, int number)
        {
            if (hdc == IntPtr.Zero)
                return false;
            Directory.CreateDirectory(Folder);
            page.Save(Path.Combine(Folder, string.Format("{0:yyyyMMddHHmmss}_{1}.png", DateTime.Now, number)), ImageFormat.Png);
            return true;
        }

        public static void ClosePrinterDC(IntPtr hdc)
        {
        }
    }
}
