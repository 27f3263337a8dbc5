namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// Whether the targets are held within the user's lower and upper set-point limits.
    /// </summary>
    public class SetpointLimits
    {
        public SetpointLimits(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; private set; }
    }
}
