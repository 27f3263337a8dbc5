// Stand-in for the device's wave-out mixer (there is no sound output here): the volume is kept in Volume.txt beside
// the program, as the device keeps it over a restart, starting at full volume.
using System;
using System.Globalization;
using System.IO;

namespace SYLAVIO.Core.Platform
{
    /// <summary>
    /// The volume of the sound output, in percent.
    /// </summary>
    public static class Multimedia
    {
        private static readonly string FileName = Path.Combine(Path.GetDirectoryName(typeof(Multimedia).Assembly.Location), "Volume.txt");

        public static uint GetWaveOutVolumePercent()
        {
            uint percent;
            return File.Exists(FileName) && uint.TryParse(File.ReadAllText(FileName), NumberStyles.Integer, CultureInfo.InvariantCulture, out percent) ? percent : 100;
        }

        /// <summary>
        /// Values above 100 set full volume.
        /// </summary>
        public static void SetWaveOutVolumePercent(uint percent)
        {
            File.WriteAllText(FileName, Math.Min(percent, 100u).ToString(CultureInfo.InvariantCulture));
        }
    }
}
