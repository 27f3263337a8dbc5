using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// The modal box of IMessageBox and IWaitingMessageBox: caption, icon, text and one button per
    /// answer; a button closes the box with its answer.
    /// </summary>
    public class MessageBoxForm : ucForm
    {
        private const int ButtonWidth = 120;

        private readonly MessageBoxIcon icon;
        private readonly ucLabel lblText = new ucLabel();

        public MessageBoxForm(string text, string caption, MessageBoxIcon icon, params DialogResult[] answers)
        {
            this.icon = icon;
            SuspendLayout();
            ClientSize = new Size(440, 240);
            Location = new Point(100, 120);
            Text = caption;

            ucTitleBar titleBar = new ucTitleBar();
            titleBar.Size = new Size(440, 45);
            titleBar.Title = caption;
            Controls.Add(titleBar);

            lblText.Location = new Point(70, 50);
            lblText.Size = new Size(360, 120);
            lblText.Font = new Font("Arial", 14F, FontStyle.Regular);
            lblText.Text = text;
            Controls.Add(lblText);

            int x = (440 - answers.Length * (ButtonWidth + 10) + 10) / 2;
            foreach (DialogResult answer in answers)
            {
                ucButton button = new ucButton();
                button.Location = new Point(x, 180);
                button.Size = new Size(ButtonWidth, 50);
                button.Font = new Font("Arial", 14F, FontStyle.Regular);
                button.Text = StringsManager.GetString("DRADETO_" + answer);
                button.Tag = answer;
                button.Tapped += Button_Tapped;
                Controls.Add(button);
                x += ButtonWidth + 10;
            }
            ResumeLayout(false);
        }

        private void Button_Tapped(object sender, EventArgs e)
        {
            DialogResult = (DialogResult)((Control)sender).Tag;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ThemesManager.Theme.BorderClr, 2))
                e.Graphics.DrawRectangle(pen, 1, 1, ClientSize.Width - 2, ClientSize.Height - 2);
            string mark;
            Color color;
            switch (icon)
            {
                case MessageBoxIcon.Question: mark = "?"; color = ThemesManager.Theme.ActiveButtonColor; break;
                case MessageBoxIcon.Warning: mark = "!"; color = Color.Orange; break;
                case MessageBoxIcon.Error: mark = "X"; color = ThemesManager.Theme.AlarmTextClr; break;
                case MessageBoxIcon.Information: mark = "i"; color = ThemesManager.Theme.ActiveButtonColor; break;
                default: return;
            }
            Rectangle circle = new Rectangle(15, 90, 40, 40);
            using (SolidBrush brush = new SolidBrush(color))
                e.Graphics.FillEllipse(brush, circle);
            using (Font font = new Font("Arial", 18F, FontStyle.Bold))
                GraphicsHelper.DrawString(e.Graphics, mark, font, Color.White, circle, Alignment.MiddleCenter, false);
        }
    }
}
