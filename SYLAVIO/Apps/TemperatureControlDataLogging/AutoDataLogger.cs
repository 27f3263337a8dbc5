using System;
using System.IO;
using System.Text;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// Writes one session's data file, named after the session, into the logging folder. Text is
    /// written as given (callers add their own line ends); Add is called from the logging thread.
    /// </summary>
    public class AutoDataLogger : IDisposable
    {
        private readonly object _sync = new object();
        private readonly string _dataFileFullPath;
        private StreamWriter _writer;

        public string DataFileFullPath
        {
            get { return _dataFileFullPath; }
        }

        /// <summary>
        /// Creates the logging folder, which also receives the session's screenshot, and starts an
        /// empty file baseName.txt in it.
        /// </summary>
        public AutoDataLogger(string baseName)
        {
            if (!Directory.Exists(TemControlDataManager.DATAFILE_PATH))
                Directory.CreateDirectory(TemControlDataManager.DATAFILE_PATH);

            _dataFileFullPath = string.Format("{0}\\{1}.txt", TemControlDataManager.DATAFILE_PATH, baseName);
            _writer = new StreamWriter(File.Open(_dataFileFullPath, FileMode.Create, FileAccess.Write, FileShare.Read), new UTF8Encoding(false));
        }

        /// <summary>
        /// Text added after Dispose is dropped.
        /// </summary>
        public void Add(string text)
        {
            lock (_sync)
            {
                if (_writer != null)
                    _writer.Write(text);
            }
        }

        public void Flush()
        {
            lock (_sync)
            {
                if (_writer != null)
                    _writer.Flush();
            }
        }

        public void Dispose()
        {
            lock (_sync)
            {
                if (_writer != null)
                {
                    _writer.Dispose();
                    _writer = null;
                }
            }
        }
    }
}
