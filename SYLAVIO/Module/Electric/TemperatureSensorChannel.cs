using System;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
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

        /// <summary>
        /// The temperature the loaded sensor gives for the signal; NaN outside its range or without a signal.
        /// </summary>
        public override double PV
        {
            get
            {
                double e = SV;
                if (double.IsNaN(e))
                    return double.NaN;
                try
                {
                    TCParams tc = ChannelParams as TCParams;
                    double celsius = Item == ElectricalChannelItem.热电偶 ? (tc != null && tc.Sensor != null ? tc.Sensor : TC.K).ConvertToTemperature(e, TV)
                        : Sensor.ConvertToTemperature(e);
                    return Controller.Controller.Entity.TemperatureUnit.ConvertFromCelsius(celsius);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// The signal of the simulated unit under test: the mV of its thermocouple (type TCType of
        /// devices.ini, cold junction at the terminals' ambient) or the ohms of its resistance
        /// thermometer (RTDType), corrected by the module's calibration table of the channel's code.
        /// </summary>
        public override double SV
        {
            get
            {
                string section = DeviceSimulator.ChannelSection(ChannelIndex);
                double t = DeviceSimulator.UUTTemperature(ChannelIndex);
                try
                {
                    if (Item == ElectricalChannelItem.热电偶)
                    {
                        string type = DeviceSettings.GetString(section, "TCType", "K");
                        TC uut = System.Linq.Enumerable.FirstOrDefault(TC.InnerTCs, x => x.Name == type) ?? TC.K;
                        return Electricity.Entity.CorrectReading(this, uut.ConvertToElectrical(t, DeviceSimulator.Ambient));
                    }
                    RTD rtd = RTD.GetRTDByOfficialName(DeviceSettings.GetString(section, "RTDType", "Pt100(385)"), true) ?? RTD.Pt100_385;
                    return Electricity.Entity.CorrectReading(this, rtd.ConvertToElectrical(t));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The unit under test is outside its sensor's range: the input reads nothing.
                    return double.NaN;
                }
            }
        }

        public override Unit SVUnit
        {
            get { return Item == ElectricalChannelItem.热电偶 ? ElectricUnit.mV : ElectricUnit.Ohm; }
        }

        public override int SVDecimals
        {
            get { return 3; }
        }

        /// <summary>
        /// The signal is outside what the input takes (±100 mV, 0..4000 Ω) or there is none.
        /// </summary>
        public bool IsSVOverRange
        {
            get
            {
                double sv = SV;
                return SVUnit == ElectricUnit.mV ? !(sv >= -100 && sv <= 100) : !(sv >= 0 && sv <= 4000);
            }
        }

        /// <summary>
        /// The cold junction of a thermocouple in °C: fixed, or measured by the module.
        /// </summary>
        public override double TV
        {
            get
            {
                TCParams tc = ChannelParams as TCParams;
                if (Item != ElectricalChannelItem.热电偶)
                    return double.NaN;
                return tc != null && !tc.IsAutoCJC ? tc.FixedCJC : Electricity.Entity.CJCTemperature(ChannelIndex);
            }
        }

        public override Unit TVUnit
        {
            get { return TemperatureUnit.C; }
        }

        public override double FV
        {
            get { return SV; }
        }

        public override Unit FVUnit
        {
            get { return SVUnit; }
        }

        /// <summary>
        /// The resistance thermometer loaded (Pt100(385) before any).
        /// </summary>
        private TemperatureSensor Sensor
        {
            get
            {
                RTDParams rtd = ChannelParams as RTDParams;
                return rtd != null && rtd.Sensor != null ? rtd.Sensor : RTD.Pt100_385;
            }
        }

        public override int Decimals
        {
            get { return Controller.ControlConfigSettings.ChannelTemperatureResolution; }
        }
    }
}
