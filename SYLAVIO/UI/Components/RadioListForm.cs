using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// A modal list of choices; a tap on one selects it and closes the form with OK.
    /// </summary>
    public class RadioListForm : ucForm
    {
        private readonly ucListItem[] rows;

        public RadioListForm(string title, string[] items)
            : this(title, items, -1, false)
        {
        }

        /// <summary>
        /// selectedIndex (-1: none) is marked at the start; localizeItems takes the items as keys
        /// of the language file.
        /// </summary>
        public RadioListForm(string title, string[] items, int selectedIndex, bool localizeItems)
        {
            SuspendLayout();
            SelectedIndex = selectedIndex;
            ucTitleBar titleBar = new ucTitleBar();
            titleBar.Title = title;
            ucPanel panel = new ucPanel();
            panel.Location = new Point(0, 55);
            panel.Size = new Size(540, 425);
            panel.AutoScroll = true;
            rows = new ucListItem[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                rows[i] = new ucListItem();
                rows[i].ItemStyle = ListItemStyle.HeadAndTail;
                rows[i].Location = new Point(4, i * 55);
                rows[i].Size = new Size(530, 55);
                rows[i].HeadText = localizeItems ? StringsManager.GetString(items[i]) : items[i];
                rows[i].TailText = i == selectedIndex ? "●" : "○";
                rows[i].BindingObject = i;
                rows[i].Tapped += Row_Tapped;
                panel.Controls.Add(rows[i]);
            }
            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.TitleButtons = TitleButtons.None;
            Controls.Add(panel);
            Controls.Add(titleBar);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// The choice made; -1 for none.
        /// </summary>
        public int SelectedIndex { get; private set; }

        private void Row_Tapped(object sender, EventArgs e)
        {
            SelectedIndex = (int)((ucListItem)sender).BindingObject;
            for (int i = 0; i < rows.Length; i++)
                rows[i].TailText = i == SelectedIndex ? "●" : "○";
            DialogResult = DialogResult.OK;
        }
    }
}
