using System;
using System.Globalization;
using System.IO;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A point in time as the logs keep it, and the date texts the lists show.
    /// </summary>
    public class DateTimeEx
    {
        private readonly DateTime value;

        public DateTimeEx(DateTime value)
        {
            this.value = value;
        }

        /// <summary>
        /// The program's clock: this machine's clock plus the kept offset.
        /// </summary>
        public static DateTime Now
        {
            get { return DateTime.Now + Offset; }
        }

        /// <summary>
        /// 2024-03-05 (or 03/05/2024, 05/03/2024 after the date format)
        /// </summary>
        public static string ToDateString(DateTime dt)
        {
            return dt.ToString(DateFormats[DateFormat], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 2024-03-05 14:07:09 (02:07:09 PM with a 12-hour clock), with the given text between date and time.
        /// </summary>
        public static string ToDateTimeString(DateTime dt, string separator)
        {
            return ToDateString(dt) + separator + dt.ToString(Is24Hour ? "HH:mm:ss" : "hh:mm:ss tt", CultureInfo.InvariantCulture);
        }

        public static explicit operator DateTimeEx(DateTime dt)
        {
            return new DateTimeEx(dt);
        }

        public static explicit operator DateTime(DateTimeEx dt)
        {
            return dt.value;
        }

        public override string ToString()
        {
            return ToDateTimeString(value, " ");
        }

        /// <summary>
        /// The date formats by their index: year-month-day, month/day/year, day/month/year.
        /// </summary>
        public static readonly string[] DateFormats = { "yyyy-MM-dd", "MM/dd/yyyy", "dd/MM/yyyy" };

        private static readonly string ClockFileName = Path.Combine(Path.GetDirectoryName(typeof(DateTimeEx).Assembly.Location), "Clock.txt");
        private static long[] clock;

        /// <summary>
        /// How far the program's clock is ahead of this machine's; the machine's clock is not the
        /// program's to set. Kept, with the formats, in Clock.txt beside the program over a restart.
        /// </summary>
        public static TimeSpan Offset
        {
            get { return new TimeSpan(Clock[0]); }
            set { SetClock(0, value.Ticks); }
        }

        /// <summary>
        /// Times are shown with 24 hours (default), else with AM/PM.
        /// </summary>
        public static bool Is24Hour
        {
            get { return Clock[1] == 1; }
            set { SetClock(1, value ? 1 : 0); }
        }

        /// <summary>
        /// The index in DateFormats of the dates shown.
        /// </summary>
        public static int DateFormat
        {
            get { return (int)Clock[2]; }
            set { SetClock(2, value); }
        }

        // Offset ticks, 24-hour flag and date format, as one line "ticks,1,0".
        private static long[] Clock
        {
            get
            {
                if (clock == null)
                {
                    long[] read = { 0, 1, 0 };
                    string[] parts = File.Exists(ClockFileName) ? File.ReadAllText(ClockFileName).Split(',') : new string[0];
                    long part;
                    for (int i = 0; i < Math.Min(parts.Length, read.Length); i++)
                        if (long.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out part))
                            read[i] = part;
                    read[2] = Math.Max(0, Math.Min(DateFormats.Length - 1, read[2]));
                    clock = read;
                }
                return clock;
            }
        }

        private static void SetClock(int index, long value)
        {
            long[] values = (long[])Clock.Clone();
            values[index] = value;
            File.WriteAllText(ClockFileName, string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture))));
            clock = values;
        }

        /// <summary>
        /// Sets the program's clock to the given time.
        /// </summary>
        public static void SetNow(DateTime value)
        {
            Offset = value - DateTime.Now;
        }
    }
}
