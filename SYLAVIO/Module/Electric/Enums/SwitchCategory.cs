using System.ComponentModel;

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
        [Description("DRADETO_SwitchCategory_RTD3")]
        RTD3 = 8,
        [Description("DRADETO_SwitchCategory_RTD4")]
        RTD4 = 9,
        [Description("DRADETO_SwitchCategory_Thermo")]
        Thermo = 10,
        [Description("DRADETO_SwitchCategory_Pt")]
        Pt = 11
    }
}
