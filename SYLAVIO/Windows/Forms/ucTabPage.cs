using SYLAVIO.Resources;

namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// A page of a ucTabControl; its title is shown in the control's header.
    /// </summary>
    public class ucTabPage : ucPanel
    {
        private string titleText = string.Empty;
        private string localizableTitleKeyword = string.Empty;

        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value ?? string.Empty;
                if (Parent != null)
                    Parent.Invalidate();
            }
        }

        /// <summary>
        /// The key of the title in the language file; setting a key shows its text at once, and a
        /// later TitleText set replaces it. Empty means no key.
        /// </summary>
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value ?? string.Empty;
                if (localizableTitleKeyword.Length > 0)
                    TitleText = StringsManager.GetString(localizableTitleKeyword);
            }
        }
    }
}
