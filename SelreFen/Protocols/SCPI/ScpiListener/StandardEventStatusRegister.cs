/*
 * Flag bits of the standard event status byte. The listener ORs one of the four error bits, 0x04
 * to 0x20, into it for each queued error.
 */
using System;

namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// The standard event status register (*ESR).
    /// </summary>
    [Flags]
    public enum StandardEventStatusRegister
    {
        None = 0,
        OperationComplete = 0x01,
        RequestControl = 0x02,
        QueryError = 0x04,
        DeviceDependentError = 0x08,
        ExecutionError = 0x10,
        CommandError = 0x20,
        ServiceRequest = 0x40,
        PowerOn = 0x80
    }
}
