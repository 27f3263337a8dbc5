using SelreFen.Application.Core;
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

        /// <summary>
        /// The sensor's own reading: mV of a thermocouple against the room, Ω of a resistance
        /// thermometer.
        /// </summary>
        public override bool SVVisible
        {
            get { return true; }
        }

        public override double SV
        {
            get
            {
                double t = DeviceSimulator.UUTTemperature(ChannelIndex);
                return SVUnit == ElectricUnit.mV
                    ? DeviceSettings.GetDouble(DeviceSimulator.ChannelSection(ChannelIndex), "MVPerDegree", 0.041) * (t - DeviceSimulator.Ambient)
                    : DeviceSimulator.Pt100Resistance(t);
            }
        }

        public override Unit SVUnit
        {
            get { return Item == ElectricalChannelItem.热电阻 ? ElectricUnit.Ohm : ElectricUnit.mV; }
        }

        public override int SVDecimals
        {
            get { return 3; }
        }

        /// <summary>
        /// Outside what the input takes: ±100 mV, 0..4000 Ω.
        /// </summary>
        public bool IsSVOverRange
        {
            get
            {
                double sv = SV;
                return SVUnit == ElectricUnit.mV ? sv < -100 || sv > 100 : sv < 0 || sv > 4000;
            }
        }
    }
}
