using System;
using System.Threading;

using SYLAVIO.Module.Controller;
using SelreFen.Application.Core;

namespace SYLAVIO.Apps.TPWRealization
{
    /// <summary>
    /// 水三点复现: controls the block on its internal reference through the stages of
    /// TWPTestStatus and watches the reference thermometer in the cell for the freeze and the
    /// plateau.
    /// </summary>
    public class TWPRealization
    {
        #region Static Field

        private static readonly TWPRealization entity = new TWPRealization();

        public static TWPRealization Entity
        {
            get { return entity; }
        }

        #endregion

        #region Instance

        private readonly object sync = new object();
        private readonly TWPRealizationConfig config = new TWPRealizationConfig();
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private TWPTestStatus status = TWPTestStatus.Ready;
        private volatile bool isRunning = false;
        private volatile bool isArrived = false;
        private bool isOnPlateau = false;
        private double minTem;
        private DateTime stageStartTime;
        private DateTime startTime;

        /// <summary>
        /// Raised (from the run thread, or from the thread that stops the run) after Status
        /// changed; read Status for the new stage.
        /// </summary>
        public event EventHandler OnStatusChanged;

        public TWPRealizationConfig Config
        {
            get { return config; }
        }

        public TWPTestStatus Status
        {
            get { return status; }
        }

        public bool IsRunning
        {
            get { return isRunning; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
        }

        /// <summary>
        /// The interval of the run thread in milliseconds.
        /// </summary>
        public int Interval = 1000;

        #endregion

        private TWPRealization()
        { }

        #region Run

        public void Start()
        {
            lock (sync)
            {
                if (isRunning)
                    return;
                isRunning = true;
                stopEvent.Reset();
                startTime = DateTime.Now;
            }
            Thread runThread = new Thread(OnRunning);
            runThread.IsBackground = true;
            runThread.Start();
        }

        /// <summary>
        /// Ends the run wherever it is and leaves the controller measuring only.
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                if (!isRunning)
                    return;
                isRunning = false;
                stopEvent.Set();
                Controller.Entity.SetMeasure();
                status = TWPTestStatus.Ready;
            }
            RaiseStatusChanged();
        }

        private void OnRunning()
        {
            // 自检: the block controls on its own sensor, and the reference thermometer in the
            // cell, which shows the freeze and the plateau, answers.
            SetStage(TWPTestStatus.SlefCheck);
            if (!Controller.Entity.IsInternalReference || double.IsNaN(Controller.Entity.ExtRefTemperature))
            {
                Stop();
                return;
            }
            minTem = CellTemperature();
            SetTarget(TWPTestStatus.Cooling, config.SuperCoolMaintainingTem);

            while (!stopEvent.WaitOne(Interval))
                Check(CellTemperature());
        }

        /// <summary>
        /// The reference thermometer in the cell, in °C.
        /// </summary>
        private double CellTemperature()
        {
            return Unit.Convert(Controller.Entity.ExtRefTemperature, Controller.Entity.TemperatureUnit, TemperatureUnit.C);
        }

        private void Check(double tem)
        {
            switch (status)
            {
                case TWPTestStatus.Cooling:
                case TWPTestStatus.Freezing:
                    // The freeze shows as a jump of the cell above its lowest supercooled value;
                    // it may come before the block reaches the supercool temperature.
                    minTem = Math.Min(minTem, tem);
                    bool isFrozen = tem - minTem >= config.FreezeJumpTem;
                    if (status == TWPTestStatus.Cooling && (isArrived || isFrozen))
                        SetStage(TWPTestStatus.Freezing);
                    if (isFrozen)
                    {
                        isOnPlateau = false;
                        SetStage(TWPTestStatus.TPWRealization);
                    }
                    break;
                case TWPTestStatus.TPWRealization:
                    // The plateau is over once it lasted PlateauTime, or when the cell falls off
                    // it because it froze through.
                    if (Math.Abs(tem - config.TPWTem) <= config.PlateauBand)
                    {
                        if (!isOnPlateau)
                        {
                            isOnPlateau = true;
                            stageStartTime = DateTime.Now;
                        }
                        if ((DateTime.Now - stageStartTime).TotalSeconds >= config.PlateauTime)
                            SetTarget(TWPTestStatus.TPWMaintainPrepare, config.MaintainTem);
                    }
                    else if (isOnPlateau && tem < config.TPWTem)
                        SetTarget(TWPTestStatus.TPWMaintainPrepare, config.MaintainTem);
                    break;
                case TWPTestStatus.TPWMaintainPrepare:
                    if (isArrived)
                        SetTarget(TWPTestStatus.MeltStart, config.AutoMeltTem);
                    break;
                case TWPTestStatus.MeltStart:
                    if (isArrived)
                        SetStage(TWPTestStatus.MeltTargetArrived);
                    break;
                case TWPTestStatus.MeltTargetArrived:
                    if ((DateTime.Now - stageStartTime).TotalSeconds >= config.AutoMeltTime)
                        SetTarget(TWPTestStatus.TPWMaintain, config.MaintainTem);
                    break;
            }
        }

        private void SetStage(TWPTestStatus stage)
        {
            lock (sync)
            {
                if (!isRunning)
                    return;
                stageStartTime = DateTime.Now;
                status = stage;
            }
            RaiseStatusChanged();
        }

        private void SetTarget(TWPTestStatus stage, double targetC)
        {
            lock (sync)
            {
                if (!isRunning)
                    return;
                isArrived = false;
                double target = Unit.Convert(targetC, TemperatureUnit.C, Controller.Entity.TemperatureUnit);
                Controller.Entity.SetTargetValue(target, Controller.Entity.MaxControlSpeed, 0, OnTargetValueArrivedTick, 2, 0.5, 0.5);
            }
            SetStage(stage);
        }

        private void RaiseStatusChanged()
        {
            EventHandler handler = OnStatusChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            isArrived = true;
        }

        #endregion
    }
}
