using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Shows an image fitted into the box, keeping its proportions, and raises Tapped when tapped.
    /// </summary>
    public class ucPictureBox : ucTapControl
    {
        private Image image;

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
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
