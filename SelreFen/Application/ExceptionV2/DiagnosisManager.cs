using System;
using System.Collections.Generic;
using System.Threading;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Runs the registered diagnosis items: while resumed, every interval each item whose
    /// NextExecutingTime has come is executed, and its result goes to ExceptionManager (an active
    /// exception is added, an inactive one removes its code).
    /// </summary>
    public static class DiagnosisManager
    {
        private static readonly object _syncRoot = new object();
        private static readonly List<IDiagnosisable> _items = new List<IDiagnosisable>();
        private static Timer _timer = null;
        private static int _interval = 1000;

        /// <summary>
        /// Sets the polling interval in milliseconds; items run only after Resume. Registered items
        /// stay registered.
        /// </summary>
        public static void Initialize(int interval)
        {
            lock (_syncRoot)
            {
                _interval = interval;
                if (_timer == null)
                    _timer = new Timer(Run, null, Timeout.Infinite, Timeout.Infinite);
                else
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public static void Register(List<IDiagnosisable> items)
        {
            lock (_syncRoot)
            {
                _items.AddRange(items);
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

        private static void Run(object state)
        {
            lock (_syncRoot)
            {
                foreach (IDiagnosisable item in _items)
                {
                    if (DateTime.Now < item.NextExecutingTime)
                        continue;
                    // A failing item must not stop the others.
                    try
                    {
                        Apply(item.Execute());
                    }
                    catch
                    {
                    }
                }
            }
        }

        private static void Apply(IDiagnosisResult result)
        {
            if (result is SingleDiagnosisResult)
            {
                Apply(((SingleDiagnosisResult)result).Exception);
            }
            else if (result is MultiDiagnosisResult && ((MultiDiagnosisResult)result).Exceptions != null)
            {
                foreach (TException exception in ((MultiDiagnosisResult)result).Exceptions)
                    Apply(exception);
            }
        }

        private static void Apply(TException exception)
        {
            if (exception == null)
                return;
            if (exception.Active)
                ExceptionManager.Add(exception);
            else
                ExceptionManager.Remove(exception.ErrorCode);
        }
    }
}
