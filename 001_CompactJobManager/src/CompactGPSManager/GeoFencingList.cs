using System.Collections.Generic;

namespace CompactGPSManager
{
    public class GeoFencingList : List<GeoFencing>
    {
        /// <summary>
        /// A new list holding the same zones.
        /// </summary>
        public GeoFencingList Clone()
        {
            GeoFencingList l = new GeoFencingList();
            l.AddRange(this);
            return l;
        }
    }
}
