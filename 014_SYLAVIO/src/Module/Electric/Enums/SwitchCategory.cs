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
        PNP = 7
    }
}
