using Microsoft.WindowsMobile.Samples.Location;

namespace CompactGPSManager
{
    public class GPSHelper
    {
        /// <summary>
        /// Closes the GPS receiver if one is still open in this process. True when no receiver is
        /// left open.
        /// </summary>
        public static bool DisableGPS()
        {
            Gps gps = Gps.Current;
            if (gps != null && gps.Opened)
                gps.Close();

            return gps == null || !gps.Opened;
        }
    }
}
