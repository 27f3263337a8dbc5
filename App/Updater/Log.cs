/*
 * Appends time-stamped, tagged lines to the single file named by Initial; until Initial runs,
 * WriteLine drops everything.
 */
using System;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// The update log: time-stamped lines appended to one file.
    /// </summary>
    public static class Log
    {
        private static string fileName;

        public static void Initial(string fileName)
        {
            // Backslashes become the platform separator, so a Windows-style path also works where
            // the separator is '/'.
            Log.fileName = fileName.Replace('\\', Path.DirectorySeparatorChar);
        }

        public static void WriteLine(string tag, string text)
        {
            if (fileName != null)
                File.AppendAllText(fileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, tag, text, Environment.NewLine));
        }
    }
}
