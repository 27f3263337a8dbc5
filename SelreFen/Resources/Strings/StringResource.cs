using System.Collections.Generic;

namespace SelreFen.Resources.Strings
{
    /// <summary>
    /// One language: its header (culture name, display name) and, once loaded, its key to text table.
    /// </summary>
    public class StringResource
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public StringResource(string langName, string displayName)
        {
            LangName = langName;
            DisplayName = displayName;
        }

        /// <summary>
        /// Culture name, such as "en-US" or "zh-CN".
        /// </summary>
        public string LangName { get; private set; }

        public string DisplayName { get; private set; }

        internal Dictionary<string, string> Strings { get { return strings; } }
    }
}
