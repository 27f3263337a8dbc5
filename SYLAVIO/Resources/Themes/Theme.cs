using System.Drawing;

namespace SYLAVIO.Resources.Themes
{
    /// <summary>
    /// The colours and fonts of the user interface, read by the controls and the screens.
    /// </summary>
    public class Theme
    {
        /// <summary>
        /// The name the remote interface shows and selects the theme by.
        /// </summary>
        public string Name { get; set; } = "Default";

        /// <summary>
        /// Background of the forms and of the controls that do not paint their own.
        /// </summary>
        public Color FormBackColor { get; set; } = Color.White;

        /// <summary>
        /// Text of the controls.
        /// </summary>
        public Color TextClr { get; set; } = Color.Black;

        /// <summary>
        /// Lines between rows and around bordered controls.
        /// </summary>
        public Color BorderClr { get; set; } = Color.Silver;

        /// <summary>
        /// Text of a value out of its limits.
        /// </summary>
        public Color AlarmTextClr { get; set; } = Color.Red;

        public Color LabelTitleForeColor { get; set; } = Color.White;

        public Color LabelTitleBackColor { get; set; } = Color.FromArgb(64, 64, 64);

        /// <summary>
        /// Background of a pressed or selected button, of the title and tool bars.
        /// </summary>
        public Color ActiveButtonColor { get; set; } = Color.FromArgb(0, 102, 204);

        /// <summary>
        /// Text over ActiveButtonColor.
        /// </summary>
        public Color ActivedTextClr { get; set; } = Color.White;

        public Color SwitchChartOpenedClr { get; set; } = Color.Red;

        public Color SwitchChartClosedClr { get; set; } = Color.Green;

        public Font PVUnitMediumFont { get; set; } = new Font("Arial", 16F, FontStyle.Regular);

        public Font PVUnitBigFont { get; set; } = new Font("Arial", 20F, FontStyle.Regular);

        public Font PVSmallFont { get; set; } = new Font("Arial", 26F, FontStyle.Bold);
    }
}
