using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A button with a text and/or an image that raises Tapped when it is tapped; it shows the
    /// active colour while pressed.
    /// </summary>
    public class ucButton : ucTapControl
    {
        private Image image;
        private bool border = true;
        private bool transParent;
        private bool pressed;

        public ucButton()
        {
            ForeColor = ThemesManager.Theme.TextClr;
        }

        /// <summary>
        /// Drawn in the middle, above the text.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        /// <summary>
        /// True shows the parent's colour instead of BackColor.
        /// </summary>
        public bool TransParent
        {
            get { return transParent; }
            set { transParent = value; Invalidate(); }
        }

        protected override Size DefaultSize
        {
            get { return new Size(75, 23); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressed = true;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = pressed ? ThemesManager.Theme.ActiveButtonColor
                : (transParent && Parent != null) ? Parent.BackColor : BackColor;
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle textRect = ClientRectangle;
            if (image != null)
            {
                int top = string.IsNullOrEmpty(Text) ? (Height - image.Height) / 2 : 4;
                e.Graphics.DrawImage(image, (Width - image.Width) / 2, top, image.Width, image.Height);
                if (!string.IsNullOrEmpty(Text))
                    textRect = new Rectangle(0, top + image.Height, Width, Height - top - image.Height);
            }
            GraphicsHelper.DrawString(e.Graphics, Text, Font, pressed ? ThemesManager.Theme.ActivedTextClr : ForeColor, textRect, Alignment.MiddleCenter, true);
            if (border)
            {
                using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
