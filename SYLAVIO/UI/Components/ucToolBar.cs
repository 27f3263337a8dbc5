using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// The 100-pixel bar at the right of a form: the return button at the top (DialogResult
    /// Cancel), the OK button at the bottom (DialogResult OK), and the form's own buttons added
    /// between them.
    /// </summary>
    public class ucToolBar : Panel
    {
        private readonly ucToolButton topButton = new ucToolButton();
        private readonly ucToolButton bottomButton = new ucToolButton();
        private TitleButtons titleButtons;

        public ucToolBar()
        {
            Size = new Size(100, 480);
            BackColor = ThemesManager.Theme.LabelTitleBackColor;

            topButton.Location = new Point(10, 0);
            topButton.Image = ImagesManager.Back;
            topButton.DialogResult = DialogResult.Cancel;
            topButton.Name = "TopButton";

            bottomButton.Location = new Point(10, 400);
            bottomButton.Image = ImagesManager.OK;
            bottomButton.DialogResult = DialogResult.OK;
            bottomButton.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            bottomButton.Name = "BottomButton";

            Controls.Add(topButton);
            Controls.Add(bottomButton);
            TitleButtons = TitleButtons.TopAndBottom;
        }

        public ucToolButton TopButton
        {
            get { return topButton; }
        }

        public ucToolButton BottomButton
        {
            get { return bottomButton; }
        }

        /// <summary>
        /// Shows the bottom button only with the Bottom flag; the top button stays.
        /// </summary>
        public TitleButtons TitleButtons
        {
            get { return titleButtons; }
            set
            {
                titleButtons = value;
                bottomButton.Visible = (value & TitleButtons.Bottom) != 0;
            }
        }
    }
}
