/*
 * Flag values for the service request enable mask, which the listener keeps as a settable
 * property. There is no member for bit 0x40 or for the two lowest bits.
 */
using System;

namespace SelreFen.Protocols.SCPI.ScpiListener
{
    /// <summary>
    /// The service request enable register (*SRE).
    /// </summary>
    [Flags]
    public enum StatusByteEnableRegister
    {
        None = 0,
        ErrorQueueInformationEnable = 0x04,
        QuestionableDataRegisterSummaryBitEnable = 0x08,
        MessageQueueInformationEnable = 0x10,
        StandardEventStatusRegisterSummaryBitEnable = 0x20,
        OperationStatusRegisterSummaryBitEnable = 0x80
    }
}
