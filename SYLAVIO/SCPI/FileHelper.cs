using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SYLAVIO.SCPI
{
    public class FileHelper
    {
        /// <summary>
        /// Collects every file under path, including subfolders, whose name matches a pattern where
        /// '*' stands for any run of non-whitespace characters.
        /// </summary>
        public static FileInfo[] SearchFiles(string searchPattern, string path)
        {
            List<FileInfo> files = new List<FileInfo>();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                // A missing folder gives null. A readable folder with no match gives an empty
                // array, so callers must handle both.
                return null;
            }

            FileSystemInfo[] fileinfo = null;
            try
            {
                // If this folder cannot be listed, the search returns null for it. A caller that
                // recurses here drops that subfolder and keeps its other results.
                fileinfo = dir.GetFileSystemInfos();
            }
            catch
            {
                return null;
            }

            if (fileinfo == null)
            {
                return null;
            }

            // Only '*' is rewritten. Every other character keeps its regex meaning, and the match
            // is not anchored. For "*.log" the regex is \S*.log, so '.' matches any character and
            // "catalog.txt" also counts as a hit. Subfolders get the pattern as given.
            string regexPattern = searchPattern.Replace("*", @"\S*");

            foreach (FileSystemInfo info in fileinfo)
            {
                if (info is DirectoryInfo)
                {
                    FileInfo[] fileInfos = SearchFiles(searchPattern, info.FullName);
                    if (fileInfos != null)
                        files.AddRange(fileInfos);
                }
                else if (info is FileInfo)
                {
                    Match match = Regex.Match(info.Name, regexPattern, RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        files.Add(info as FileInfo);
                    }
                }
            }

            return files.ToArray();
        }

        /// <summary>
        /// Returns the first file under path or its subfolders whose name matches the pattern, or
        /// null if none does.
        /// </summary>
        public static FileInfo SearchFile(string searchPattern, string path)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                return null;
            }

            // Unlike SearchFiles, listing errors are not caught here and propagate to the caller.
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();
            if (fileinfo == null)
            {
                return null;
            }

            string regexPattern = searchPattern.Replace("*", @"\S*");

            // The search is depth-first in listing order. A subfolder that holds a match wins over
            // files listed after it, and the first hit ends the whole search.
            foreach (FileSystemInfo info in fileinfo)
            {
                if (info is DirectoryInfo)
                {
                    FileInfo found = SearchFile(searchPattern, info.FullName);
                    if (found != null)
                    {
                        return found;
                    }
                }
                else if (info is FileInfo)
                {
                    Match match = Regex.Match(info.Name, regexPattern, RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        return info as FileInfo;
                    }
                }
            }
            return null;
        }
    }
}
