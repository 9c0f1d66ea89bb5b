/*
 * Supplies a fixed date-time format string with millisecond precision, and a check that treats two
 * DateTime values no more than 2 ms apart as equal.
 */
using System;

namespace Dramevan.Web.Helpers
{
    public static class DateHelper
    {
        public static string DramevanDateFormat
        {
            get
            {
                return "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff";
            }
        }

        public static bool AreTimesEqual(DateTime dt1, DateTime dt2)
        {
            var ts = new TimeSpan(Math.Abs(dt1.Ticks - dt2.Ticks));

            return ts.TotalMilliseconds <= 2;
        }
    }
}
