using System.Collections;

namespace CompactGPSManager
{
    /// <summary>
    /// One vertex of a polygon zone (a row of geofencing_polygon). Built from the zone's point
    /// list, it holds the vertices in order, each as a GeoFencingPolygon.
    /// </summary>
    public class GeoFencingPolygon
    {
        private GPSPoint _point;
        private ArrayList _vertices = new ArrayList();

        public GeoFencingPolygon(GPSPoint point)
        {
            _point = point;
        }

        /// <summary>
        /// The points come from the database in millionths of a degree (as JobAddress
        /// coordinates) and are kept in degrees.
        /// </summary>
        public GeoFencingPolygon(ArrayList points)
        {
            foreach (GPSPoint p in points)
                _vertices.Add(new GeoFencingPolygon(new GPSPoint(p.Latitude / 1000000.0, p.Longitude / 1000000.0)));

            if (_vertices.Count > 0)
                _point = ((GeoFencingPolygon)_vertices[0]).Point;
        }

        public GPSPoint Point
        {
            get { return _point; }
        }

        public ArrayList Vertices
        {
            get { return _vertices; }
        }
    }
}
