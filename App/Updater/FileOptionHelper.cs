/*
 * Walks the file options read from a pack and, for each one, copies a file, replaces a whole
 * folder tree, or deletes a file or folder, then logs the option. Sources resolve under the
 * service pack path and targets under the user data path. File copies go through
 * UpdateEntity.CopyFile, which creates the target's folder first.
 */
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// Applies the pack's file-option table: sources are in the pack; a target that is no absolute path
    /// is in the program's folder.
    /// </summary>
    public static class FileOptionHelper
    {
        public static void UpdateFileOptions(string userDataPath, UpdateOptions options, string servicePath, string appHostProfile)
        {
            foreach (FileOption option in options.FileOptions)
            {
                string source = Path.Combine(servicePath, option.Source);
                string target = Path.Combine(userDataPath, option.Target);
                switch (option.Mode)
                {
                    case FileOptionMode.CopyFile:
                    case FileOptionMode.CopyFileRelativePath:
                        UpdateEntity.CopyFile(source, target);
                        break;
                    case FileOptionMode.CopyDirectory:
                    case FileOptionMode.CopyDirectoryRelativePath:
                        // The old target folder is removed first, so files that are not in the
                        // pack's folder do not survive the copy.
                        if (Directory.Exists(target))
                            Directory.Delete(target, true);
                        // The relative part is cut off after the source path and its separator,
                        // e.g. source "P/Logo" and file "P/Logo/a/b.png" give "a/b.png".
                        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                            UpdateEntity.CopyFile(file, Path.Combine(target, file.Substring(source.Length + 1)));
                        break;
                    case FileOptionMode.DeleteFile:
                        // File.Delete does not treat an absent file as an error.
                        File.Delete(target);
                        break;
                    case FileOptionMode.DeleteDirectory:
                        if (Directory.Exists(target))
                            Directory.Delete(target, true);
                        break;
                }
                // The log line is written only after the option's work, so an option that throws
                // ends the loop without being logged.
                Log.WriteLine("FileOption", string.Format("{0} {1} {2}", option.Mode, option.Source, option.Target));
            }
        }
    }
}
