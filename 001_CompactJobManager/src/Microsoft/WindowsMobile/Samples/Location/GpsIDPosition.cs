using System;
using System.Globalization;
using System.Text;

namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// A copy of a GpsPosition kept as a source reading by GPSMgr, which can be written back as
    /// NMEA sentences for the GPS data log.
    /// </summary>
    public class GpsIDPosition : GpsPosition
    {
        private static readonly CultureInfo _inv = CultureInfo.InvariantCulture;

        public GpsIDPosition(GpsPosition position)
            : base(position)
        {
        }

        /// <summary>
        /// A fix with time, latitude, longitude, speed and HDOP.
        /// </summary>
        public bool IsValid
        {
            get { return HasFix && TimeValid && LatitudeValid && LongitudeValid && SpeedValid && HorizontalDilutionOfPrecisionValid; }
        }

        /// <summary>
        /// $GPGGA sentence; values that are not valid are left empty.
        /// </summary>
        public string GetGPGGAInfo()
        {
            return Sentence("GPGGA," + NmeaTime() + "," + Coordinates() + "," + (int)fixQuality + ","
                + (SatelliteCountValid ? SatelliteCount.ToString("00", _inv) : "") + ","
                + (HorizontalDilutionOfPrecisionValid ? HorizontalDilutionOfPrecision.ToString("0.0", _inv) : "") + ","
                + (SeaLevelAltitudeValid ? SeaLevelAltitude.ToString("0.0", _inv) : "") + ",M,,M,,");
        }

        /// <summary>
        /// $GPRMC sentence, status A when IsValid; values that are not valid are left empty.
        /// </summary>
        public string GetGPRMCInfo()
        {
            return Sentence("GPRMC," + NmeaTime() + "," + (IsValid ? "A" : "V") + "," + Coordinates() + ","
                + (SpeedValid ? Speed.ToString("0.0", _inv) : "") + ","
                + (HeadingValid ? Heading.ToString("0.0", _inv) : "") + ","
                + (TimeValid ? Time.ToString("ddMMyy", _inv) : "") + ",,");
        }

        private string NmeaTime()
        {
            return TimeValid ? Time.ToString("HHmmss.ff", _inv) : "";
        }

        private string Coordinates()
        {
            return (LatitudeValid ? Coordinate(Latitude, "00", "N", "S") : ",") + ","
                + (LongitudeValid ? Coordinate(Longitude, "000", "E", "W") : ",");
        }

        /// <summary>
        /// Degrees and decimal minutes, e.g. 48.1173 gives 4807.0380,N.
        /// </summary>
        private static string Coordinate(double value, string degreesFormat, string positive, string negative)
        {
            double a = Math.Abs(value);
            int degrees = (int)a;
            return degrees.ToString(degreesFormat, _inv) + ((a - degrees) * 60).ToString("00.0000", _inv) + "," + (value < 0 ? negative : positive);
        }

        /// <summary>
        /// Adds '$' and the checksum (XOR of the characters of body).
        /// </summary>
        private static string Sentence(string body)
        {
            int sum = 0;
            foreach (char c in body)
                sum ^= c;
            return "$" + body + "*" + sum.ToString("X2", _inv);
        }
    }
}
