using SYLAVIO.Module.Electric.Enums;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// An electrical channel reading a temperature sensor (RTD or thermocouple) of the unit
    /// under test, converted to temperature in the controller's unit.
    /// </summary>
    public class TemperatureSensorChannel : ElectricalChannel
    {
        internal TemperatureSensorChannel(ElectricalChannelItem item, ChannelGroup group)
            : base(item, group, 0.05)
        {
        }

        /// <summary>
        /// The sensor has a conversion to temperature.
        /// </summary>
        public bool IsTemperatureConvertible
        {
            get { return true; }
        }

        public override double PV
        {
            get { return Controller.Controller.Entity.TemperatureUnit.ConvertFromCelsius(DeviceSimulator.UUTTemperature(ChannelIndex)); }
        }

        public override int Decimals
        {
            get { return Controller.ControlConfigSettings.ChannelTemperatureResolution; }
        }
    }
}
