using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The form a remote client puts in front of the screens (DIAGnostic:FORWardform): a title and the
    /// values it sends, one line an index. While locked the user cannot close it.
    /// </summary>
    public class ForwardForm : Form
    {
        private readonly SortedDictionary<int, string> values = new SortedDictionary<int, string>();
        private readonly Label valuesLabel = new Label { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericSansSerif, 14f) };

        public ForwardForm(string title)
        {
            Text = title;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Controls.Add(valuesLabel);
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
