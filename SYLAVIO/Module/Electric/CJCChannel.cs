/*
 * Presents one cold-junction temperature of the electrical module as a channel. The module's
 * Celsius reading is converted into the controller's unit and shown with the channel temperature
 * resolution.
 */
using SYLAVIO.Core.Module;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The cold-junction sensor of channel 0 (A) or 1 (B), read in the controller's unit.
    /// </summary>
    public class CJCChannel : BaseChannel
    {
        private readonly int channel;

        internal CJCChannel(string name, int channel)
            : base(name, 60, 0.05)
        {
            this.channel = channel;
        }

        public override double PV
        {
            get { return Controller.Controller.Entity.TemperatureUnit.ConvertFromCelsius(Electricity.Entity.CJCTemperature(channel)); }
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
