/*
 * Reads and writes key values in an INI-style text file, reading the whole file on every call and
 * rewriting it whole on a write. Find scans the lines, tracks whether the last section header
 * matched, and returns the first matching key line inside that section. Section and key names are
 * compared without regard to case.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// An INI profile file: [Section] lines and Key=Value lines under them.
    /// </summary>
    public class iProfile
    {
        private readonly string fileName;

        public iProfile(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The value of a "Name=Value" item of a ";"-separated list, e.g. "Section=A;Key=B;Value=C"; "" if absent.
        /// </summary>
        public static string GetValueFrom(string param, string name)
        {
            // For example, "Section=A;Key=B;Value=C" with name "key" gives "B". The first matching
            // item wins, and items with nothing before the '=' are skipped.
            foreach (string item in param.Split(';'))
            {
                int i = item.IndexOf('=');
                if (i > 0 && string.Equals(item.Substring(0, i).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return item.Substring(i + 1).Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// The value of a key in a section, or "".
        /// </summary>
        public string GetValue(string section, string key)
        {
            // The file must already exist, since this read has no File.Exists check.
            List<string> lines = new List<string>(File.ReadAllLines(fileName));
            int index = Find(lines, section, key);
            // The value is everything after the first '=', trimmed, so "k = a=b" gives "a=b".
            return index < 0 ? string.Empty : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Writes the value of a key in a section, adding the section or key when missing.
        /// </summary>
        public bool SetValue(string section, string key, string value)
        {
            try
            {
                // A missing file counts as empty, so the first write creates it.
                List<string> lines = File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName)) : new List<string>();
                int index = Find(lines, section, key);
                if (index >= 0)
                {
                    // The line is rewritten in the caller's spelling of the key, and the old
                    // line's spacing and indent are dropped.
                    lines[index] = key + "=" + value;
                }
                else
                {
                    int sectionIndex = lines.FindIndex(l => IsSection(l, section));
                    if (sectionIndex < 0)
                    {
                        lines.Add("[" + section + "]");
                        sectionIndex = lines.Count - 1;
                    }
                    // The new key goes right after the header, so it becomes the first key of its
                    // section. For example, on an empty file SetValue("S", "k", "v") writes "[S]"
                    // and then "k=v".
                    lines.Insert(sectionIndex + 1, key + "=" + value);
                }
                File.WriteAllLines(fileName, lines.ToArray());
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static bool IsSection(string line, string section)
        {
            // Tabs anywhere are removed and the ends trimmed, so "\t[S] " matches section "S";
            // spaces inside the brackets are kept.
            return string.Equals(line.Replace("\t", string.Empty).Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);
        }

        private static int Find(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                // Every header line resets inSection, so a key matches only between its own header
                // and the next one. Lines before any header never match.
                if (line.StartsWith("["))
                    inSection = IsSection(line, section);
                else if (inSection && line.Contains("=") && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
