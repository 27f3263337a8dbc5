namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// A unit suffix of numeric parameters and its factor to the base unit.
    /// </summary>
    public class UnitInfo
    {
        public UnitInfo(UnitType type, string unit, string baseUnit, double factor)
        {
            Type = type;
            Unit = unit;
            BaseUnit = baseUnit;
            Factor = factor;
        }

        public UnitType Type { get; private set; }

        public string Unit { get; private set; }

        public string BaseUnit { get; private set; }

        public double Factor { get; private set; }
    }
}
