namespace CompactGPSManager
{
    /// <summary>
    /// A circle zone (a row of geofencing_circle): centre in millionths of a degree, radius in
    /// metres.
    /// </summary>
    public class GeoFencingCircle
    {
        private GPSPoint _center;
        private int _radius;

        public GeoFencingCircle(int longitude, int latitude, int radius)
        {
            _center = new GPSPoint(latitude / 1000000.0, longitude / 1000000.0);
            _radius = radius;
        }

        /// <summary>
        /// A point on the circle counts as inside.
        /// </summary>
        public bool Contains(GPSPoint p)
        {
            return DistanceBetweenLocations.Calc(_center.Latitude, _center.Longitude, p.Latitude, p.Longitude) * 1000 <= _radius;
        }
    }
}
