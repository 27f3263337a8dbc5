using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// One row of a list: head image and head text at the left, the tail text (and its unit) at
    /// the right, then the tail image (the detail arrow) in Navigation style. A tap raises Tapped.
    /// </summary>
    public class ucListItem : ucTapControl
    {
        private string headText = string.Empty;
        private string localizableHeadTextKeyword = string.Empty;
        private string tailText = string.Empty;
        private string tailAdditionalText = string.Empty;
        private Image headImage;
        private bool headImageVisible;
        private Image tailImage = ImagesManager.DetailArrow;
        private ListItemStyle itemStyle = ListItemStyle.Navigation;
        private bool border;

        public ucListItem()
        {
            Size = new Size(530, 55);
            Font = new Font("Arial", 14F, FontStyle.Regular);
            ForeColor = ThemesManager.Theme.TextClr;
            BackColor = ThemesManager.Theme.FormBackColor;
        }

        public string HeadText
        {
            get { return headText; }
            set { headText = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// The key of the head text in the language file; setting a key shows its text at once,
        /// and a later HeadText set replaces it. Empty means no key.
        /// </summary>
        public string LocalizableHeadTextKeyword
        {
            get { return localizableHeadTextKeyword; }
            set
            {
                localizableHeadTextKeyword = value ?? string.Empty;
                if (localizableHeadTextKeyword.Length > 0)
                    HeadText = StringsManager.GetString(localizableHeadTextKeyword);
            }
        }

        /// <summary>
        /// The value shown at the right.
        /// </summary>
        public string TailText
        {
            get { return tailText; }
            set { tailText = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// Shown after TailText, e.g. its unit.
        /// </summary>
        public string TailAdditionalText
        {
            get { return tailAdditionalText; }
            set { tailAdditionalText = value ?? string.Empty; Invalidate(); }
        }

        public Image HeadImage
        {
            get { return headImage; }
            set { headImage = value; Invalidate(); }
        }

        public bool HeadImageVisible
        {
            get { return headImageVisible; }
            set { headImageVisible = value; Invalidate(); }
        }

        /// <summary>
        /// Shown at the right end in Navigation style; null shows none.
        /// </summary>
        public Image TailImage
        {
            get { return tailImage; }
            set { tailImage = value; Invalidate(); }
        }

        public ListItemStyle ItemStyle
        {
            get { return itemStyle; }
            set { itemStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Draws a line around the row instead of the line under it.
        /// </summary>
        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        /// <summary>
        /// Any object the owner keeps with the row.
        /// </summary>
        public object BindingObject { get; set; }

        /// <summary>
        /// Where the tail text ends: left of the tail image when one is shown.
        /// </summary>
        protected int TailRight
        {
            get
            {
                if (itemStyle == ListItemStyle.Navigation && tailImage != null)
                    return Width - tailImage.Width - 8;
                return Width - 8;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int left = 8;
            if (headImageVisible && headImage != null)
            {
                g.DrawImage(headImage, left, (Height - headImage.Height) / 2, headImage.Width, headImage.Height);
                left += headImage.Width + 8;
            }
            GraphicsHelper.DrawString(g, headText, Font, ForeColor, new Rectangle(left, 0, Width - left, Height), Alignment.MiddleLeft, false);
            if (itemStyle == ListItemStyle.Navigation && tailImage != null)
                g.DrawImage(tailImage, Width - tailImage.Width - 4, (Height - tailImage.Height) / 2, tailImage.Width, tailImage.Height);
            PaintTail(g, new Rectangle(Width / 2, 0, TailRight - Width / 2, Height));
            using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
            {
                if (border)
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                else
                    g.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
            }
        }

        /// <summary>
        /// Draws the right part of the row into rect: the tail text and its additional text.
        /// </summary>
        protected virtual void PaintTail(Graphics g, Rectangle rect)
        {
            string tail = tailAdditionalText.Length > 0 ? tailText + " " + tailAdditionalText : tailText;
            GraphicsHelper.DrawString(g, tail, Font, ForeColor, rect, Alignment.MiddleRight, false);
        }
    }
}
