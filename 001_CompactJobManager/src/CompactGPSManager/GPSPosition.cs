/*
 * Represents one GPS fix for a device: its point, speeds, altitude, quality, heading and
 * timestamp, plus the raw logs it was built from and six debug values. The public constructors
 * chain down to a private one that fills every field and decides which source list to fill from
 * the runtime type of the first source item. ToObjectTable and ObjectTableToGPSPosition turn an
 * instance into a flat 16-slot array and back for the persistence layer, and Clone uses the same
 * private constructor as that read path. The Is... methods test the fix against a speed limit, a
 * service time window and a polygon zone.
 */
using System;
using System.Collections;

using CompactPersistenceManager;

namespace CompactGPSManager
{
    public class GPSPosition : IPersistentObject
    {        
        private int _deviceId;		// id of the device collecting GPS data
        private GPSPoint _point;	// position
        private double _speed;      // speed - may be different from speed computed from the projection_distance / time_since_last_projection_point
		private double _initialSpeed;  // GPS reported speed - not corrected with acceleration if any
        private double _altitude;
        private double _quality;
        private double _heading;
        /// <summary>
        /// Satellite timestamp, exposed as DateTimeSat; it is the only time that
        /// IsAssetOutsideService and IsEqual look at.
        /// </summary>
        private DateTime _d;

        // in case of Mass assets, the Updater may need to remove some data. To do so you need to keep the logs sources.
        private GPSDataList _gpsDataSources = new GPSDataList();	// gps logs that led to the construction of this GPSPosition
        private Microsoft.WindowsMobile.Samples.Location.GpsIDPositionList _gpsPositionSources = new Microsoft.WindowsMobile.Samples.Location.GpsIDPositionList();	// gps logs that led to the construction of this GPSPosition
        private int _sourceIndex = -1;  // index of the log that was chosen from the collected logs

        private double _doubleDebug0;
        private double _doubleDebug1;	// for debug purpose
        private double _doubleDebug2;
        private double _doubleDebug3;
        private double _doubleDebug4;
        private double _doubleDebug5;

        private double _diffDist;// distance between the estimated position with the previously asset position (not the one computed with the speed)

        public GPSPosition()
        {
        }

        /// <summary>
        /// Convenience overload: diffDist is 0, there are no sources, the source index is -1 and
        /// every debug value is 0, all passed through the constructor chain below.
        /// </summary>
        public GPSPosition(int deviceId, DateTime d, GPSPoint point, double speed, double initialSpeed, double altitude, double quality, double heading)
            : this(deviceId, d, point, speed, initialSpeed, altitude, quality, heading, 0)
        {
        }

        public GPSPosition(int deviceId, DateTime d, GPSPoint point, double speed, double initialSpeed, double altitude, double quality, double heading, double diffDist)
            : this(deviceId, d, point, speed, initialSpeed, altitude, quality, heading, diffDist, new ArrayList())
        {
        }

        private GPSPosition(int deviceId, DateTime d, GPSPoint point, double speed, double initialSpeed, double altitude, double quality, double heading, double diffDist, ArrayList source)
            : this(deviceId, d, point, speed, initialSpeed, altitude, quality, heading, diffDist, source, -1, 0, 0, 0, 0, 0, 0)
        {
        }

        public GPSPosition(int deviceId, DateTime d, GPSPoint point, double speed, double initialSpeed, double altitude, double quality, double heading, ArrayList source, int sourceIndex, double doubleDebug0, double doubleDebug1, double doubleDebug2, double doubleDebug3, double doubleDebug4, double doubleDebug5)
            : this(deviceId, d, point, speed, initialSpeed, altitude, quality, heading, 0, source, sourceIndex, doubleDebug0, doubleDebug1, doubleDebug2, doubleDebug3, doubleDebug4, doubleDebug5)
        {
        }

        /// <summary>
        /// Full constructor. Only the exact type of the first source item is checked (GetType
        /// equality, so subclasses match neither type), and the whole list goes to the matching
        /// list type. A null or empty source, or one of another type, leaves both source lists
        /// empty from their field initializers.
        /// </summary>
        private GPSPosition(int deviceId, DateTime d, GPSPoint point, double speed, double initialSpeed, double altitude, double quality, double heading, double diffDist, ArrayList source, int sourceIndex, double doubleDebug0, double doubleDebug1, double doubleDebug2, double doubleDebug3, double doubleDebug4, double doubleDebug5)
        {
            _deviceId = deviceId;
            _d = d;
            _point = point;
            _speed = speed;
            _initialSpeed = initialSpeed;
            _altitude = altitude;
            _quality = quality;
            _heading = heading;

            if (source != null && source.Count > 0)
            {
                object o = source[0];

                if (o.GetType() == typeof(GPSData))
                    _gpsDataSources = new GPSDataList(source);
                else if (o.GetType() == typeof(Microsoft.WindowsMobile.Samples.Location.GpsIDPosition))
                    _gpsPositionSources = new Microsoft.WindowsMobile.Samples.Location.GpsIDPositionList(source);
            }

            _sourceIndex = sourceIndex;

            _doubleDebug0 = doubleDebug0;
            _doubleDebug1 = doubleDebug1;
            _doubleDebug2 = doubleDebug2;
            _doubleDebug3 = doubleDebug3;
            _doubleDebug4 = doubleDebug4;
            _doubleDebug5 = doubleDebug5;

            _diffDist = diffDist;
        }

        /// <summary>
        /// Used by Clone and ObjectTableToGPSPosition. It stores the given GPSDataList reference as
        /// is and never sets the GpsIDPosition sources or the source index, so those keep their
        /// initial values: an empty list and -1.
        /// </summary>
        private GPSPosition(int deviceId, DateTime d, GPSPoint point, double speed, double initialSpeed, double altitude, double quality, double heading, double diffDist, GPSDataList source, double doubleDebug0, double doubleDebug1, double doubleDebug2, double doubleDebug3, double doubleDebug4, double doubleDebug5)
        {
            _deviceId = deviceId;
            _d = d;
            _point = point;
            _speed = speed;
            _initialSpeed = initialSpeed;
            _altitude = altitude;
            _quality = quality;
            _heading = heading;

            _gpsDataSources = source;

            _doubleDebug0 = doubleDebug0;
            _doubleDebug1 = doubleDebug1;
            _doubleDebug2 = doubleDebug2;
            _doubleDebug3 = doubleDebug3;
            _doubleDebug4 = doubleDebug4;
            _doubleDebug5 = doubleDebug5;

            _diffDist = diffDist;
        }


        public int DeviceId
        {
            get { return _deviceId; }
        }

        public GPSPoint Point
        {
            get { return _point; }
        }
        /// <summary>
        /// Speed, InitialSpeed and DateTimeSat are the only settable values; everything else is
        /// fixed at construction.
        /// </summary>
        public double Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }
        public double InitialSpeed
        {
            get { return _initialSpeed; }
            set { _initialSpeed = value; }
        }
        public double Altitude
        {
            get { return _altitude; }
        }
        public double Quality
        {
            get { return _quality; }
        }
        public double Heading
        {
            get { return _heading; }
        }
        public double DiffDist
        {
            get { return _diffDist; }
        }
        public GPSDataList GpsDataSources
        {
            get { return _gpsDataSources; }
        }
        public Microsoft.WindowsMobile.Samples.Location.GpsIDPositionList GpsPositionSources
        {
            get { return _gpsPositionSources; }
        }

        /// <summary>
        /// The upper bound is checked first. With the default -1 and an empty list, -1 &gt;= 0 is
        /// false, so null is returned. With an index of 2 and two logs, the getter throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Microsoft.WindowsMobile.Samples.Location.GpsIDPosition GpsPositionSource
        {
            get 
            {
                if(_sourceIndex >= _gpsPositionSources.Count)
                    throw new ArgumentOutOfRangeException("_sourceIndex", "_gpsPositionSources.Count is lower or equals to _sourceIndex");

                if (_sourceIndex >= 0)
                    return _gpsPositionSources[_sourceIndex];

                return null;
            }
        }
        public int SourceIndex
        {
            get { return _sourceIndex; }
        }
        public DateTime DateTimeSat
        {
            get { return _d; }
            set { _d = value; }
        }
        public double DebugDouble0
        {
            get { return _doubleDebug0; }
        }
        public double DebugDouble1
        {
            get { return _doubleDebug1; }
        }
        public double DebugDouble2
        {
            get { return _doubleDebug2; }
        }
        public double DebugDouble3
        {
            get { return _doubleDebug3; }
        }
        public double DebugDouble4
        {
            get { return _doubleDebug4; }
        }
        public double DebugDouble5
        {
            get { return _doubleDebug5; }
        }

        /// <summary>
        /// Strictly greater: with speedLimit 90, a speed of exactly 90 is not too fast, but 90.1
        /// is.
        /// </summary>
        public bool IsAssetTooFast(int speedLimit)
        {
            if (_speed > speedLimit)
                return true;

            return false;
        }

        /// <summary>
        /// Compares against the window widened by 90 minutes on each side, with both ends
        /// exclusive. For example, with From at 08:00 and To at 17:00, any time after 06:30 and
        /// before 18:30 returns false.
        /// </summary>
        public bool IsAssetOutsideService(HoursLimit hl)
        {
            bool isAssetOutsideService = true;

            // Both comparisons use the full DateTime, date included, so From and To must carry the
            // same day as _d for the window to match.
            if (hl.From.AddMinutes(-90) < _d)
            {
                if (_d < hl.To.AddMinutes(90))
                {
                    isAssetOutsideService = false;
                }
            }
            return isAssetOutsideService;
        }

        /// <summary>
        /// Even-odd ray test that treats latitude and longitude as plane coordinates; each entry of
        /// gf.Polygons supplies one vertex, in list order.
        /// </summary>
        public bool IsAssetOutsideZone(GeoFencing gf)
        {
            double[] lats = new double[gf.Polygons.Count];
            double[] lons = new double[gf.Polygons.Count];
            double pLat = this._point.Latitude;
            double pLon = this._point.Longitude;

            int c = 0;
            foreach (GeoFencingPolygon g in gf.Polygons)
            {
                lats[c] = g.Point.Latitude;
                lons[c] = g.Point.Longitude;
                c++;
            }

            int nbPointsInPolygon = lats.Length;
            // Starts true and flips once for each edge lying above the point, so an odd count
            // (inside) gives false and the result means outside. With no vertices the loop never
            // runs and true is returned.
            bool pointIsInPolygon = true;
            int j, i = 0;
            // j trails i by one vertex and starts at the last one, so every edge, including the
            // closing edge from the last vertex back to the first, is visited once.
            for (j = nbPointsInPolygon - 1; i < nbPointsInPolygon; j = i++)
            {
                // The half-open longitude test admits only edges whose ends straddle pLon, which
                // also guarantees lons[j] != lons[i], so the division is never by zero. Take a
                // square with corners (lat 0, lon 0), (10, 0), (10, 10), (0, 10) and a point at
                // (5, 5): the bottom edge crosses at lat 0 and does not count, while the top edge
                // crosses at lat 10 > 5 and flips the flag once, giving false.
                if ((((lons[i] <= pLon) && (pLon < lons[j])) || ((lons[j] <= pLon) && (pLon < lons[i]))) &&
                    (pLat < ((lats[j] - lats[i]) * (pLon - lons[i]) / (lons[j] - lons[i]) + lats[i])))
                    pointIsInPolygon = !pointIsInPolygon;
            }

            return pointIsInPolygon;
        }

        /// <summary>
        /// Uses exact equality on point, speed, altitude, quality, heading and timestamp; device
        /// id, initial speed, diffDist, sources and debug values are ignored. GPSPositionList finds
        /// items with this method, so fixes that differ only in the ignored fields count as the
        /// same item.
        /// </summary>
        public bool IsEqual(GPSPosition p)
        {
            return _point.IsEqual(p.Point) &&
                _speed == p.Speed &&
                _altitude == p.Altitude &&
                _quality == p.Quality &&
                _heading == p.Heading &&
                _d == p.DateTimeSat;
        }

        public object ObjectTableToObject(object[] objectTable)
        {
            return GPSPosition.ObjectTableToGPSPosition(objectTable);
        }

        /// <summary>
        /// The result shares the same GPSPoint instance, and its GPSData sources are copied through
        /// their list's Clone. Like a deserialized position, it has no GpsIDPosition sources and a
        /// source index of -1.
        /// </summary>
        public object Clone()
        {            
            return new GPSPosition(_deviceId, _d, _point, _speed, _initialSpeed, _altitude, _quality, _heading, _diffDist, (GPSDataList)_gpsDataSources.Clone(), _doubleDebug0, _doubleDebug1, _doubleDebug2, _doubleDebug3, _doubleDebug4, _doubleDebug5);
        }
        /// <summary>
        /// Slot layout: 0 device id, 1 timestamp, 2 point table or null, 3 to 8 speed, initial
        /// speed, altitude, quality, heading and diffDist, 9 GPSData sources, 10 to 15 debug
        /// values. A null slot 2 gives a null point, and a slot holding the wrong boxed type throws
        /// InvalidCastException.
        /// </summary>
        public static GPSPosition ObjectTableToGPSPosition(object[] o)
        {
            if (o == null)
                return null;

            return new GPSPosition((int)o[0], (DateTime)o[1], (o[2] == null) ? null : GPSPoint.ToGPSPoint((object[])o[2]), (double)o[3], (double)o[4], (double)o[5], (double)o[6], (double)o[7], (double)o[8], GPSDataList.ObjectTableToGPSDataList((object[])o[9]), (double)o[10], (double)o[11], (double)o[12], (double)o[13], (double)o[14], (double)o[15]);
        }
        /// <summary>
        /// Writes the slots in the order ObjectTableToGPSPosition reads them; the GpsIDPosition
        /// sources and the source index are not written.
        /// </summary>
        public object[] ToObjectTable()
        {
            return new object[] { _deviceId, _d, (_point == null) ? null : _point.ToObjectTable(), _speed, _initialSpeed, _altitude, _quality, _heading, _diffDist, _gpsDataSources.ToObjectTable(), _doubleDebug0, _doubleDebug1, _doubleDebug2, _doubleDebug3, _doubleDebug4, _doubleDebug5 };
        }
    }
}
