using System;
using System.IO;
using System.Xml;

namespace SelreFen.Resources.Strings
{
    /// <summary>
    /// Loads the language files (lang/&lt;LangName&gt;.xml) and looks texts up in the current one.
    /// </summary>
    public class StringResourceManager
    {
        private readonly string langRootPath;

        /// <summary>
        /// Backslashes in the root path are turned into the separator of this system.
        /// </summary>
        public StringResourceManager(string langRootPath)
        {
            this.langRootPath = (langRootPath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Null until a language is set.
        /// </summary>
        public StringResource CurrentStringResource { get; private set; }

        /// <summary>
        /// Never null: a key that is missing, or no language at all, gives back the key itself.
        /// </summary>
        public string GetString(string name)
        {
            string text;
            if (name != null && CurrentStringResource != null && CurrentStringResource.Strings.TryGetValue(name, out text))
                return text;
            return name ?? string.Empty;
        }

        public void SetCurrentLanguage(string langName)
        {
            StringResource resource = null;
            using (XmlReader reader = XmlReader.Create(GetFileName(langName)))
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    if (reader.Name == "StringResource")
                        resource = new StringResource(reader.GetAttribute("LangName"), reader.GetAttribute("DisplayName"));
                    else if (reader.Name == "String" && resource != null)
                    {
                        string key = reader.GetAttribute("Key");
                        resource.Strings[key] = reader.ReadElementContentAsString();
                    }
                }
            }
            CurrentStringResource = resource;
        }

        /// <summary>
        /// Reads only the header of a language file; the current language is not changed.
        /// </summary>
        public StringResource LoadStringResourceInfo(string langName)
        {
            using (XmlReader reader = XmlReader.Create(GetFileName(langName)))
            {
                reader.MoveToContent();
                return new StringResource(reader.GetAttribute("LangName"), reader.GetAttribute("DisplayName"));
            }
        }

        private string GetFileName(string langName)
        {
            return Path.Combine(langRootPath, langName + ".xml");
        }
    }
}
