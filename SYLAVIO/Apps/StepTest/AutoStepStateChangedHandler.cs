/*
 * Callback type that a runner's parameters raise with each new run state.
 */
namespace SYLAVIO.Apps.StepTest
{
    public delegate void AutoStepStateChangedHandler(AutoStepProgress state);
}
