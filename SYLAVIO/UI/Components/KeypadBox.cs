using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// A modal on-screen keyboard for a short text. PadText holds the text to start from and,
    /// after OK, the text entered.
    /// </summary>
    public class KeypadBox : ucForm
    {
        private const string Shift = "⇧";
        private const string Back = "←";
        private const string Space = "Space";
        private static readonly string[] Rows =
        {
            "1234567890",
            "qwertyuiop",
            "asdfghjkl-",
            "zxcvbnm_.",
        };

        private readonly ucTitleBar titleBar = new ucTitleBar();
        private readonly ucToolBar toolBar = new ucToolBar();
        private readonly ucLabel lblText = new ucLabel();
        private string text = string.Empty;
        private bool upper;

        public KeypadBox()
        {
            SuspendLayout();
            MaxLength = 32;
            lblText.Location = new Point(10, 62);
            lblText.Size = new Size(520, 56);
            lblText.Font = new Font("Arial", 20F, FontStyle.Regular);
            lblText.Alignment = Alignment.MiddleLeft;
            lblText.Border = true;
            Controls.Add(lblText);
            Controls.Add(titleBar);

            for (int row = 0; row < Rows.Length; row++)
            {
                for (int col = 0; col < Rows[row].Length; col++)
                    AddKey(Rows[row][col].ToString(), 10 + col * 52, 126 + row * 64, 50);
            }
            AddKey(Shift, 10, 382, 102);
            AddKey(Space, 114, 382, 310);
            AddKey(Back, 426, 382, 102);

            toolBar.Location = new Point(540, 0);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The most characters the text takes.
        /// </summary>
        public int MaxLength { get; set; }

        public string PadText
        {
            get { return text; }
            set { text = value ?? string.Empty; lblText.Text = text; }
        }

        private void AddKey(string key, int x, int y, int width)
        {
            ucButton button = new ucButton();
            button.Location = new Point(x, y);
            button.Size = new Size(width, 60);
            button.Font = new Font("Arial", 16F, FontStyle.Regular);
            button.Text = key;
            button.Tapped += Key_Tapped;
            Controls.Add(button);
        }

        private void Key_Tapped(object sender, EventArgs e)
        {
            Press(((Control)sender).Text);
        }

        /// <summary>
        /// Handles a key of the keyboard.
        /// </summary>
        internal void Press(string key)
        {
            switch (key)
            {
                case Shift:
                    upper = !upper;
                    foreach (Control control in Controls)
                    {
                        if (control is ucButton && control.Text.Length == 1)
                            control.Text = upper ? control.Text.ToUpperInvariant() : control.Text.ToLowerInvariant();
                    }
                    return;
                case Back:
                    if (text.Length > 0)
                        PadText = text.Substring(0, text.Length - 1);
                    return;
                case Space:
                    key = " ";
                    break;
            }
            if (text.Length < MaxLength)
                PadText = text + key;
        }
    }
}
