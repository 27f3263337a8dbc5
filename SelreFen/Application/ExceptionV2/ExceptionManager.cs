using System;
using System.Collections.Generic;
using System.Threading;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Keeps the active exceptions by error code. Add and Remove change the set at once and queue the
    /// change; while resumed, every interval the queued changes go to LogException, the added ones
    /// with true and the removed ones with false.
    /// </summary>
    public static class ExceptionManager
    {
        private static readonly object _syncRoot = new object();
        private static readonly Dictionary<ushort, TException> _actives = new Dictionary<ushort, TException>();
        private static List<TException> _added = new List<TException>();
        private static List<TException> _removed = new List<TException>();
        private static Timer _timer = null;
        private static int _interval = 1000;

        /// <summary>
        /// Receives the exceptions that were added (true) or removed (false) since the last report.
        /// </summary>
        public static Action<List<TException>, bool> LogException;

        /// <summary>
        /// Sets the report interval in milliseconds; reports wait until Resume.
        /// </summary>
        public static void Initialize(int interval)
        {
            lock (_syncRoot)
            {
                _interval = interval;
                if (_timer == null)
                    _timer = new Timer(Report, null, Timeout.Infinite, Timeout.Infinite);
                else
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public static void Resume()
        {
            lock (_syncRoot)
            {
                if (_timer != null) _timer.Change(_interval, _interval);
            }
        }

        public static void Suspend()
        {
            lock (_syncRoot)
            {
                if (_timer != null) _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Forgets every active exception and every change not yet reported.
        /// </summary>
        public static void Clear()
        {
            lock (_syncRoot)
            {
                _actives.Clear();
                _added.Clear();
                _removed.Clear();
            }
        }

        /// <summary>
        /// A code that is already active stays as it is, so a lasting fault is reported once.
        /// </summary>
        public static void Add(TException exception)
        {
            lock (_syncRoot)
            {
                if (_actives.ContainsKey(exception.ErrorCode))
                    return;
                _actives.Add(exception.ErrorCode, exception);
                _added.Add(exception);
            }
        }

        public static void Remove(ushort errorCode)
        {
            lock (_syncRoot)
            {
                TException exception;
                if (_actives.TryGetValue(errorCode, out exception))
                {
                    _actives.Remove(errorCode);
                    _removed.Add(exception);
                }
            }
        }

        private static void Report(object state)
        {
            List<TException> added, removed;
            lock (_syncRoot)
            {
                added = _added;
                removed = _removed;
                _added = new List<TException>();
                _removed = new List<TException>();
            }
            Action<List<TException>, bool> log = LogException;
            if (log == null)
                return;
            if (added.Count > 0) log(added, true);
            if (removed.Count > 0) log(removed, false);
        }
    }
}
