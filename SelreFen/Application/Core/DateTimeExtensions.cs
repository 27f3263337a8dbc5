using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// The texts of a time, called on the time itself.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// 2024-03-05 14:07:09
        /// </summary>
        public static string ToDateTimeString(this DateTime dt)
        {
            return DateTimeEx.ToDateTimeString(dt, " ");
        }
    }
}
