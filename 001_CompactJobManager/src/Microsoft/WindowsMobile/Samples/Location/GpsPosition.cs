/*
 * Holds one GPS reading as values each paired with a validity flag. The internal constructor takes
 * a snapshot of the NMEA parser and fills the RMC group (time, position, speed, heading) and the
 * GGA group (altitude, HDOP, satellite count, fix quality) under separate conditions. The
 * protected copy constructor lets a subclass such as GpsIDPosition clone a reading field by field.
 * Public members only read the fields, so a reading does not change through them after
 * construction.
 */
using System;

using CompactGPSManager.GPSLib;

namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// A position read from the GPS receiver. Each value comes with a flag telling whether the
    /// receiver gave it; an invalid value is meaningless. Speed is in knots, Heading in degrees,
    /// SeaLevelAltitude in metres, Time in UTC.
    /// </summary>
    public class GpsPosition
    {
        internal DateTime time;
        internal double latitude;
        internal double longitude;
        internal double speed;
        internal double heading;
        internal double seaLevelAltitude;
        internal double horizontalDilutionOfPrecision;
        internal int satelliteCount;
        /// <summary>
        /// Has no flag of its own: Unknown marks it absent, which is what HasFix tests.
        /// </summary>
        internal FixQuality fixQuality;

        /// <summary>
        /// Flags are set per group in the parser constructor, so all flags of one group agree, and
        /// the copy constructor keeps them that way.
        /// </summary>
        internal bool timeValid;
        internal bool latitudeValid;
        internal bool longitudeValid;
        internal bool speedValid;
        internal bool headingValid;
        internal bool seaLevelAltitudeValid;
        internal bool horizontalDilutionOfPrecisionValid;
        internal bool satelliteCountValid;

        /// <summary>
        /// What the NMEA parser holds: the RMC values are valid while its status is OK, the GGA
        /// values while GGA reports a fix.
        /// </summary>
        internal GpsPosition(GPS parser)
        {
            bool rmc = parser.GpsState == StatusType.OK;
            bool gga = parser.FixTypeMode != Fix_TypeMode.NotSet;

            // Takes the date part of SatDate and the time of day of SatTime, so each parser field
            // supplies only its half of the timestamp.
            time = parser.Pos.SatDate.Date + parser.Pos.SatTime.TimeOfDay;
            latitude = (double)parser.Pos.Latitude_Decimal;
            longitude = (double)parser.Pos.Longitude_Decimal;
            speed = (double)parser.Mov.SpeedKnots;
            heading = (double)parser.Mov.Track;
            timeValid = latitudeValid = longitudeValid = speedValid = headingValid = rmc;

            seaLevelAltitude = (double)parser.Pos.Altitude;
            horizontalDilutionOfPrecision = (double)parser.Hdop;
            // satelliteCount starts at its default 0 and counts only Active satellites, even when
            // gga is false; e.g. twelve listed with eight active gives 8.
            foreach (Satellite s in parser.Satellites)
                if (s.Active)
                    satelliteCount++;
            // No GGA fix gives Unknown, so HasFix is false; SPS maps to Gps and any other set mode
            // maps to DGps.
            fixQuality = !gga ? FixQuality.Unknown : (parser.FixTypeMode == Fix_TypeMode.SPS ? FixQuality.Gps : FixQuality.DGps);
            seaLevelAltitudeValid = horizontalDilutionOfPrecisionValid = satelliteCountValid = gga;
        }

        /// <summary>
        /// Copies every value and flag, fixQuality included, so the copy answers HasFix and each
        /// Valid property exactly like the source.
        /// </summary>
        protected GpsPosition(GpsPosition p)
        {
            time = p.time;
            latitude = p.latitude;
            longitude = p.longitude;
            speed = p.speed;
            heading = p.heading;
            seaLevelAltitude = p.seaLevelAltitude;
            horizontalDilutionOfPrecision = p.horizontalDilutionOfPrecision;
            satelliteCount = p.satelliteCount;
            fixQuality = p.fixQuality;
            timeValid = p.timeValid;
            latitudeValid = p.latitudeValid;
            longitudeValid = p.longitudeValid;
            speedValid = p.speedValid;
            headingValid = p.headingValid;
            seaLevelAltitudeValid = p.seaLevelAltitudeValid;
            horizontalDilutionOfPrecisionValid = p.horizontalDilutionOfPrecisionValid;
            satelliteCountValid = p.satelliteCountValid;
        }

        public DateTime Time { get { return time; } }
        public bool TimeValid { get { return timeValid; } }
        public double Latitude { get { return latitude; } }
        public bool LatitudeValid { get { return latitudeValid; } }
        public double Longitude { get { return longitude; } }
        public bool LongitudeValid { get { return longitudeValid; } }
        public double Speed { get { return speed; } }
        public bool SpeedValid { get { return speedValid; } }
        public double Heading { get { return heading; } }
        public bool HeadingValid { get { return headingValid; } }
        public double SeaLevelAltitude { get { return seaLevelAltitude; } }
        public bool SeaLevelAltitudeValid { get { return seaLevelAltitudeValid; } }
        public double HorizontalDilutionOfPrecision { get { return horizontalDilutionOfPrecision; } }
        public bool HorizontalDilutionOfPrecisionValid { get { return horizontalDilutionOfPrecisionValid; } }
        public int SatelliteCount { get { return satelliteCount; } }
        public bool SatelliteCountValid { get { return satelliteCountValid; } }

        public bool HasFix
        {
            get { return fixQuality != FixQuality.Unknown; }
        }
    }
}
