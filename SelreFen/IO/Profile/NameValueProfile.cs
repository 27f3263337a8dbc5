using System;
using System.Collections.Generic;
using System.IO;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// A profile file of Name=Value lines: a read looks at the file, a change is saved at once.
    /// </summary>
    public class NameValueProfile
    {
        private readonly object fileLock = new object();
        private readonly Func<string> fileName;

        public NameValueProfile(Func<string> fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The value in the file, or null.
        /// </summary>
        public string Get(string name)
        {
            string value;
            lock (fileLock)
                return Load().TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Keeps a value in the file.
        /// </summary>
        public void Set(string name, string value)
        {
            lock (fileLock)
            {
                Dictionary<string, string> values = Load();
                values[name] = value;
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string> pair in values)
                    lines.Add(pair.Key + "=" + pair.Value);
                File.WriteAllLines(fileName(), lines.ToArray());
            }
        }

        private Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(fileName()))
            {
                foreach (string line in File.ReadAllLines(fileName()))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        values[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }
            return values;
        }
    }
}
