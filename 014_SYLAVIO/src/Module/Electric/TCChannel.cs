using SelreFen.Application.Core;
using SYLAVIO.Module.Electric.Enums;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// An electrical channel reading a thermocouple of the unit under test, with its cold
    /// junction: the module's own sensor (Auto) or a fixed temperature.
    /// </summary>
    public class TCChannel : TemperatureSensorChannel
    {
        internal TCChannel(ElectricalChannelItem item, ChannelGroup group)
            : base(item, group)
        {
            CJCType = CJCType.Auto;
        }

        public CJCType CJCType { get; set; }

        /// <summary>
        /// The cold-junction temperature used with CJCType Fixed, in °C.
        /// </summary>
        public double FixedCJCCelsius { get; set; }

        /// <summary>
        /// The cold-junction temperature in °C: the module's terminals are at room temperature.
        /// </summary>
        public double CJCCelsius
        {
            get { return CJCType == CJCType.Fixed ? FixedCJCCelsius : DeviceSimulator.Ambient; }
        }

        public TemperatureUnit TemperatureUnit
        {
            get { return Controller.Controller.Entity.TemperatureUnit; }
        }

        public double CJCValue
        {
            get { return TemperatureUnit.ConvertFromCelsius(CJCCelsius); }
        }
    }
}
