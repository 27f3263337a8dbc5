namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The controller has reached and settled at its target.
    /// </summary>
    public delegate void OnTargetValueArrivedTickHandler(double targetValue, int delaySec);
}
