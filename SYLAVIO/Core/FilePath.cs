using System;
using System.IO;

namespace SYLAVIO.Core
{
    /// <summary>
    /// The folders the program keeps its files in. On the device they lie on its flash disk; here
    /// they are folders in the working directory, made on first use.
    /// </summary>
    public static class FilePath
    {
        /// <summary>
        /// Settings files and the applications' databases.
        /// </summary>
        public static string Profiles
        {
            get { return GetFolder("Profiles"); }
        }

        /// <summary>
        /// The self-test and diagnosis logs.
        /// </summary>
        public static string DiagnosisLog
        {
            get { return GetFolder("DiagnosisLog"); }
        }

        /// <summary>
        /// The sound files.
        /// </summary>
        public static string Waves
        {
            get { return GetFolder("Waves"); }
        }

        private static string GetFolder(string name)
        {
            string path = Path.Combine(Environment.CurrentDirectory, name);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }
    }
}
