using System;
using System.Globalization;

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

        public static DateTime Now
        {
            get { return DateTime.Now; }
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
    }
}
