using System;
using System.Threading;

using SYLAVIO.Module.Controller;

namespace SYLAVIO.UI.Base.Application.Dehumidification
{
    /// <summary>
    /// 除湿: heats the block to the dehumidification temperature, holds it there for the set time
    /// and then leaves the controller measuring only.
    /// </summary>
    public class Dehumidification
    {
        #region Static Field

        private static readonly Dehumidification entity = new Dehumidification();

        public static Dehumidification Entity
        {
            get { return entity; }
        }

        #endregion

        #region Instance

        private Thread testThread = null;
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private volatile bool isRunning = false;
        private volatile bool isArrived = false;
        private double progress = 0;
        private double target;
        private double startPV;
        private int holdSeconds;
        private DateTime arrivedTime;

        /// <summary>
        /// The interval of the test thread in milliseconds.
        /// </summary>
        public int Interval = 1000;

        public bool IsRunning
        {
            get { return isRunning; }
        }

        /// <summary>
        /// True once the block reached the temperature, while it is held there.
        /// </summary>
        public bool IsArrived
        {
            get { return isArrived; }
        }

        /// <summary>
        /// 0..100: heating counts for the first half, holding for the second; 100 only when the
        /// test finished by itself.
        /// </summary>
        public double Progress
        {
            get { return progress; }
        }

        /// <summary>
        /// Seconds left of the hold.
        /// </summary>
        public int RemainingTime
        {
            get
            {
                if (!isArrived)
                    return holdSeconds;
                return Math.Max(0, holdSeconds - (int)(DateTime.Now - arrivedTime).TotalSeconds);
            }
        }

        #endregion

        private Dehumidification()
        { }

        #region Test

        /// <summary>
        /// Starts the test: temperature in the controller's unit, time in minutes.
        /// </summary>
        public void StartTest(double temperature, int minutes)
        {
            if (isRunning)
                return;
            target = temperature;
            holdSeconds = minutes * 60;
            startPV = Controller.Entity.PV;
            progress = 0;
            isArrived = false;
            isRunning = true;
            stopEvent.Reset();
            Controller.Entity.SetTargetValue(target, Controller.Entity.MaxControlSpeed, 0, OnTargetValueArrivedTick, 2, 0.5, 0.5);
            testThread = new Thread(OnTesting);
            testThread.IsBackground = true;
            testThread.Start();
        }

        /// <summary>
        /// Ends the test before its time (user cancel, SCPI skip) and leaves the controller
        /// measuring only.
        /// </summary>
        public void StopTest()
        {
            if (!isRunning)
                return;
            stopEvent.Set();
            if (testThread != null && testThread != Thread.CurrentThread)
                testThread.Join();
            testThread = null;
            isRunning = false;
            Controller.Entity.SetMeasure();
        }

        private void OnTesting()
        {
            while (!stopEvent.WaitOne(Interval))
            {
                if (!isArrived)
                {
                    double span = target - startPV;
                    progress = span == 0 ? 50 : 50 * Math.Max(0, Math.Min(1, (Controller.Entity.PV - startPV) / span));
                }
                else
                {
                    progress = holdSeconds == 0 ? 100 : 50 + 50 * Math.Min(1, (DateTime.Now - arrivedTime).TotalSeconds / holdSeconds);
                    if (progress >= 100)
                    {
                        Controller.Entity.SetMeasure();
                        isRunning = false;
                        return;
                    }
                }
            }
        }

        private void OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            arrivedTime = DateTime.Now;
            isArrived = true;
        }

        #endregion
    }
}
