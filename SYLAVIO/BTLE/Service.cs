/*
 * Names the bits of a 32-bit server services bitmap as a flags enum; services combine with bitwise
 * OR, and None (zero) means no service.
 */
using System;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The bits of the module's server services bitmap (SS).
    /// </summary>
    [Flags]
    public enum Service : uint
    {
        None = 0,
        DeviceInformation = 0x80000000,
        Battery = 0x40000000,
        HeartRate = 0x20000000,
        HealthThermometer = 0x10000000,
        Glucose = 0x08000000,
        BloodPressure = 0x04000000,
        RunningSpeedCadence = 0x02000000,
        CyclingSpeedCadence = 0x01000000,
        CurrentTime = 0x00800000,
        ImmediateAlert = 0x00400000,
        LinkLoss = 0x00200000,
        TxPower = 0x00100000,
        /// <summary>
        /// The only named bit outside the top twelve bits used by the other services.
        /// </summary>
        UserPrivate = 0x00000001
    }
}
