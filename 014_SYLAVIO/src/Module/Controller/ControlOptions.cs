namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// Options of the controller.
    /// </summary>
    public class ControlOptions
    {
        private readonly SetpointLimits setpointLimits = new SetpointLimits();

        public SetpointLimits SetpointLimits
        {
            get { return setpointLimits; }
        }
    }
}
