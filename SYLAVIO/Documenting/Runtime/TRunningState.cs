namespace SYLAVIO.Documenting.Runtime
{
    /// <summary>
    /// The state of a test run.
    /// </summary>
    public enum TRunningState
    {
        Ready,
        Running,
        RunCompleted
    }
}
