using Stubs.Devices;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The user's limits of the set point.
    /// </summary>
    public class SetpointLimits
    {
        public bool Enabled
        {
            get { return DeviceSettings.GetBool("Controller", "SetpointLimits", false); }
        }
    }
}
