/*
 * A list of GPSData that converts itself, reading by reading, to and from a nested object table.
 * Each slot holds one reading's own table from GPSData.ToObjectTable.
 */
using System.Collections;
using System.Collections.Generic;

namespace CompactGPSManager
{
    /// <summary>
    /// GPS readings that a GPSPosition was computed from, in the object-table form used for
    /// persistence.
    /// </summary>
    public class GPSDataList : List<GPSData>
    {
        public GPSDataList()
            : base()
        {
        }
        /// <summary>
        /// Every element of the ArrayList must be a GPSData; any other type throws
        /// InvalidCastException in the foreach.
        /// </summary>
        public GPSDataList(ArrayList a)
        {
            foreach (GPSData d in a)
                Add(d);
        }

        public static GPSDataList ObjectTableToGPSDataList(object[] gpsDataListObjectTable)
        {
            if (gpsDataListObjectTable == null)
                return null;

            GPSDataList ret = new GPSDataList();

            // A null slot adds a null reading to the list, because ToGPSData returns null for it.
            foreach (object[] o in gpsDataListObjectTable)
                ret.Add(GPSData.ToGPSData(o));

            return ret;
        }
        public object[] ToObjectTable()
        {
            object[] o = new object[Count];

            for (int i = 0; i < Count; i++)
                o[i] = this[i].ToObjectTable();

            return o;
        }
        /// <summary>
        /// Each reading is cloned.
        /// </summary>
        public GPSDataList Clone()
        {
            GPSDataList l = new GPSDataList();

            foreach (GPSData d in this)
                l.Add((GPSData)d.Clone());

            return l;
        }
    }
}
