using System.Text.RegularExpressions;

namespace SYLAVIO.Documenting.Tools
{
    /// <summary>
    /// Names for new and copied records.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// "RTD-1" gives "RTD-1_Copy".
        /// </summary>
        public static string GetCopyTaskName(string oldName)
        {
            return (oldName ?? string.Empty) + "_Copy";
        }

        /// <summary>
        /// The next name after the last one: "DCS-3" gives "DCS-4", "DCS" gives "DCS1".
        /// </summary>
        public static string GenerateNameIncreasedByNumber(string lastName)
        {
            Match match = Regex.Match(lastName ?? string.Empty, @"^(.*?)(\d*)$");
            string number = match.Groups[2].Value;
            return match.Groups[1].Value + (number.Length == 0 ? "1" : (long.Parse(number) + 1).ToString().PadLeft(number.Length, '0'));
        }
    }
}
