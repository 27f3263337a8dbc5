/*
 * Acts as a static hub for diagnosis: its static constructor creates a stopped ADC timer and two
 * rolling loggers, then hooks ExceptionLog into ExceptionManager. InitialRunningDiagnosis
 * initialises the managers, starts sampling and sets the device type. StartRunningDiagnosis and
 * SuspendRunningDiagnosis then resume or pause the managers and the timer. Each exception reported
 * as added goes to the factory log, and those at user level go to the user log as well. Both
 * loggers share DiagnosisLogger's static lock and backup index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using SYLAVIO.Core;
using SYLAVIO.Core.Platform;
using SYLAVIO.Diagnosis.Log;
using SYLAVIO.Resources;
using SelreFen.Application.ExceptionV2;
using SelreFen.Application.Core;

namespace SYLAVIO.Diagnosis
{
    public class SelfTestManager
    {
        public const int INTERVAL_FIRSTLEVEL = 1000;
        public const int INTERVAL_SECONDLEVEL = 20000;

        public const byte EXCEPTION_LOGLEVEL_FACTORY = 1;
        public const byte EXCEPTION_LOGLEVEL_USER = 2;

        public static string LogDirectoryPath = string.Format("{0}\\UserLog", FilePath.DiagnosisLog);
        public static string FactoryLogDirectoryPath = string.Format("{0}\\FactoryLog", FilePath.DiagnosisLog);

        // data
        public static DiagnosisLogger _diagnosisLogger = null;
        public static DiagnosisLogger _factoryLogger = null;

        // resourse
        static string normalString = StringsManager.GetString("DRADETO_Normal");
        static string abnormalString = StringsManager.GetString("DRADETO_Abnormal");
        static string warningString = StringsManager.GetString("DRADETO_Warning");

        /// <summary>
        /// Level 1 keeps an exception out of the user log in ExceptionLog; DiagOption and
        /// PromptOption use level 2, so their exceptions reach both logs.
        /// </summary>
        static TExceptionOption _logOption = new TExceptionOption(EXCEPTION_LOGLEVEL_FACTORY, false, false);
        public static TExceptionOption LogOption
        {
            get { return _logOption; }
        }

        static TExceptionOption _diagOption = new TExceptionOption(EXCEPTION_LOGLEVEL_USER, true, false);
        public static TExceptionOption DiagOption
        {
            get { return _diagOption; }
        }
        static TExceptionOption _promptOption = new TExceptionOption(EXCEPTION_LOGLEVEL_USER, true, true);
        public static TExceptionOption PromptOption
        {
            get { return _promptOption; }
        }

        // single
        private static System.Threading.Timer _mainboardTimer = null;
        /// <summary>
        /// Stays null until the timer first fires, so readers of MainboardLiveData must allow for
        /// null.
        /// </summary>
        private static MainBoardLiveData _mainboardLiveData = null;
        public static MainBoardLiveData MainboardLiveData
        {
            get { return SelfTestManager._mainboardLiveData; }
        }

        static int _selfTestInterval = INTERVAL_FIRSTLEVEL;

        private static DeviceType _controlType;
        public static DeviceType ControlType
        {
            get
            {
                return SelfTestManager._controlType;
            }
            set
            {
                _controlType = value;
            }
        }

        /// <summary>
        /// The timer is created with both times infinite, so nothing is sampled until
        /// InitialRunningDiagnosis or StartRunningDiagnosis calls Change. Each logger keeps up to 3
        /// backups and rolls at 102400 bytes.
        /// </summary>
        static SelfTestManager()
        {
            _mainboardTimer = new System.Threading.Timer(new System.Threading.TimerCallback(MainboardTimerCallback), null, Timeout.Infinite, Timeout.Infinite);

            _diagnosisLogger = DiagnosisLogManager.GetLogger(LogDirectoryPath, 3, 102400, true);
            _factoryLogger = DiagnosisLogManager.GetLogger(FactoryLogDirectoryPath, 3, 102400, true);
            ExceptionManager.LogException = ExceptionLog;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The first tick creates the snapshot, and later ticks
        /// update that same object in place, so a held reference sees new values. Channel 1 is the
        /// system voltage, 3 is 5 V, 0 is 3.3 V and 2 is 12 V.
        /// </summary>
        private static void MainboardTimerCallback(object value)
        {
            if (_mainboardLiveData == null)
                _mainboardLiveData = new MainBoardLiveData(PlatformHelper.ADCChannel1Voltage, PlatformHelper.ADCChannel3Voltage, PlatformHelper.ADCChannel0Voltage, PlatformHelper.ADCChannel2Voltage);
            else
            {
                _mainboardLiveData.SysVoltage = PlatformHelper.ADCChannel1Voltage;
                _mainboardLiveData.Voltage_12V = PlatformHelper.ADCChannel2Voltage;
                _mainboardLiveData.Voltage_5V = PlatformHelper.ADCChannel3Voltage;
                _mainboardLiveData.Voltage_3_3V = PlatformHelper.ADCChannel0Voltage;
            }
        }

        /// <summary>
        /// Diagnosis初始化
        /// </summary>
        public static void InitialRunningDiagnosis(Int32 controllerType)
        {
            // Diagnosis.初始化设备表示符和间隔
            ExceptionManager.Initialize(INTERVAL_FIRSTLEVEL);
            // Diagnosis.初始化设备表示符和间隔
            DiagnosisManager.Initialize(_selfTestInterval);
            // ADC开始监测
            _mainboardTimer.Change(0, 5000);

            // Must be set before MainBoardMapping is first touched: its ControlType starts as this
            // value, and its static constructor builds the item list from it.
            _controlType = (DeviceType)controllerType;
            // 主板映射
            MainBoardMapping.ControlType = ControlType;
        }
        /// <summary>
        /// Does nothing when isAdded is false. The factory entry uses InnerMessage and falls back
        /// to Message when InnerMessage is null or empty; the user entry always uses Message.
        /// </summary>
        private static void ExceptionLog(List<TException> exceptions, bool isAdded)
        {
            if (isAdded)
            {
                foreach (TException exception in exceptions)
                {
                    if (!string.IsNullOrEmpty(exception.InnerMessage))
                    {
                        _factoryLogger.LogFunc(new DiagnosisLog((DateTimeEx)DateTimeEx.Now, exception.ErrorCode, exception.InnerMessage, exception.Causes, exception.Solution));
                    }
                    else
                    {
                        _factoryLogger.LogFunc(new DiagnosisLog((DateTimeEx)DateTimeEx.Now, exception.ErrorCode, exception.Message, exception.Causes, exception.Solution));
                    }

                    if (exception.Option.Loglevel >= EXCEPTION_LOGLEVEL_USER)
                    {
                        _diagnosisLogger.LogFunc(new DiagnosisLog((DateTimeEx)DateTimeEx.Now, exception.ErrorCode, exception.Message, exception.Causes, exception.Solution));
                    }
                }
            }
        }

        /// <summary>
        /// 自检启动
        /// </summary>
        public static void StartRunningDiagnosis()
        {
            DiagnosisManager.Resume();
            ExceptionManager.Resume();
            // Waits 10 s before the first sample and then samples every 5 s, whereas
            // InitialRunningDiagnosis samples at once.
            _mainboardTimer.Change(10000, 5000);
        }
        /// <summary>
        /// 自检暂停
        /// </summary>
        public static void SuspendRunningDiagnosis()
        {
            // The exception manager is cleared before both managers are suspended. The timer
            // stops, but the last snapshot stays readable.
            ExceptionManager.Clear();
            DiagnosisManager.Suspend();
            ExceptionManager.Suspend();
            _mainboardTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Passing true clears the factory log directory, and false clears the user log directory,
        /// backups included in each case.
        /// </summary>
        public static void FactoryClearLog(bool factory)
        {
            if (factory)
            {
                _factoryLogger.Clear();
            }
            else
            {
                _diagnosisLogger.Clear();
            }
        }
    }
}
