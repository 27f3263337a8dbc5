/*
 * Reads a pack's options file line by line into the vendor and product IDs, a language and a list
 * of file options. Keys are trimmed and matched case-insensitively. Lines without '=' or with an
 * unknown key are skipped. A repeated key keeps its last value, while File lines add up.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// The options of a service pack, from its UpdateOptions.txt ("VID=", "PID=", "Language=" and
    /// "File=mode,source,target" lines); a pack without the file changes none of them.
    /// </summary>
    public class UpdateOptions
    {
        public string VID { get; set; }

        public string PID { get; set; }

        public string LanguageOption { get; set; }

        public List<FileOption> FileOptions { get; } = new List<FileOption>();

        public static UpdateOptions Load(string fileName)
        {
            UpdateOptions options = new UpdateOptions();
            if (!File.Exists(fileName))
                return options;

            foreach (string line in File.ReadAllLines(fileName))
            {
                int i = line.IndexOf('=');
                if (i < 0)
                    continue;
                // Everything after the first '=' is the value, so a value may itself contain '='.
                string value = line.Substring(i + 1).Trim();
                switch (line.Substring(0, i).Trim().ToUpperInvariant())
                {
                    case "VID": options.VID = value; break;
                    case "PID": options.PID = value; break;
                    case "LANGUAGE": options.LanguageOption = value; break;
                    case "FILE":
                        string[] parts = value.Split(',');
                        // A File line needs a mode and a source; a missing target reuses the
                        // source, e.g. "File=CopyFile,a.txt" copies a.txt to a.txt. An unknown
                        // mode or a line with no comma throws.
                        options.FileOptions.Add(new FileOption { Mode = (FileOptionMode)Enum.Parse(typeof(FileOptionMode), parts[0].Trim(), true), Source = parts[1].Trim(), Target = parts.Length > 2 ? parts[2].Trim() : parts[1].Trim() });
                        break;
                }
            }
            return options;
        }
    }
}
