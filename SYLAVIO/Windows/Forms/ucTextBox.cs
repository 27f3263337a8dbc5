using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A framed box that shows a text and raises Tapped when it is tapped; its owner opens an
    /// entry form then and writes Text back. A caret after the text shows where input goes when
    /// IsShowCaret.
    /// </summary>
    public class ucTextBox : ucTapControl
    {
        private int maxLength = 32767;
        private bool isShowCaret = true;

        public ucTextBox()
        {
            ForeColor = ThemesManager.Theme.TextClr;
            BackColor = ThemesManager.Theme.FormBackColor;
            InputIndex = -1;
        }

        /// <summary>
        /// A longer text is cut to this length.
        /// </summary>
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; Text = Text; }
        }

        /// <summary>
        /// Where input goes in the text; -1: at its end.
        /// </summary>
        public int InputIndex { get; set; }

        public bool IsShowCaret
        {
            get { return isShowCaret; }
            set { isShowCaret = value; Invalidate(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value != null && value.Length > maxLength ? value.Substring(0, maxLength) : value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(4, 0, Width - 8, Height);
            GraphicsHelper.DrawString(e.Graphics, Text, Font, Enabled ? ForeColor : SystemColors.GrayText, rect, Alignment.MiddleRight, false);
            using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                if (isShowCaret && Focused)
                {
                    string head = InputIndex < 0 || InputIndex > Text.Length ? Text : Text.Substring(0, InputIndex);
                    float textWidth = e.Graphics.MeasureString(Text, Font).Width;
                    float x = Width - 4 - textWidth + e.Graphics.MeasureString(head, Font).Width;
                    e.Graphics.DrawLine(pen, x, 6, x, Height - 6);
                }
            }
        }
    }
}
