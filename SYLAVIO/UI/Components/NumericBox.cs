using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SYLAVIO.Core;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// A modal number entry with an on-screen keypad. OK is taken only for a number within
    /// [LowLimit, HighLimit]; Value then holds it, rounded to Decimals. Any other entry beeps.
    /// </summary>
    public class NumericBox : ucForm
    {
        private const int MaxTextLength = 15;
        private static readonly string[] KeyTexts =
        {
            "7", "8", "9", "←",
            "4", "5", "6", "C",
            "1", "2", "3", "-",
            "0", ".",
        };

        private readonly ucTitleBar titleBar = new ucTitleBar();
        private readonly ucToolBar toolBar = new ucToolBar();
        private readonly ucLabel lblMessage = new ucLabel();
        private readonly ucLabel lblText = new ucLabel();
        private readonly ucButton btnPoint;
        private string text = string.Empty;
        private bool replaceText;

        public NumericBox()
        {
            SuspendLayout();
            Decimals = 2;
            LowLimit = double.NegativeInfinity;
            HighLimit = double.PositiveInfinity;

            titleBar.Location = new Point(0, 0);
            lblMessage.Location = new Point(10, 58);
            lblMessage.Size = new Size(520, 30);
            lblMessage.Font = new Font("Arial", 12F, FontStyle.Regular);
            lblText.Location = new Point(10, 92);
            lblText.Size = new Size(520, 60);
            lblText.Font = new Font("Arial", 24F, FontStyle.Bold);
            lblText.Alignment = Alignment.MiddleRight;
            lblText.Border = true;
            Controls.Add(lblText);
            Controls.Add(lblMessage);
            Controls.Add(titleBar);

            for (int i = 0; i < KeyTexts.Length; i++)
            {
                ucButton key = new ucButton();
                key.Location = new Point(10 + (i % 4) * 130, 160 + (i / 4) * 78);
                key.Size = new Size(124, 72);
                key.Font = new Font("Arial", 20F, FontStyle.Bold);
                key.Text = KeyTexts[i];
                key.Tapped += Key_Tapped;
                Controls.Add(key);
                if (KeyTexts[i] == ".")
                    btnPoint = key;
            }

            toolBar.Location = new Point(540, 0);
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += (s, e) => Press("OK");
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        public double Value { get; set; }

        public float ValueF
        {
            get { return (float)Value; }
        }

        /// <summary>
        /// Value written with Decimals decimals.
        /// </summary>
        public string ValueText
        {
            get { return Value.ToString("F" + Decimals, CultureInfo.CurrentCulture); }
        }

        public int Decimals { get; set; }

        public double LowLimit { get; set; }

        public double HighLimit { get; set; }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// A hint under the title, e.g. the range.
        /// </summary>
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// True: the first key replaces the value shown instead of adding to it.
        /// </summary>
        public bool TextSelected { get; set; }

        /// <summary>
        /// Int takes whole numbers only.
        /// </summary>
        public TextStyle Style { get; set; }

        /// <summary>
        /// The text being entered.
        /// </summary>
        internal string EnteredText
        {
            get { return text; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            text = ValueText;
            replaceText = TextSelected;
            btnPoint.Visible = Style != TextStyle.Int && Decimals > 0;
            ShowText();
        }

        private void ShowText()
        {
            lblText.Text = text;
            lblText.ForeColor = replaceText ? ThemesManager.Theme.ActiveButtonColor : ThemesManager.Theme.TextClr;
        }

        private void Key_Tapped(object sender, EventArgs e)
        {
            Press(((Control)sender).Text);
        }

        /// <summary>
        /// Handles a key of the keypad, "OK" included.
        /// </summary>
        internal void Press(string key)
        {
            if (key == "OK")
            {
                double value;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                    && value >= LowLimit && value <= HighLimit)
                {
                    Value = Math.Round(value, Decimals);
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    lblMessage.ForeColor = ThemesManager.Theme.AlarmTextClr;
                    Sound.Error();
                }
                return;
            }
            if (replaceText && key != "-")
                text = string.Empty;
            replaceText = false;
            string point = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            int pointAt = text.IndexOf(point, StringComparison.Ordinal);
            switch (key)
            {
                case "←":
                    if (text.Length > 0)
                        text = text.Substring(0, text.Length - 1);
                    break;
                case "C":
                    text = string.Empty;
                    break;
                case "-":
                    text = text.StartsWith("-") ? text.Substring(1) : "-" + text;
                    break;
                case ".":
                    if (pointAt < 0 && Style != TextStyle.Int && Decimals > 0 && text.Length < MaxTextLength)
                        text = (text.Length == 0 || text == "-" ? text + "0" : text) + point;
                    break;
                default:
                    // Digits past Decimals after the point are not taken.
                    if (text.Length < MaxTextLength && (pointAt < 0 || text.Length - pointAt - point.Length < Decimals))
                        text += key;
                    break;
            }
            ShowText();
        }
    }
}
