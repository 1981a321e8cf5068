using System;

namespace TimeZoneHelper
{
    /// <summary>
    /// Single source of the current time for the whole application.
    /// </summary>
    public static class TimeZoneHelper
    {
        /// <summary>
        /// The device clock in the device's time zone.
        /// </summary>
        public static DateTime DateTimeNow()
        {
            return DateTime.Now;
        }
    }
}
