using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A panel that pages by swiping: a drag to the right raises FlipOperateEvent with Previous, a
    /// drag to the left with Next, also when it starts on a child (e.g. the picture shown); a tap
    /// without a drag raises Tapped.
    /// </summary>
    public class ucFlipPanel : Panel
    {
        public delegate void FlipOperateHandler(FlipDirection direction);

        /// <summary>
        /// The shortest horizontal drag that counts as a swipe.
        /// </summary>
        private const int SwipeDistance = 40;

        private bool transParent;
        private Point downPoint;
        private bool swiped;

        public event FlipOperateHandler FlipOperateEvent;

        /// <summary>
        /// Raised on a tap, with the panel as sender.
        /// </summary>
        public event EventHandler Tapped;

        /// <summary>
        /// True shows the parent's colour instead of BackColor.
        /// </summary>
        public bool TransParent
        {
            get { return transParent; }
            set { transParent = value; Invalidate(); }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.MouseDown += Child_MouseDown;
            e.Control.MouseUp += Child_MouseUp;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            e.Control.MouseDown -= Child_MouseDown;
            e.Control.MouseUp -= Child_MouseUp;
        }

        private void Child_MouseDown(object sender, MouseEventArgs e)
        {
            BeginSwipe(PointToClient(((Control)sender).PointToScreen(e.Location)));
        }

        private void Child_MouseUp(object sender, MouseEventArgs e)
        {
            EndSwipe(PointToClient(((Control)sender).PointToScreen(e.Location)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            BeginSwipe(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            EndSwipe(e.Location);
            base.OnMouseUp(e);
        }

        private void BeginSwipe(Point point)
        {
            downPoint = point;
            swiped = false;
        }

        private void EndSwipe(Point point)
        {
            int dx = point.X - downPoint.X;
            swiped = Math.Abs(dx) >= SwipeDistance && Math.Abs(dx) > Math.Abs(point.Y - downPoint.Y);
            if (swiped && FlipOperateEvent != null)
                FlipOperateEvent(dx > 0 ? FlipDirection.Previous : FlipDirection.Next);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!swiped && Tapped != null)
                Tapped(this, e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = (transParent && Parent != null) ? Parent.BackColor : BackColor;
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}
