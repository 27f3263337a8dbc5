using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Shows an image fitted into the box, keeping its proportions, and raises Tapped when tapped.
    /// </summary>
    public class ucPictureBox : Control
    {
        private Image image;

        /// <summary>
        /// Raised on a tap, with the box as sender.
        /// </summary>
        public event EventHandler Tapped;

        public ucPictureBox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Tapped != null)
                Tapped(this, e);
        }

        /// <summary>
        /// A second tap soon after the first is one more tap, not a double click.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image == null || image.Width == 0 || image.Height == 0)
                return;
            float scale = Math.Min((float)Width / image.Width, (float)Height / image.Height);
            float w = image.Width * scale, h = image.Height * scale;
            e.Graphics.DrawImage(image, (Width - w) / 2, (Height - h) / 2, w, h);
        }
    }
}
