/*
 * Run states of a step test; the form treats Completed and Stopped as ended.
 */
namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试状态
    /// </summary>
    public enum AutoStepProgress
    {
        None,
        Stepping,
        Stabilizing,
        Completed,
        Stopped
    }
}
