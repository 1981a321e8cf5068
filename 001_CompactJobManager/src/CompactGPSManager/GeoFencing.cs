/*
 * Describes a zone by id, type, name, reference and category, with a circle or a polygon as its
 * shape, and tells whether a position lies inside it. The circle is checked first. The polygon
 * test is handed to GPSPosition.IsAssetOutsideZone, which reads this zone.
 */
using System.Collections;

namespace CompactGPSManager
{
    /// <summary>
    /// A geofencing zone: Type 0 is a circle, Type 1 a polygon.
    /// </summary>
    public class GeoFencing
    {
        private int _id;
        private int _type;
        private string _name;
        private string _reference;
        private string _category;
        private ArrayList _polygons = new ArrayList();
        private GeoFencingCircle _circle;

        /// <summary>
        /// A zone with no shape yet; nothing is inside it.
        /// </summary>
        public GeoFencing(int id, int type, string name, string reference, string category)
        {
            _id = id;
            _type = type;
            _name = name;
            _reference = reference;
            _category = category;
        }

        public GeoFencing(int id, int type, string name, string reference, string category, GeoFencingPolygon polygon)
            : this(id, type, name, reference, category)
        {
            // The zone shares the polygon's vertex list instead of copying it, so later changes to
            // that list show up here.
            _polygons = polygon.Vertices;
        }

        public GeoFencing(int id, int type, string name, string reference, string category, GeoFencingCircle circle)
            : this(id, type, name, reference, category)
        {
            _circle = circle;
        }

        public int Id { get { return _id; } }
        public int Type { get { return _type; } }
        public string Name { get { return _name; } }
        public string Reference { get { return _reference; } }
        public string Category { get { return _category; } }

        /// <summary>
        /// The polygon's vertices in order; empty for a circle.
        /// </summary>
        public ArrayList Polygons { get { return _polygons; } }

        public bool IsInsideZone(GPSPosition position)
        {
            // _type is not looked at here; whichever shape was set decides the test.
            if (_circle != null)
                return _circle.Contains(position.Point);

            // Fewer than three vertices enclose no area, so an empty, one-point or two-point
            // polygon contains nothing.
            if (_polygons.Count < 3)
                return false;

            return !position.IsAssetOutsideZone(this);
        }
    }
}
