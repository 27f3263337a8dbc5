/*
 * Shows the pages PrintManager renders for a result, one at a time, and prints them all. The pages
 * are rendered once in the constructor and kept as bitmaps. ShowPage picks the current index, the
 * paint handler scales that bitmap, and the print handler sends every bitmap in order. Dispose
 * frees the bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.OS.Native;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Print
{
    /// <summary>
    /// The report pages of a result (PrintManager.InitializePages at the printer's scale), one at
    /// a time; a tap on the page shows the next, Print sends every page to the printer.
    /// </summary>
    public class PrintPreviewForm : ucForm
    {
        private readonly List<Bitmap> pages;
        private readonly ucTitleBar titleBar = new ucTitleBar();
        private readonly Panel pnlPage = new Panel();
        private int pageIndex;

        public PrintPreviewForm(TResult result, int scaleX, int scaleY, Size pageSize)
        {
            pages = PrintManager.InitializePages(result, scaleX, scaleY, pageSize);
            titleBar.Title = result.TaskName;
            pnlPage.Bounds = new Rectangle(0, 55, 540, 425);
            pnlPage.Paint += pnlPage_Paint;
            // Each tap moves to the next page, and ShowPage wraps from the last page back to the
            // first.
            pnlPage.Click += delegate { ShowPage(pageIndex + 1); };
            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.BottomButton.Image = ImagesManager.File_Print;
            // None keeps the form open after Print is tapped.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += btnPrint_Tapped;
            Controls.AddRange(new Control[] { pnlPage, titleBar, toolBar });
            ShowPage(0);
        }

        public int PageCount
        {
            get { return pages.Count; }
        }

        private void ShowPage(int index)
        {
            // The modulo wraps: with 3 pages, index 3 becomes 0. With no pages the index stays 0
            // and paint draws nothing.
            pageIndex = pages.Count > 0 ? index % pages.Count : 0;
            titleBar.Title = string.Format("{0}/{1}", pageIndex + 1, pages.Count);
            pnlPage.Invalidate();
        }

        void pnlPage_Paint(object sender, PaintEventArgs e)
        {
            if (pages.Count == 0) return;
            Bitmap page = pages[pageIndex];
            // One factor keeps the aspect ratio. A 1080x1530 page in the 540x425 panel gives
            // min(0.5, 0.278) = 0.278, so it is drawn at 300x425 from the top left.
            float scale = Math.Min((float)pnlPage.Width / page.Width, (float)pnlPage.Height / page.Height);
            e.Graphics.DrawImage(page, 0, 0, page.Width * scale, page.Height * scale);
        }

        void btnPrint_Tapped(object sender, EventArgs e)
        {
            DialogResult result = IWaitingMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgConnect"), "", false, box =>
            {
                IntPtr hdc;
                if (!PrintHelper.OpenPrinterDC(new DEVMODE { dmOrientation = PrintHelper.DMORIENT_PORTRAIT, dmPaperSize = PrintHelper.DMPAPER_A4 }, out hdc))
                    return DialogResult.Cancel;
                bool printed = true;
                // Printing stops at the first page that fails, and the page number passed is
                // 1-based.
                for (int i = 0; i < pages.Count && printed; i++)
                    printed = PrintHelper.PrintPage(hdc, pages[i], i + 1);
                // The printer DC is closed whether or not every page printed.
                PrintHelper.ClosePrinterDC(hdc);
                return printed ? DialogResult.OK : DialogResult.Cancel;
            });
            // Any result other than OK, whether from a failed open or a failed page, shows the
            // not-online message.
            if (result != DialogResult.OK)
                IMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgNotOnline"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                pages.ForEach(page => page.Dispose());
            base.Dispose(disposing);
        }
    }
}
