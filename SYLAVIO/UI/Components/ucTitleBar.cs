using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// The bar at the top of a form: an optional image and the title; the home button, when
    /// shown, closes the form.
    /// </summary>
    public class ucTitleBar : Control
    {
        private readonly ucButton homeButton = new ucButton();
        private string localizableTitleKeyword = string.Empty;
        private Image image;

        public ucTitleBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Size = new Size(540, 55);
            BackColor = ThemesManager.Theme.LabelTitleBackColor;
            ForeColor = ThemesManager.Theme.LabelTitleForeColor;
            Font = new Font("Arial", 16F, FontStyle.Bold);

            homeButton.Size = new Size(55, 55);
            homeButton.Location = new Point(Width - 55, 0);
            homeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            homeButton.Image = ImagesManager.Home;
            homeButton.TransParent = true;
            homeButton.Visible = false;
            homeButton.Tapped += HomeButton_Tapped;
            Controls.Add(homeButton);
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// The key of the title in the language file; setting a key shows its text at once, and a
        /// later Title set replaces it. Empty means no key.
        /// </summary>
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value ?? string.Empty;
                if (localizableTitleKeyword.Length > 0)
                    Title = StringsManager.GetString(localizableTitleKeyword);
            }
        }

        /// <summary>
        /// Drawn at the left, before the title.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public bool HomeButtonVisible
        {
            get { return homeButton.Visible; }
            set { homeButton.Visible = value; }
        }

        private void HomeButton_Tapped(object sender, EventArgs e)
        {
            Form form = FindForm();
            if (form == null)
                return;
            if (form.Modal)
                form.DialogResult = DialogResult.Cancel;
            else
                form.Close();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int left = 10;
            if (image != null)
            {
                e.Graphics.DrawImage(image, left, (Height - image.Height) / 2, image.Width, image.Height);
                left += image.Width + 6;
            }
            int right = homeButton.Visible ? homeButton.Left : Width;
            GraphicsHelper.DrawString(e.Graphics, Text, Font, ForeColor, new Rectangle(left, 0, right - left, Height), Alignment.MiddleLeft, false);
        }
    }
}
