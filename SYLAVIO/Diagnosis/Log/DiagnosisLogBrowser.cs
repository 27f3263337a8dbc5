/*
 * Opens a diagnosis log file and returns its text lines, either forward through a StreamReader or
 * backward by seeking the reader's underlying stream byte by byte from the end. TryParse turns one
 * line into a DiagnosisLog. Both directions move the same stream position. When the file does not
 * exist the reader stays StreamReader.Null, so ReadLine returns null and ReverseReadLine returns
 * null at once because the stream length is zero.
 */
using System;
using System.IO;
using System.Text;
using SelreFen.Application.Core;

namespace SYLAVIO.Diagnosis.Log
{
    public class DiagnosisLogBrowser : IDisposable
    {
        /// <summary>
        /// 读写缓冲区大小
        /// </summary>
        const int BUFFERSIZE = 4096;

        StreamReader _Reader = StreamReader.Null;
        byte[] _Buffer = new byte[BUFFERSIZE];

        string _FileName = string.Empty;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
        }

        int _CurrentLineNumber = 0;
        /// <summary>
        /// 当前行号
        /// </summary>
        public int CurrentLineNumber
        {
            get { return _CurrentLineNumber; }
            set { _CurrentLineNumber = value; }
        }

        bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Comparing against the StreamReader.Null sentinel keeps that shared instance
                    // from being closed.
                    if (_Reader != StreamReader.Null)
                    {
                        _Reader.Close();
                        _Reader.Dispose();
                        _Reader = StreamReader.Null;
                    }
                    _FileName = string.Empty;
                }
                disposed = true;
            }
        }
        ~DiagnosisLogBrowser()
        {
            Dispose(false);
        }

        private DiagnosisLogBrowser()
        {
        }
        /// <summary>
        /// 构造一个操作器
        /// </summary>
        /// <param name="fileName">要操作的文件</param>
        internal DiagnosisLogBrowser(string fileName)
        {
            if (File.Exists(fileName))
            {
                this._FileName = fileName;
                // FileShare.ReadWrite lets other code keep writing the log while it is browsed.
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                _Reader = new StreamReader(fs);
            }
        }


        /// <summary>
        /// 解析一行
        /// </summary>
        /// <param name="line"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool TryParse(string line, out DiagnosisLog log)
        {
            log = null;
            if (!string.IsNullOrEmpty(line))
            {
                // Fields are split on U+00A0 in the order time, code, message, causes, optional
                // solution. A line with three fields returns false, and a line with four gets an
                // empty solution.
                var fields = line.Split('\u00A0');
                if (fields != null && fields.Length >= 4)
                {
                    try
                    {
                        var datetime = DateTime.Parse(fields[0], System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        // Any parse failure is caught below and reported as false with log null.
                        // In the default unchecked context a code over 65535 wraps, so 70000
                        // becomes 4464.
                        var code = (ushort)int.Parse(fields[1]);  
                        log = new DiagnosisLog((DateTimeEx)datetime, code, fields[2], fields[3], fields.Length > 4 ? fields[4] : string.Empty);
                        return true;
                    }
                    catch { }
                }
            }

            return false;
        }


        /// <summary>
        /// 读一行文本
        /// </summary>
        /// <returns></returns>
        public string ReadLine()
        {
            return _Reader.ReadLine();
        }

        #region 逆序读取
        /// <summary>
        /// Offset from the end of the file, zero or negative, where the next backward scan starts.
        /// It only decreases, so each call returns the line before the previous one.
        /// </summary>
        int _OffsetFromEnd = 0;
        /// <summary>
        /// 逆序读取一行
        /// </summary>
        /// <returns></returns>
        public string ReverseReadLine()
        {
            if (-_OffsetFromEnd >= _Reader.BaseStream.Length)
                return null;

            int nNeedRead = 0;
            _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            int b = 0;
            // Seeking to offset zero from the end would leave the stream at end of file, so the
            // first call steps back one byte to read the last byte.
            if (_OffsetFromEnd == 0)
            {
                --_OffsetFromEnd;
                _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            }

            // Line-break bytes are skipped while nothing has been counted, so a trailing newline
            // does not yield an empty line. A carriage return is left out of the count, so the
            // forward read below stops before it. For a six-byte file "ab", LF, "cd", LF, the
            // first call returns "cd" and leaves the offset on the middle LF, the second returns
            // "ab", and the third returns null.
            while ((b = _Reader.BaseStream.ReadByte()) != '\n' || nNeedRead == 0)
            {
                if (b != '\r' && b != '\n')
                    ++nNeedRead;

                --_OffsetFromEnd;
                // Past the first byte: the line begins at the start of the file.
                if (-_OffsetFromEnd > _Reader.BaseStream.Length)
                {
                    _Reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    break;
                }

                _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            }

            byte[] data = new byte[nNeedRead];
            // Reads forward from just past the newline that ended the scan, or from the start.
            _Reader.BaseStream.Read(data, 0, data.Length);

            return Encoding.UTF8.GetString(data, 0, nNeedRead);
        }
        #endregion
    }

}
