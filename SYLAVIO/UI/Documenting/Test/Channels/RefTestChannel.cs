using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.UI.Documenting.Test.Channels
{
    /// <summary>
    /// The reference of a test: the controller's reading of the block.
    /// </summary>
    public class RefTestChannel
    {
        public RefTestChannel(TRunningInfo runningInfo)
        {
            RunningInfo = runningInfo;
        }

        public TRunningInfo RunningInfo { get; private set; }

        public string PVText
        {
            get { return string.Format("{0:F2} {1}", Controller.Entity.PV, Controller.Entity.TemperatureUnit.Name); }
        }
    }
}
