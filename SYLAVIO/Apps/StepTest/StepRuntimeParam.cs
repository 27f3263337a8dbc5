/*
 * Holds the runtime state of a step test: the step values, the current and repeat positions, the
 * stroke mode and a progress state. Setting State raises OnStepStateChanged, and IsUp derives the
 * travel direction from Stroke and CurrentIndex.
 */
using System;

namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试运行参数
    /// </summary>
    public class StepRuntimeParam
    {
        public event AutoStepStateChangedHandler OnStepStateChanged;
        private double[] _stepPoints = null;
        /// <summary>
        /// 步进测试步进值数组
        /// </summary>
        public double[] StepPoints
        {
            get { return _stepPoints; }
            set { _stepPoints = value; }
        }
        /// <summary>
        /// 当前第几个步进值n
        /// </summary>
        private int _currentIndex = 0;
        /// <summary>
        /// 当前第几个步进值n
        /// </summary>
        public int CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; }
        }
        private int _repeatIndex = 1;
        /// <summary>
        /// 重复步数
        /// </summary>
        public int RepeatIndex
        {
            get { return _repeatIndex; }
            set { _repeatIndex = value; }
        }

        private int _stroke = 0;
        /// <summary>
        /// 方向
        /// 0为双向
        /// 1为单向
        /// </summary>
        public int Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }
        public bool IsUp
        {
            get
            {
                bool result = false;
                if (Stroke == 1)
                    result = true;
                else if (Stroke == 0)
                {
                    // In two-way mode the first half of StepPoints counts as down and the rest as
                    // up; with 10 points, index 4 gives 5 > 5 (down) and index 5 gives 6 > 5 (up).
                    // With 7 points, 7 / 2 is 3, so the middle index 3 already counts as up.
                    // StepPoints must be set before this is read.
                    if ((CurrentIndex + 1) > (StepPoints.Length / 2))
                        result = true;
                    else
                        result = false;
                }
                // Any Stroke value other than 0 or 1 reports false.
                return result;
            }
        }
        private AutoStepProgress _state = AutoStepProgress.None;
        /// <summary>
        /// 状态
        /// </summary>
        public AutoStepProgress State
        {
            get { return _state; }
            set
            {
                // Assigning the same state again raises no event, so listeners see each change
                // once.
                if (!_state.Equals(value))
                {
                    _state = value;
                    if (OnStepStateChanged != null)
                        OnStepStateChanged(_state);
                }
            }
        }

    }
}
