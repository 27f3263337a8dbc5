namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// Kinds of switch contact an electrical channel can read.
    /// </summary>
    public enum SwitchCategory
    {
        AC_SW = 0,
        DC_SW = 1,
        ON_OFF = 2,
        SOS = 3,
        DryContact = 4,
        WetContact = 5,
        NPN = 6,
        PNP = 7,
        // The contact types the documenting switch forms list, in their list order.
        RTD3 = AC_SW,
        RTD4 = DC_SW,
        Thermo = ON_OFF,
        Pt = SOS
    }
}
