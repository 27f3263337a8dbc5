using SYLAVIO.Core.Module;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The cold-junction sensor at a channel group's terminals, read in the controller's unit.
    /// </summary>
    public class CJCChannel : BaseChannel
    {
        internal CJCChannel(string name)
            : base(name, 60, 0.05)
        {
        }

        public override double PV
        {
            get { return Controller.Controller.Entity.TemperatureUnit.ConvertFromCelsius(DeviceSimulator.Ambient); }
        }

        public override string UnitName
        {
            get { return Controller.Controller.Entity.UnitName; }
        }

        public override int Decimals
        {
            get { return Controller.ControlConfigSettings.ChannelTemperatureResolution; }
        }
    }
}
