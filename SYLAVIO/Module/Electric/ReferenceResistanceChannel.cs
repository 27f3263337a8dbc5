/*
 * Gives the reference probe's resistance in ohms by converting the simulator's external
 * temperature with a Pt100 resistance curve. The channel is fixed to group CHA and named CHRef.
 */
using SelreFen.Application.Core;
using SYLAVIO.Module.Electric.Enums;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The electrical module's input of the reference probe: the probe's resistance.
    /// </summary>
    public class ReferenceResistanceChannel : ElectricalChannel
    {
        internal ReferenceResistanceChannel()
            : base(ElectricalChannelItem.热电阻测量, ChannelGroup.CHA, 0.001)
        {
            Name = "CHRef";
        }

        public override double PV
        {
            get
            {
                double t = DeviceSimulator.ExternalTemperature;
                // A NaN temperature is passed on as NaN and never converted.
                return double.IsNaN(t) ? double.NaN : DeviceSimulator.Pt100Resistance(t);
            }
        }

        public override Unit Unit
        {
            get { return ElectricUnit.Ohm; }
        }
    }
}
