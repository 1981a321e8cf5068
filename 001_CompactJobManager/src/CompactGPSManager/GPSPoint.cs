/*
 * A point stored as two doubles, with value comparison, copying and the two-slot object table used
 * for persistence.
 */
using CompactPersistenceManager;

namespace CompactGPSManager
{
    /// <summary>
    /// A latitude and longitude in decimal degrees.
    /// </summary>
    public class GPSPoint : IPersistentObject
    {
        private double _latitude;
        private double _longitude;

        public GPSPoint(double latitude, double longitude)
        {
            _latitude = latitude;
            _longitude = longitude;
        }

        public double Latitude
        {
            get { return _latitude; }
        }
        public double Longitude
        {
            get { return _longitude; }
        }

        public bool IsEqual(GPSPoint p)
        {
            // This is exact double equality, so two points computed along different paths can
            // differ in the last bit and then compare unequal.
            return p != null && _latitude == p.Latitude && _longitude == p.Longitude;
        }

        /// <summary>
        /// A null table gives null.
        /// </summary>
        public static GPSPoint ToGPSPoint(object[] o)
        {
            if (o == null)
                return null;

            // Slot 0 is the latitude and slot 1 the longitude, as ToObjectTable writes them; both
            // must be boxed doubles.
            return new GPSPoint((double)o[0], (double)o[1]);
        }
        public object ObjectTableToObject(object[] objectTable)
        {
            return GPSPoint.ToGPSPoint(objectTable);
        }
        public object[] ToObjectTable()
        {
            return new object[] { _latitude, _longitude };
        }
        public object Clone()
        {
            return new GPSPoint(_latitude, _longitude);
        }
    }
}
