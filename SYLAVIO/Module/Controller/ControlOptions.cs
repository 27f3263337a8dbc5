namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// Options of the control: the user's set-point limits.
    /// </summary>
    public class ControlOptions
    {
        public ControlOptions(bool setpointLimitsEnabled)
        {
            SetpointLimits = new SetpointLimits(setpointLimitsEnabled);
        }

        public SetpointLimits SetpointLimits { get; private set; }
    }
}
