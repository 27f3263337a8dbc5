using SYLAVIO.Module.Electric.Enums;
using SelreFen.Formulae.Temperature;

namespace SYLAVIO.Module.Electric.Parameters
{
    /// <summary>
    /// The setup of the resistance thermometer input: the sensor as it was chosen (its kind and
    /// its name in the sensor library, or an official curve), the formula it stands for, and the
    /// wires. A temporary sensor is used without being kept in the library.
    /// </summary>
    public class RTDParams : ElectricChannelParams
    {
        public RTDParams(ChannelGroup group, Wires wire, string sensorKind, string sensorName, TemperatureSensor sensor)
            : base(group, wire)
        {
            SensorKind = sensorKind;
            SensorName = sensorName;
            Sensor = sensor;
        }

        public string SensorKind { get; private set; }

        public string SensorName { get; private set; }

        public TemperatureSensor Sensor { get; private set; }

        public override ElectricalChannelCode ChannelCode
        {
            get { return Group == ChannelGroup.CHA ? ElectricalChannelCode.CHA_RTD : ElectricalChannelCode.CHB_RTD; }
        }

        public override ElectricChannelParams Clone()
        {
            return new RTDParams(Group, Wire, SensorKind, SensorName, Sensor);
        }
    }
}
