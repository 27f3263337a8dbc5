using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Base of the full-screen forms: borderless, at the top left corner of the 640x480 screen, in
    /// the theme's colours.
    /// </summary>
    public class ucForm : Form
    {
        public ucForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.FormBackColor;
            ForeColor = ThemesManager.Theme.TextClr;
            KeyPreview = true;
        }
    }
}
