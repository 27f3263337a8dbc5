namespace SYLAVIO.Documenting.Runtime
{
    /// <summary>
    /// Raised when a run's state changes, with the state before.
    /// </summary>
    public delegate void RunningStateChangedHandle(TRunningInfo sender, TRunningState state, TRunningState preState);
}
