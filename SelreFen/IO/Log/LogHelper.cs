using System;
using System.Diagnostics;
using System.IO;

namespace SelreFen.IO.Log
{
    /// <summary>
    /// The program's running log: one line an entry in Log/yyyyMMdd.txt of the working directory.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Writes an information line for the given type.
        /// </summary>
        public static void WriteInfo(Type type, string message)
        {
            Write("INFO", type, message);
        }

        /// <summary>
        /// Writes an error line for the given type.
        /// </summary>
        public static void WriteError(Type type, string message)
        {
            Write("ERROR", type, message);
        }

        private static void Write(string level, Type type, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}", SelreFen.Application.Core.DateTimeEx.Now, level, type == null ? "" : type.Name, message);
            Trace.WriteLine(line);
            lock (syncRoot)
            {
                try
                {
                    Directory.CreateDirectory("Log");
                    File.AppendAllText(Path.Combine("Log", SelreFen.Application.Core.DateTimeEx.Now.ToString("yyyyMMdd") + ".txt"), line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
