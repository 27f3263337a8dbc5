/*
 * Declares the protobuf contract for a task's controller and DUT stability settings, copied field
 * by field from TStandardSettings with no cast.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Tasks;

namespace SYLAVIO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Stored form of TStandardSettings. IsDUTCh1 is always written, so false reads back false.
    /// </summary>
    [ProtoContract()]
    public class DIStandardSettings
    {
        /// <summary>
        /// Tags 1 to 8 follow the order of the properties; stored settings depend on these numbers,
        /// so they must not change or be reused.
        /// </summary>
        [ProtoMember(1)]
        public byte ControllerRefType { get; set; }

        [ProtoMember(2)]
        public float ControllerStabilityTolerance { get; set; }

        [ProtoMember(3)]
        public ushort ControllerStabilityTimeSeconds { get; set; }

        [ProtoMember(4)]
        public float ControllerTargetDeviation { get; set; }

        [ProtoMember(5)]
        public float ControllerSlewRateCelsius { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public bool IsDUTCh1 { get; set; }

        /// <summary>
        /// A zero tolerance or zero time is left out when written and reads back as zero, since
        /// nothing here sets another starting value.
        /// </summary>
        [ProtoMember(7)]
        public float DUTStabilityTolerance { get; set; }

        [ProtoMember(8)]
        public ushort DUTStabilityTimeSeconds { get; set; }

        public DIStandardSettings()
        {
        }

        public DIStandardSettings(TStandardSettings standardSettings)
        {
            ControllerRefType = standardSettings.ControllerRefType;
            ControllerStabilityTolerance = standardSettings.ControllerStabilityTolerance;
            ControllerStabilityTimeSeconds = standardSettings.ControllerStabilityTimeSeconds;
            ControllerTargetDeviation = standardSettings.ControllerTargetDeviation;
            ControllerSlewRateCelsius = standardSettings.ControllerSlewRateCelsius;
            IsDUTCh1 = standardSettings.IsDUTCh1;
            DUTStabilityTolerance = standardSettings.DUTStabilityTolerance;
            DUTStabilityTimeSeconds = standardSettings.DUTStabilityTimeSeconds;
        }
    }
}
