using System;

namespace SelreFen.Conversion
{
    /// <summary>
    /// Turns readings into the texts the screens show.
    /// </summary>
    public static class TextConverter
    {
        /// <summary>
        /// The value with a fixed number of decimals, in the current culture (the same one
        /// float.Parse reads back), e.g. Format(229.8, 2) gives "229.80".
        /// </summary>
        public static string Format(double value, int decimals)
        {
            if (decimals < 0)
                decimals = 0;
            return value.ToString("F" + decimals);
        }

        /// <summary>
        /// As Format(value, decimals); withSign puts "+" before a positive value.
        /// </summary>
        public static string Format(double value, int decimals, bool withSign)
        {
            return (withSign && value > 0 ? "+" : string.Empty) + Format(value, decimals);
        }
    }
}
