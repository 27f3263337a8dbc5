using System;
using System.Collections.Generic;
using System.Threading;

using SYLAVIO.Module.Controller;

namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试: steps the controller through StepPoints RepeatCount times, holds each point for
    /// the stabilizing time and keeps the data of every step in Info.
    /// </summary>
    public class StepTestRunner
    {
        #region Instance

        private readonly StepRuntimeParam param = new StepRuntimeParam();
        private readonly StepTestInfo info = new StepTestInfo();
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private volatile bool isArrived = false;

        /// <summary>
        /// The interval of the run thread in milliseconds.
        /// </summary>
        public int Interval = 1000;

        public StepRuntimeParam Param
        {
            get { return param; }
        }

        public StepTestInfo Info
        {
            get { return info; }
        }

        #endregion

        /// <summary>
        /// One direction runs the points from the lowest up; both directions run them from the
        /// highest down and then up again, so StepRuntimeParam.IsUp is false for the first half.
        /// </summary>
        public StepTestRunner(double[] points, int stroke, int repeatCount, int stabilizingTime)
        {
            List<double> up = new List<double>(points);
            up.Sort();
            List<double> steps = new List<double>();
            if (stroke == 0)
            {
                steps.AddRange(up);
                steps.Reverse();
            }
            steps.AddRange(up);

            param.StepPoints = steps.ToArray();
            param.Stroke = stroke;
            info.Guid = Guid.NewGuid().ToString();
            info.StepPoints = param.StepPoints;
            info.Stroke = stroke;
            info.RepeatCount = repeatCount;
            info.StabilizingTime = stabilizingTime;
            info.UnitName = Controller.Entity.UnitName;
        }

        #region Run

        public void Start()
        {
            info.StartTime = SelreFen.Application.Core.DateTimeEx.Now;
            Thread runThread = new Thread(OnRunning);
            runThread.IsBackground = true;
            runThread.Start();
        }

        /// <summary>
        /// Ends the run before its last step: the run thread leaves the controller measuring only
        /// and raises Stopped.
        /// </summary>
        public void Stop()
        {
            stopEvent.Set();
        }

        private void OnRunning()
        {
            for (int repeat = 1; repeat <= info.RepeatCount; repeat++)
            {
                param.RepeatIndex = repeat;
                for (int i = 0; i < param.StepPoints.Length; i++)
                {
                    param.CurrentIndex = i;
                    if (!RunStep())
                    {
                        Controller.Entity.SetMeasure();
                        param.State = AutoStepProgress.Stopped;
                        return;
                    }
                }
            }
            Controller.Entity.SetMeasure();
            StepTestDataManager.AddInfo(info);
            param.State = AutoStepProgress.Completed;
        }

        /// <summary>
        /// Runs the current step; false when the run was stopped meanwhile.
        /// </summary>
        private bool RunStep()
        {
            StepTestData data = new StepTestData();
            data.RepeatIndex = param.RepeatIndex;
            data.StepIndex = param.CurrentIndex;
            data.IsUp = param.IsUp;
            data.Target = param.StepPoints[param.CurrentIndex];
            DateTime stepTime = DateTime.Now;

            isArrived = false;
            Controller.Entity.SetTargetValue(data.Target, Controller.Entity.MaxControlSpeed, 0, OnTargetValueArrivedTick, 2, 0.5, 0.5);
            param.State = AutoStepProgress.Stepping;
            while (!isArrived)
            {
                if (stopEvent.WaitOne(Interval))
                    return false;
            }
            data.ArrivedTime = Math.Round((DateTime.Now - stepTime).TotalSeconds, 1);

            param.State = AutoStepProgress.Stabilizing;
            if (stopEvent.WaitOne(info.StabilizingTime * 1000))
                return false;
            data.PV = Controller.Entity.PV;
            info.Datas.Add(data);
            return true;
        }

        private void OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            isArrived = true;
        }

        #endregion
    }
}
