using System;

namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// The standard event status enable register (*ESE).
    /// </summary>
    [Flags]
    public enum StandardEventStatusEnableRegister
    {
        None = 0,
        OperationComlete = 0x01,
        QueryError = 0x04,
        DeviceDependentError = 0x08,
        ExecutionError = 0x10,
        CommandError = 0x20,
        PowerOn = 0x80
    }
}
