/*
 * Names the bits of a 32-bit feature bitmap as a flags enum, so settings combine with bitwise OR
 * and are tested with bitwise AND or HasFlag.
 */
using System;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The bits of the module's feature bitmap (SR).
    /// </summary>
    [Flags]
    public enum Feature : uint
    {
        /// <summary>
        /// Zero means no feature bit is set; HasFlag(None) is true for every value.
        /// </summary>
        None = 0,
        Central = 0x80000000,
        RealTimeRead = 0x40000000,
        AutoAdvertise = 0x20000000,
        EnableMLDP = 0x10000000,
        AutoMLDPDisable = 0x08000000,
        NoDirectAdvertisement = 0x04000000,
        UARTFlowControl = 0x02000000,
        RunScriptAfterPowerOn = 0x01000000,
        EnableAuthentication = 0x00400000,
        EnableRemoteCommand = 0x00200000,
        DoNotSaveBonding = 0x00100000,
        iOSMode = 0x00008000,
        ServerOnly = 0x00004000,
        EnableOTA = 0x00002000,
        PinCodeDisplay = 0x00001000
    }
}
