using System;
using System.Windows.Forms;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Base of the controls that paint themselves and raise Tapped when they are tapped
    /// (ucButton, ucLabel, ucListItem, ucToolButton, ucPictureBox, ucTextBox).
    /// </summary>
    public abstract class ucTapControl : Control
    {
        /// <summary>
        /// Raised on a tap, with the control as sender.
        /// </summary>
        public event EventHandler Tapped;

        protected ucTapControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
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
    }
}
