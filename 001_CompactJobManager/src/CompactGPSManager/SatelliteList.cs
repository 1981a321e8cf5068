/*
 * Holds Satellite items in a List and converts them to and from an array of per-satellite object
 * tables for persistence, keeping the order. Clone builds a new list from each satellite's own
 * Clone.
 */
using System.Collections.Generic;

using CompactGPSManager.GPSLib;

namespace CompactGPSManager
{
    public class SatelliteList : List<Satellite>
    {
        public SatelliteList()
            : base()
        {
        }
        /// <summary>
        /// A null array throws NullReferenceException instead of producing an empty list.
        /// </summary>
        public SatelliteList(Satellite[] s)
        {
            if (s == null)
                throw new System.NullReferenceException("SatelliteList ctor : parameter is null");

            foreach (Satellite i in s)
                Add(i);
        }

        /// <summary>
        /// Returns null for a null table; each element must be an object[] readable by
        /// Satellite.ToSatellite.
        /// </summary>
        public static SatelliteList ObjectTableToSatelliteList(object[] satelliteListObjectTable)
        {
            if (satelliteListObjectTable == null)
                return null;

            SatelliteList ret = new SatelliteList();

            foreach (object[] o in satelliteListObjectTable)
            {
                ret.Add(Satellite.ToSatellite(o));
            }

            return ret;
        }
        public object[] ToObjectTable()
        {
            object[] o = new object[base.Count];

            for (int i = 0; i < base.Count; i++)
            {
                Satellite gpd = (Satellite)base[i];
                o[i] = gpd.ToObjectTable();
            }

            return o;
        }
        public SatelliteList Clone()
        {
            SatelliteList cs = new SatelliteList();

            foreach (Satellite s in this)
                cs.Add((Satellite)s.Clone());

            return cs;
        }
    }
}
