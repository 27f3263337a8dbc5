using SYLAVIO.Module.Electric.Enums;
using SelreFen.Formulae.Temperature.TCS;

namespace SYLAVIO.Module.Electric.Parameters
{
    /// <summary>
    /// The setup of the thermocouple input: the thermocouple type and the cold junction, measured
    /// by the module (auto) or a fixed temperature in °C.
    /// </summary>
    public class TCParams : ElectricChannelParams
    {
        public TCParams(ChannelGroup group, TC sensor, bool isAutoCJC, double fixedCJC)
            : base(group, Wires.Two)
        {
            Sensor = sensor;
            IsAutoCJC = isAutoCJC;
            FixedCJC = fixedCJC;
        }

        public TC Sensor { get; private set; }

        public bool IsAutoCJC { get; private set; }

        public double FixedCJC { get; private set; }

        public override ElectricalChannelCode ChannelCode
        {
            get { return Group == ChannelGroup.CHA ? ElectricalChannelCode.CHA_TC : ElectricalChannelCode.CHB_TC; }
        }

        public override ElectricChannelParams Clone()
        {
            return new TCParams(Group, Sensor, IsAutoCJC, FixedCJC);
        }
    }
}
