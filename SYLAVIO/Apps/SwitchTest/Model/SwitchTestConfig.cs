using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Apps.SwitchTest.Model
{
    /// <summary>
    /// The switch channels a test watches and the switch type each one was set to, as chosen in
    /// ChSwitchSetupForm.
    /// </summary>
    public class SwitchTestConfig
    {
        public bool ChaSwitchEnable { get; set; }

        public bool ChbSwitchEnable { get; set; }

        public SwitchCategory ChaSwitchType { get; set; }

        public SwitchCategory ChbSwitchType { get; set; }
    }
}
