using System;

namespace CompactUtilities
{
    public static class DateHelper
    {
        /// <summary>
        /// Older stored layouts keep a date as { year, month, day, hour, minute, second [, millisecond] }.
        /// </summary>
        public static DateTime ObjectTableToDateTime(object[] o)
        {
            return new DateTime(Convert.ToInt32(o[0]), Convert.ToInt32(o[1]), Convert.ToInt32(o[2]),
                Convert.ToInt32(o[3]), Convert.ToInt32(o[4]), Convert.ToInt32(o[5]),
                (o.Length > 6) ? Convert.ToInt32(o[6]) : 0);
        }

        /// <summary>
        /// Moves a stored date by the clock correction (in ticks) received from the server.
        /// </summary>
        public static void AdjustDate(ref DateTime date, long deltaTick)
        {
            date = date.AddTicks(deltaTick);
        }

        /// <summary>
        /// Sets the device clock. A date that is not UTC is in the application's time zone, the one
        /// TimeZoneHelper.DateTimeNow() reads. Needs the right to set the clock.
        /// </summary>
        public static void SetDateTime(DateTime date, bool isUtc)
        {
            DateTime utc = isUtc ? date : date - (TimeZoneHelper.TimeZoneHelper.DateTimeNow() - DateTime.UtcNow);
            if (!Android.OS.SystemClock.SetCurrentTimeMillis((utc - new DateTime(1970, 1, 1)).Ticks / TimeSpan.TicksPerMillisecond))
            {
                throw new ApplicationException("DateHelper - SetDateTime('" + date + "') ERROR : refused");
            }
        }
    }
}
