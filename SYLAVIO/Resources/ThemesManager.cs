using SYLAVIO.Resources.Themes;

namespace SYLAVIO.Resources
{
    /// <summary>
    /// The theme in use.
    /// </summary>
    public static class ThemesManager
    {
        private static readonly Theme theme = new Theme();

        public static Theme Theme
        {
            get { return theme; }
        }
    }
}
