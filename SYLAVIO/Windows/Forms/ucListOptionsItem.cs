using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A list row with two or three options at the right, one of them selected. A tap on an option
    /// selects it (raising OnOptionsSelectedChanged if that changes the selection) and then raises
    /// Tapped.
    /// </summary>
    public class ucListOptionsItem : ucListItem
    {
        private const int OptionWidth = 100;

        private string[] optionsTexts = new string[0];
        private string[] localizableOptionsTextKeywords = new string[0];
        private int selectedIndex;
        private Point downPoint;

        /// <summary>
        /// Raised when SelectedIndex changes, by a tap or from code.
        /// </summary>
        public event OnOptionsSelectedChangedHandler OnOptionsSelectedChanged;

        public ucListOptionsItem()
        {
            ItemStyle = ListItemStyle.HeadAndTail;
        }

        /// <summary>
        /// The texts of the options; an empty text shows the text of its keyword.
        /// </summary>
        public string[] OptionsTexts
        {
            get { return optionsTexts; }
            set { optionsTexts = value ?? new string[0]; Invalidate(); }
        }

        /// <summary>
        /// The keys of the option texts in the language file; setting them shows their texts at
        /// once, and a later OptionsTexts set replaces them.
        /// </summary>
        public string[] LocalizableOptionsTextKeywords
        {
            get { return localizableOptionsTextKeywords; }
            set
            {
                localizableOptionsTextKeywords = value ?? new string[0];
                if (localizableOptionsTextKeywords.Length > 0)
                    OptionsTexts = Array.ConvertAll(localizableOptionsTextKeywords, StringsManager.GetString);
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                Invalidate();
                if (OnOptionsSelectedChanged != null)
                    OnOptionsSelectedChanged(this, EventArgs.Empty);
            }
        }

        private string GetOptionText(int i)
        {
            string text = optionsTexts[i];
            if (string.IsNullOrEmpty(text) && i < localizableOptionsTextKeywords.Length && !string.IsNullOrEmpty(localizableOptionsTextKeywords[i]))
                text = StringsManager.GetString(localizableOptionsTextKeywords[i]);
            return text;
        }

        /// <summary>
        /// The option at x, or -1.
        /// </summary>
        private int OptionAt(int x)
        {
            int first = TailRight - optionsTexts.Length * OptionWidth;
            if (x < first || x >= TailRight)
                return -1;
            return (x - first) / OptionWidth;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            downPoint = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            int option = OptionAt(downPoint.X);
            if (option >= 0)
                SelectedIndex = option;
            base.OnClick(e);
        }

        protected override void PaintTail(Graphics g, Rectangle rect)
        {
            int x = TailRight - optionsTexts.Length * OptionWidth;
            for (int i = 0; i < optionsTexts.Length; i++, x += OptionWidth)
            {
                Rectangle box = new Rectangle(x + 4, 8, OptionWidth - 8, Height - 16);
                bool selected = i == selectedIndex;
                using (SolidBrush brush = new SolidBrush(selected ? ThemesManager.Theme.ActiveButtonColor : BackColor))
                    g.FillRectangle(brush, box);
                using (Pen pen = new Pen(ThemesManager.Theme.BorderClr))
                    g.DrawRectangle(pen, box);
                GraphicsHelper.DrawString(g, GetOptionText(i), Font, selected ? ThemesManager.Theme.ActivedTextClr : ForeColor, box, Alignment.MiddleCenter, false);
            }
        }
    }
}
