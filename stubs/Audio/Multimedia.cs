// Stand-in for the device's wave-out mixer (there is no sound output here): the volume is kept in this class, for
// the life of the process, starting at full volume.
using System;

namespace SYLAVIO.Core.Platform
{
    /// <summary>
    /// The volume of the sound output, in percent.
    /// </summary>
    public static class Multimedia
    {
        private static uint waveOutVolumePercent = 100;

        public static uint GetWaveOutVolumePercent()
        {
            return waveOutVolumePercent;
        }

        /// <summary>
        /// Values above 100 set full volume.
        /// </summary>
        public static void SetWaveOutVolumePercent(uint percent)
        {
            waveOutVolumePercent = Math.Min(percent, 100u);
        }
    }
}
