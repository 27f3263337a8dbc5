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
        /// 2024-03-05
        /// </summary>
        public static string ToDateString(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 2024-03-05 14:07:09, with the given text between date and time.
        /// </summary>
        public static string ToDateTimeString(DateTime dt, string separator)
        {
            return ToDateString(dt) + separator + dt.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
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

        private static readonly string OffsetFileName = Path.Combine(Path.GetDirectoryName(typeof(DateTimeEx).Assembly.Location), "ClockOffset.txt");
        private static TimeSpan? offset;

        /// <summary>
        /// How far the program's clock is ahead of this machine's, kept in ClockOffset.txt beside the
        /// program (ticks) over a restart; the machine's clock is not the program's to set.
        /// </summary>
        public static TimeSpan Offset
        {
            get
            {
                long ticks;
                if (offset == null)
                    offset = File.Exists(OffsetFileName) && long.TryParse(File.ReadAllText(OffsetFileName), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) ? new TimeSpan(ticks) : TimeSpan.Zero;
                return offset.Value;
            }
            set
            {
                File.WriteAllText(OffsetFileName, value.Ticks.ToString(CultureInfo.InvariantCulture));
                offset = value;
            }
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
