/*
 * Enum of usage patterns. None is -1, while the default 0 means Normal.
 */
using SYLAVIO.Bridge;
using SYLAVIO.Communication;
using SYLAVIO.OS;

namespace SYLAVIO.UI.Base.Main
{
    public enum UsedPattern
    {
        None = -1,
        Normal = 0,
        CalibratorSource = 10,
        /// <summary>
        /// Numbering continues from 10, so these are 11, 12 and 13.
        /// </summary>
        CalibratorMeasurement,
        CalibratorGaugeSource,
        CalibratorSwitchSource,
    }
}
