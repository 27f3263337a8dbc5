namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// The quantity a unit suffix belongs to.
    /// </summary>
    public enum UnitType
    {
        VoltageUnit
    }
}
