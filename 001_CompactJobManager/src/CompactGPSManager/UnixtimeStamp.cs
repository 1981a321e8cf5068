using System;

namespace CompactGPSManager
{
    /// <summary>
    /// Whole seconds since 1970-01-01 00:00; the DateTime Kind is not looked at.
    /// </summary>
    public class UnixtimeStamp
    {
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1);

        public static long FromDateTime(DateTime d)
        {
            return (long)(d - _epoch).TotalSeconds;
        }

        public static DateTime ToDateTime(long timestamp)
        {
            return _epoch.AddSeconds(timestamp);
        }
    }
}
