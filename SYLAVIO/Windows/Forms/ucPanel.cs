using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A panel whose content scrolls vertically, with its scroll bar or by dragging the content.
    /// </summary>
    public class ucPanel : Panel
    {
        private const int SIF_ALL = 0x17;

        private bool dragging;
        private int dragStartY;
        private int dragStartPos;

        /// <summary>
        /// Sets the scroll range anew from the children, after they were built.
        /// </summary>
        public void InitializeScrollBar()
        {
            PerformLayout();
        }

        /// <summary>
        /// The vertical scroll state: range, page and position.
        /// </summary>
        public SCROLLINFO GetScrollInfo()
        {
            SCROLLINFO info = new SCROLLINFO();
            info.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
            info.fMask = SIF_ALL;
            info.nMax = DisplayRectangle.Height;
            info.nPage = ClientSize.Height;
            info.nPos = info.nTrackPos = -AutoScrollPosition.Y;
            return info;
        }

        /// <summary>
        /// Scrolls to the position of a state taken by GetScrollInfo.
        /// </summary>
        public void SetScrollInfo(SCROLLINFO info)
        {
            AutoScrollPosition = new Point(-AutoScrollPosition.X, info.nPos);
        }

        /// <summary>
        /// Starts a drag of the content at y (client coordinates); also called by children that
        /// pass their clicks to the panel.
        /// </summary>
        internal void BeginDrag(int y)
        {
            dragging = true;
            dragStartY = y;
            dragStartPos = -AutoScrollPosition.Y;
        }

        internal void Drag(int y)
        {
            if (dragging && AutoScroll)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, dragStartPos - (y - dragStartY));
        }

        internal void EndDrag()
        {
            dragging = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            BeginDrag(e.Y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Drag(e.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            EndDrag();
        }
    }
}
