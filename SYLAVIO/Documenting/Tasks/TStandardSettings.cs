/*
 * Holds the controller and DUT stability settings as eight plain values. They are filled either by
 * the eight-argument constructor or by copying each field out of a DIStandardSettings. The
 * implicit operators let the two types be assigned to each other, so a conversion can happen
 * unnoticed at any assignment or argument pass. No member validates or clamps a value, and
 * whatever the caller or the stored object holds is kept.
 */
using System.Xml.Serialization;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Documenting.Serialization.DITasks;

namespace SYLAVIO.Documenting.Tasks
{
    /// <summary>
    /// Controller and DUT stability settings. DIStandardSettings is the stored form, and the
    /// implicit operators below convert between the two.
    /// </summary>
    public class TStandardSettings
    {
        #region Members

        /// <summary>
        /// The field widths bound the ranges: ref type 0 to 255, and stability times 0 to 65535
        /// seconds.
        /// </summary>
        private byte _ControllerRefType;
        private float _ControllerStabilityTolerance;
        /// <summary>
        /// Seconds are stored in a ushort, so a larger runtime int cast down in an unchecked
        /// context wraps around: 90000 becomes 24464, which is 90000 minus 65536.
        /// </summary>
        private ushort _ControllerStabilityTimeSeconds;
        private float _ControllerTargetDeviation;
        private float _ControllerSlewRateCelsius;
        private bool _IsDUTCh1 = true;
        private float _DUTStabilityTolerance;
        private ushort _DUTStabilityTimeSeconds;

        #endregion

        #region Properities

        /// <summary>
        /// Every property simply reads or writes its field, so each type's full range is accepted
        /// as-is, including negative or NaN floats.
        /// </summary>
        public byte ControllerRefType
        {
            get { return _ControllerRefType; }
            set { _ControllerRefType = value; }
        }

        public float ControllerStabilityTolerance
        {
            get { return _ControllerStabilityTolerance; }
            set { _ControllerStabilityTolerance = value; }
        }

        public ushort ControllerStabilityTimeSeconds
        {
            get { return _ControllerStabilityTimeSeconds; }
            set { _ControllerStabilityTimeSeconds = value; }
        }

        public float ControllerTargetDeviation
        {
            get { return _ControllerTargetDeviation; }
            set { _ControllerTargetDeviation = value; }
        }

        public float ControllerSlewRateCelsius
        {
            get { return _ControllerSlewRateCelsius; }
            set { _ControllerSlewRateCelsius = value; }
        }

        public float DUTStabilityTolerance
        {
            get { return _DUTStabilityTolerance; }
            set { _DUTStabilityTolerance = value; }
        }

        public ushort DUTStabilityTimeSeconds
        {
            get { return _DUTStabilityTimeSeconds; }
            set { _DUTStabilityTimeSeconds = value; }
        }

        public bool IsDUTCh1
        {
            get { return _IsDUTCh1; }
            set { _IsDUTCh1 = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// There is no parameterless constructor, so all eight values must be given.
        /// </summary>
        public TStandardSettings(byte controllerRefType, float controllerStabilityTolerance, ushort controllerStabilityTimeSeconds, float controllerTargetDeviation, 
            float controllerSlewRateCelsius, bool isDutCH1, float dutStabilityTolerance, ushort dutStabilityTimeSeconds)
        {
            // The order of these assignments does not matter, since no setter reads another
            // property.
            ControllerRefType = controllerRefType;
            ControllerStabilityTolerance = controllerStabilityTolerance;
            ControllerStabilityTimeSeconds = controllerStabilityTimeSeconds;
            ControllerTargetDeviation = controllerTargetDeviation;
            ControllerSlewRateCelsius = controllerSlewRateCelsius;
            IsDUTCh1 = isDutCH1;
            DUTStabilityTolerance = dutStabilityTolerance;
            DUTStabilityTimeSeconds = dutStabilityTimeSeconds;
        }

        #endregion

        /// <summary>
        /// Null is not accepted here; the implicit operator handles null by returning null.
        /// </summary>
        public TStandardSettings(DIStandardSettings diStandardSettings)
        {
            // All eight fields are value types, so this is a full copy, and later changes to the
            // DIStandardSettings do not reach this object. A null argument fails on this first
            // read, before any field is set.
            ControllerRefType = diStandardSettings.ControllerRefType;
            ControllerStabilityTolerance = diStandardSettings.ControllerStabilityTolerance;
            ControllerStabilityTimeSeconds = diStandardSettings.ControllerStabilityTimeSeconds;
            ControllerTargetDeviation = diStandardSettings.ControllerTargetDeviation;
            ControllerSlewRateCelsius = diStandardSettings.ControllerSlewRateCelsius;
            IsDUTCh1 = diStandardSettings.IsDUTCh1;
            DUTStabilityTolerance = diStandardSettings.DUTStabilityTolerance;
            DUTStabilityTimeSeconds = diStandardSettings.DUTStabilityTimeSeconds;
        }

        #region Explicit Operator

        /// <summary>
        /// Both conversions map null to null and otherwise build a new object.
        /// </summary>
        public static implicit operator DIStandardSettings(TStandardSettings standardSettings)
        {
            // Because the conversion is implicit, each assignment to a DIStandardSettings variable
            // builds a separate object, so two conversions of the same settings are never
            // reference-equal.
            return standardSettings != null ? new DIStandardSettings(standardSettings) : null;
        }

        public static implicit operator TStandardSettings(DIStandardSettings diStandardSettings)
        {
            // The null check makes a null stored object convert to null instead of reaching the
            // constructor, which would throw on its first read.
            return diStandardSettings != null ? new TStandardSettings(diStandardSettings) : null;
        }

        #endregion
    }
}
