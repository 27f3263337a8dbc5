using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A text label that raises Tapped when it is tapped. "\n" in Text starts a new line.
    /// </summary>
    public class ucLabel : ucTapControl
    {
        private string localizableTextKeyword = string.Empty;
        private Alignment alignment = Alignment.MiddleCenter;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.None;
        private bool transparent = true;
        private bool border;

        public ucLabel()
        {
            ForeColor = ThemesManager.Theme.TextClr;
        }

        /// <summary>
        /// The key of the shown text in the language file; setting a key shows its text at once,
        /// and a later Text set replaces it. Empty means no key.
        /// </summary>
        public string LocalizableTextKeyword
        {
            get { return localizableTextKeyword; }
            set
            {
                localizableTextKeyword = value ?? string.Empty;
                if (localizableTextKeyword.Length > 0)
                    Text = StringsManager.GetString(localizableTextKeyword);
            }
        }

        public Alignment Alignment
        {
            get { return alignment; }
            set { alignment = value; Invalidate(); }
        }

        /// <summary>
        /// How text and image stand to each other; a label has no image, so its text is placed by
        /// Alignment alone.
        /// </summary>
        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; Invalidate(); }
        }

        /// <summary>
        /// True (the default) shows the parent's colour behind the text; false paints BackColor.
        /// </summary>
        public bool Transparent
        {
            get { return transparent; }
            set { transparent = value; Invalidate(); }
        }

        /// <summary>
        /// Draws a line around the label.
        /// </summary>
        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 23); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = (transparent && Parent != null) ? Parent.BackColor : BackColor;
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsHelper.DrawString(e.Graphics, Text, Font, ForeColor, ClientRectangle, alignment, true);
            if (border)
            {
                using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
