using System;

namespace SelreFen.OS.Native
{
    /// <summary>
    /// The DEVMODE fields that are set.
    /// </summary>
    [Flags]
    public enum DM
    {
        DM_ORIENTATION = 0x1,
        DM_PAPERSIZE = 0x2,
        DM_PRINTQUALITY = 0x400,
        DM_COLOR = 0x800
    }
}
