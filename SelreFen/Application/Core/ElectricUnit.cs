/*
 * A fixed set of electrical units, each a static instance with its own id from 10 to 13; the
 * private constructor makes these four the only instances.
 */
namespace SelreFen.Application.Core
{
    /// <summary>
    /// Units of the electrical readings.
    /// </summary>
    public class ElectricUnit : Unit
    {
        public static readonly ElectricUnit V = new ElectricUnit(10, "V");
        /// <summary>
        /// TC reports this unit's Id as its ElectricalUnitId.
        /// </summary>
        public static readonly ElectricUnit mV = new ElectricUnit(11, "mV");
        public static readonly ElectricUnit mA = new ElectricUnit(12, "mA");
        public static readonly ElectricUnit Ohm = new ElectricUnit(13, "Ω");

        private ElectricUnit(int id, string name)
            : base(id, name)
        {
        }
    }
}
