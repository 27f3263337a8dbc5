using System;

namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// The enable register of the questionable data status.
    /// </summary>
    [Flags]
    public enum QuestionableDataStatusEnableRegister
    {
        None = 0,
        SetPointUnstableStatusBit = 0x01,
        ControlTemperaturorCommunicationErrorStatusBit = 0x02,
        ElectricsCommunicationErrorStatusBit = 0x04
    }
}
