using System;

namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// The enable register of the operation status.
    /// </summary>
    [Flags]
    public enum OperationStatusEnableRegister
    {
        None = 0,
        ControllerIsSettingStatus = 0x01
    }
}
