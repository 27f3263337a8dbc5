// Stand-in for the display's backlight driver: the level (0..MaxLevel, the steps of its PWM) is kept in
// Backlight.txt beside the program, as the board keeps it over a restart; nothing lights a real screen.
using System.Globalization;
using System.IO;

namespace SYLAVIO.Core.Platform
{
    /// <summary>
    /// The backlight of the screen; full (MaxLevel) until a level is set.
    /// </summary>
    public static class Backlight
    {
        public const int MaxLevel = 255;

        private static readonly string FileName = Path.Combine(Path.GetDirectoryName(typeof(Backlight).Assembly.Location), "Backlight.txt");

        public static int Level
        {
            get
            {
                int level;
                return File.Exists(FileName) && int.TryParse(File.ReadAllText(FileName), NumberStyles.Integer, CultureInfo.InvariantCulture, out level) ? level : MaxLevel;
            }
            set { File.WriteAllText(FileName, value.ToString(CultureInfo.InvariantCulture)); }
        }
    }
}
