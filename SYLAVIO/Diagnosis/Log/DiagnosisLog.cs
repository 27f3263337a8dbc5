/*
 * Holds one parsed diagnosis log record: when it happened, the error code, the message, the causes
 * and the instrument's solution text. The constructor stores each argument as given without
 * checks, and DiagnosisLogBrowser.TryParse builds records from log lines.
 */
using SelreFen.Application.Core;

namespace SYLAVIO.Diagnosis.Log
{
    public class DiagnosisLog
    {
        #region 字段信息
        private DateTimeEx _datetime;
        /// <summary>
        /// 异常时间
        /// </summary>
        public DateTimeEx Datetime
        {
            get { return _datetime; }
            // The private setter fixes the timestamp after construction, while the code and text
            // fields stay writable.
            private set { _datetime = value; }
        }

        private ushort _errorCode;
        /// <summary>
        /// 异常代号
        /// </summary>
        public ushort ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        private string _errorMsg;
        /// <summary>
        /// 异常信息
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set { _errorMsg = value; }
        }

        private string _errorCauses;
        /// <summary>
        /// 异常原因
        /// </summary>
        public string ErrorCauses
        {
            get { return _errorCauses; }
            set { _errorCauses = value; }
        }

        private string _errorSolution;
        /// <summary>
        /// 仪器对异常的方案
        /// </summary>
        public string ErrorSolution
        {
            get { return _errorSolution; }
            set { _errorSolution = value; }
        }
        #endregion
        /// <summary>
        /// TryParse passes an empty solution when a line has only four fields.
        /// </summary>
        public DiagnosisLog(DateTimeEx dt, ushort code, string msg, string causes, string solution)
        {
            _datetime = dt;
            _errorCode = code;
            _errorMsg = msg;
            _errorCauses = causes;
            _errorSolution = solution;
        }
    }
}
