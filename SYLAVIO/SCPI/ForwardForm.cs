using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The form a remote client puts in front of the screens (DIAGnostic:FORWardform): a title and the
    /// values it sends, one line an index, full screen like the other screens. While locked the user cannot
    /// close it (its home button).
    /// </summary>
    public class ForwardForm : ucForm
    {
        private readonly SortedDictionary<int, string> values = new SortedDictionary<int, string>();
        private readonly Label valuesLabel = new Label { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericSansSerif, 14f) };

        public ForwardForm(string title)
        {
            Text = title;
            TopMost = true;
            Controls.Add(valuesLabel);
            Controls.Add(new ucTitleBar { Title = title, Dock = DockStyle.Top, HomeButtonVisible = true });
        }

        /// <summary>
        /// The user cannot close the form.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Shows a value on line index.
        /// </summary>
        public void SetValue(int index, string value)
        {
            values[index] = value;
            valuesLabel.Text = string.Join("\n", values.Values);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Locked && e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
