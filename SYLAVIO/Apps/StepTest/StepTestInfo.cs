using System;
using System.Collections.Generic;

namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试记录: the settings of one run and the data of its steps.
    /// </summary>
    public class StepTestInfo
    {
        public string Guid { get; set; }

        public DateTime StartTime { get; set; }

        public string UnitName { get; set; }

        /// <summary>
        /// The step values in the order they were run.
        /// </summary>
        public double[] StepPoints { get; set; }

        /// <summary>
        /// 0 both directions, 1 one direction.
        /// </summary>
        public int Stroke { get; set; }

        public int RepeatCount { get; set; }

        /// <summary>
        /// Seconds each step is held after the target is reached.
        /// </summary>
        public int StabilizingTime { get; set; }

        public List<StepTestData> Datas { get; set; }

        public StepTestInfo()
        {
            Datas = new List<StepTestData>();
        }
    }
}
