/*
 * Wraps one diagnostic check as a schedulable unit tied to a board and a function ID. Execute
 * calls the stored callback with the item itself, so the callback can write its outcome into
 * DiagnosisResult. It then sets the next due time to now plus the interval in milliseconds and
 * returns whatever result the item now holds. A new item is due immediately because the
 * constructor sets the next time to now.
 */
using System;
using SelreFen.Application.ExceptionV2;

namespace SYLAVIO.Diagnosis
{
    /// <summary>
    /// 板子类型
    /// </summary>
    public enum BoardType
    {
        /// <summary>
        /// 主板
        /// </summary>
        MainBoard,
        /// <summary>
        /// 控制板
        /// </summary>
        ControlBoard,
        /// <summary>
        /// 电源板
        /// </summary>
        ElectricBoard
    }
    /// <summary>
    /// 一个诊断项目，包含了诊断方式和诊断结果这两个信息
    /// </summary>
    public class DiagnosisItem : IDiagnosisable
    {
        private BoardType _board;
        /// <summary>
        /// 诊断项目所对应的板子类型
        /// </summary>
        public BoardType Board { get { return _board; } set { _board = value; } }

        private ushort _funcID;
        /// <summary>
        /// 诊断项目所对应的功能ID
        /// </summary>
        public ushort FuncID { get { return _funcID; } set { _funcID = value; } }

        /// <summary>
        /// Receives the item it belongs to. Execute does not read its bool return value, only the
        /// DiagnosisResult it leaves behind.
        /// </summary>
        private Func<DiagnosisItem, bool> _executeMethod;
        /// <summary>
        /// 执行方法
        /// </summary>
        public Func<DiagnosisItem, bool> ExecuteMethod { get { return _executeMethod; } set { _executeMethod = value; } }

        private int _executingInterval;
        /// <summary>
        /// 执行间隔
        /// </summary>
        public int ExecutingInterval { get { return _executingInterval; } set { _executingInterval = value; } }

        private ushort _errorCode;
        /// <summary>
        /// 如果诊断出现异常，异常ID
        /// </summary>
        public ushort ErrorCode { get { return _errorCode; } set { _errorCode = value; } }

        private DateTime _nextExecutingTime;
        /// <summary>
        /// 下次执行的时间
        /// </summary>
        public DateTime NextExecutingTime { get { return _nextExecutingTime; } set { _nextExecutingTime = value; } }

        /// <summary>
        /// Stays null until a callback assigns it. A value from an earlier run is kept when a later
        /// callback does not overwrite it.
        /// </summary>
        private IDiagnosisResult diagnosisResult = null;
        /// <summary>
        /// 诊断结果
        /// </summary>
        public IDiagnosisResult DiagnosisResult { get { return diagnosisResult; } set { diagnosisResult = value; } }


        public DiagnosisItem(BoardType board, ushort funcID, int executingInterval, Func<DiagnosisItem, bool> method)
        {
            this._board = board;
            this._funcID = funcID;
            this._executeMethod = method;
            this._executingInterval = executingInterval;
            this._nextExecutingTime = DateTime.Now;
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <returns></returns>
        public IDiagnosisResult Execute()
        {
            //执行方法
            if (ExecuteMethod != null) ExecuteMethod(this);
            //设置下次执行时间
            NextExecutingTime = DateTime.Now.AddMilliseconds(ExecutingInterval);
            // With a null callback this returns null on a fresh item, though the next due time
            // still advances.
            return DiagnosisResult;
        }
    }
}
