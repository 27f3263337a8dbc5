using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// An 80x80 icon button of the tool bar. A tap raises Tapped and then, unless DialogResult is
    /// None, gives DialogResult to the form, which closes a modal form.
    /// </summary>
    public class ucToolButton : ucTapControl
    {
        private Image image;
        private bool isUpBorder;
        private bool isDownBorder;
        private bool transParent = true;
        private bool pressed;

        public ucToolButton()
        {
            Size = new Size(80, 80);
            DialogResult = DialogResult.None;
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// Draws a line along the top edge.
        /// </summary>
        public bool IsUpBorder
        {
            get { return isUpBorder; }
            set { isUpBorder = value; Invalidate(); }
        }

        /// <summary>
        /// Draws a line along the bottom edge.
        /// </summary>
        public bool IsDownBorder
        {
            get { return isDownBorder; }
            set { isDownBorder = value; Invalidate(); }
        }

        /// <summary>
        /// True (the default) shows the parent's colour instead of BackColor.
        /// </summary>
        public bool TransParent
        {
            get { return transParent; }
            set { transParent = value; Invalidate(); }
        }

        /// <summary>
        /// Given to the form after a tap; None leaves the form open.
        /// </summary>
        public DialogResult DialogResult { get; set; }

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

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Form form = FindForm();
            if (DialogResult != DialogResult.None && form != null)
                form.DialogResult = DialogResult;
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
            if (image != null)
                e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
            using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
            {
                if (isUpBorder)
                    e.Graphics.DrawLine(pen, 4, 0, Width - 5, 0);
                if (isDownBorder)
                    e.Graphics.DrawLine(pen, 4, Height - 1, Width - 5, Height - 1);
            }
        }
    }
}
