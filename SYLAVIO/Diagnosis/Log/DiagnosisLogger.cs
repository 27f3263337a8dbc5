/*
 * Writes diagnosis records as single text lines to a log file, and can roll the file into numbered
 * backups once it reaches a size limit. DiagnosisLogManager only constructs loggers and browsers.
 * Each DiagnosisLogger owns one auto-flushing StreamWriter, which LogFunc, Clear and the roll step
 * use or replace under one static lock. With the four-argument constructor and appending on, every
 * LogFunc call first checks the size of log.txt and may move it to logN.txt, with N kept in
 * SystemSettings.NotificationRollBackupIndex and shared by every such logger.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;

using SYLAVIO.Core;
using SYLAVIO.Core.Settings;

namespace SYLAVIO.Diagnosis.Log
{
    public class DiagnosisLogManager
    {
        public static DiagnosisLogger GetLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            return new DiagnosisLogger(fileDir, fileNum, fileSize, isAppend);
        }

        public static DiagnosisLogBrowser GetLogBrowser(string fileName)
        {
            return new DiagnosisLogBrowser(fileName);
        }
    }

    public class DiagnosisLogger : IDisposable
    {
        private string _fileName = string.Empty;
        public string FileName
        {
            get { return _fileName; }
        }

        protected StreamWriter _Writer = StreamWriter.Null;
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the managed path closes the writer; the finalizer passes false and just sets the
        /// flag, since the writer may already have been finalized by then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                if (_Writer != null && _Writer != StreamWriter.Null)
                {
                    _Writer.Close();
                    _Writer.Dispose();
                    _Writer = StreamWriter.Null;
                }
                _fileName = string.Empty;
            }
            disposed = true;
        }

        /// <summary>
        /// Deconstructor
        /// </summary>
        ~DiagnosisLogger()
        {
            Dispose(false);
        }

        private DiagnosisLogger() { }
        /// <summary>
        /// Takes a full file path; the directory is everything before the last backslash, and a
        /// name with no backslash skips that step. This constructor leaves _isAppend false, so its
        /// file never rolls.
        /// </summary>
        internal DiagnosisLogger(string fileName)
        {
            _fileName = fileName;

            //如果输入的目录名没有就要创建它,防止产生错误
            int i = fileName.LastIndexOf("\\");
            if (i != -1)
            {
                string dirPath = fileName.Substring(0, i);
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }

            //如果已存在同名的日志文件, 则先判断该文件是否是一个只读文件, 如果是就解开它, 防止文件写异常
            if (File.Exists(fileName))
            {
                FileInfo fileInfo = new FileInfo(fileName);
                if (((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                {
                    fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
                }
            }

            _Writer = new StreamWriter(fileName, true, System.Text.Encoding.UTF8);
            _Writer.AutoFlush = true;
        }

        protected bool _isAppend = false;
        protected int _fileNum = 2;
        protected long _fileSize = 100 * 1024;
        protected string _fileDir = FilePath.Profiles + @"\SelfCheck";

        internal DiagnosisLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            // An index at or past the new backup count is brought back to 0, so the next roll
            // starts again at log1.txt.
            if (SystemSettings.NotificationRollBackupIndex >= fileNum) SystemSettings.NotificationRollBackupIndex = 0;
            _isAppend = isAppend;
            _fileNum = fileNum;
            _fileSize = fileSize;
            _fileDir = fileDir;
            if (!Directory.Exists(fileDir)) Directory.CreateDirectory(fileDir);
            string fileName = string.Format(@"{0}{1}", fileDir, "\\log.txt");
            _fileName = fileName;

            //如果已存在同名的日志文件, 则先判断该文件是否是一个只读文件, 如果是就解开它, 防止文件写异常
            if (File.Exists(fileName))
            {
                FileInfo fileInfo = new FileInfo(fileName);
                if (((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                {
                    fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
                }
            }

            _Writer = new StreamWriter(fileName, true, new UTF8Encoding());
            _Writer.AutoFlush = true;
        }

        /// <summary>
        /// Fields are separated by U+00A0 rather than a plain space; the time stamp itself contains
        /// an ordinary space, so only the no-break separators mark field borders. The time is
        /// formatted with the invariant culture.
        /// </summary>
        protected virtual string InternalFormat(DateTime dt, ushort code, string msg, string causes, string solution)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(dt.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
            sb.Append('\u00A0');
            sb.Append(code);
            sb.Append('\u00A0');
            sb.Append(msg);
            sb.Append('\u00A0');
            sb.Append(causes);
            sb.Append('\u00A0');
            sb.Append(solution);
            return sb.ToString();
        }
        /// <summary>
        /// Static, so all logger instances serialize on one lock, and that lock also covers the
        /// shared backup index.
        /// </summary>
        private static object objlock = new object();
        /// <summary>
        /// The roll happens before writing, so the size test sees the file without this line, and
        /// log.txt can exceed _fileSize by one entry.
        /// </summary>
        public virtual void LogFunc(DiagnosisLog fLog)
        {
            lock (objlock)
            {
                if (_isAppend) AppendFile();
                _Writer.WriteLine(InternalFormat((DateTime)fLog.Datetime, fLog.ErrorCode, fLog.ErrorMsg, fLog.ErrorCauses, fLog.ErrorSolution));
            }
        }

        /// <summary>
        /// Deletes the whole directory, backups included, and then recreates an empty log.txt with
        /// a fresh writer. The shared backup index is left unchanged, so the next backup number
        /// continues from its old value.
        /// </summary>
        public void Clear()
        {
            lock (objlock)
            {
                _Writer.Close();
                _Writer.Dispose();

                if (Directory.Exists(_fileDir)) Directory.Delete(_fileDir, true);
                if (!Directory.Exists(_fileDir)) Directory.CreateDirectory(_fileDir);
                _fileName = string.Format(@"{0}{1}", _fileDir, "\\log.txt");
                _Writer = new StreamWriter(_fileName, false, new UTF8Encoding(false));
                _Writer.AutoFlush = true;
            }
        }

        /// <summary>
        /// Has no lock of its own and relies on running inside LogFunc's lock. Example with
        /// _fileNum 3: at index 0 the index becomes 1 and log.txt moves to log1.txt. At index 3 it
        /// is reset to 0 and raised to 1, so the old log1.txt is deleted and replaced, keeping at
        /// most three backups in rotation.
        /// </summary>
        protected void AppendFile()
        {
            FileInfo fileInfo = new FileInfo(_fileName);
            if (fileInfo.Length >= _fileSize)
            {
                if (SystemSettings.NotificationRollBackupIndex <= _fileNum)
                {
                    if (SystemSettings.NotificationRollBackupIndex >= _fileNum) SystemSettings.NotificationRollBackupIndex = 0;
                    SystemSettings.NotificationRollBackupIndex++;
                    string destFileName = string.Format(@"{0}{1}{2}{3}", _fileDir, "\\log", SystemSettings.NotificationRollBackupIndex, ".txt");
                    if (File.Exists(destFileName)) File.Delete(destFileName);
                    // The writer holds log.txt open, so it must be closed before MoveTo; the new
                    // writer then creates an empty log.txt.
                    _Writer.Close();
                    fileInfo.MoveTo(destFileName);
                    // Written without a byte-order mark, like the other opens, so the
                    // rolled-over file does not start with one.
                    _Writer = new StreamWriter(_fileName, false, new UTF8Encoding(false));
                    _Writer.AutoFlush = true;
                }
            }
        }
    }
}
