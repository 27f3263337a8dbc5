namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试数据: one step of a run, read when the step settled.
    /// </summary>
    public class StepTestData
    {
        /// <summary>
        /// Starts at 1, as StepRuntimeParam.RepeatIndex.
        /// </summary>
        public int RepeatIndex { get; set; }

        public int StepIndex { get; set; }

        public bool IsUp { get; set; }

        public double Target { get; set; }

        /// <summary>
        /// Seconds from the step's start until the controller reached the target.
        /// </summary>
        public double ArrivedTime { get; set; }

        /// <summary>
        /// The PV at the end of the stabilizing time.
        /// </summary>
        public double PV { get; set; }
    }
}
