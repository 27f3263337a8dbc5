using SelreFen.Application.Core;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// An electrical channel reading a thermocouple of the unit under test, with its cold
    /// junction as the TC set-up gives it: the module's own sensor (Auto) or a fixed temperature.
    /// </summary>
    public class TCChannel : TemperatureSensorChannel
    {
        internal TCChannel(ChannelGroup group)
            : base(ElectricalChannelItem.热电偶, group)
        {
        }

        public CJCType CJCType
        {
            get
            {
                TCParams tc = ChannelParams as TCParams;
                return tc != null && !tc.IsAutoCJC ? CJCType.Fixed : CJCType.Auto;
            }
        }

        /// <summary>
        /// The cold-junction temperature in °C.
        /// </summary>
        public double CJCCelsius
        {
            get { return TV; }
        }

        public TemperatureUnit TemperatureUnit
        {
            get { return Controller.Controller.Entity.TemperatureUnit; }
        }

        /// <summary>
        /// The cold-junction temperature in the controller's unit.
        /// </summary>
        public double CJCValue
        {
            get { return TemperatureUnit.ConvertFromCelsius(CJCCelsius); }
        }
    }
}
