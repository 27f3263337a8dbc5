/*
 * Writes the chosen start language into the host profile, keeping every other line, and creates
 * the profile and its folder when they are missing.
 */
using System.Collections.Generic;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// The language the program starts in: kept as "Language=" in the host profile.
    /// </summary>
    public static class LanguageHelper
    {
        public static void UpdateLanguage(string languageOption, string userDataPath, string appHostProfile)
        {
            // With no option given, the profile is left untouched.
            if (string.IsNullOrEmpty(languageOption))
                return;
            List<string> lines = File.Exists(appHostProfile) ? new List<string>(File.ReadAllLines(appHostProfile)) : new List<string>();
            // Every earlier entry is removed, so the file ends with exactly one Language line, and
            // it is the last line.
            lines.RemoveAll(l => l.StartsWith("Language="));
            lines.Add("Language=" + languageOption);
            Directory.CreateDirectory(Path.GetDirectoryName(appHostProfile));
            File.WriteAllLines(appHostProfile, lines.ToArray());
            Log.WriteLine("Language", languageOption);
        }
    }
}
