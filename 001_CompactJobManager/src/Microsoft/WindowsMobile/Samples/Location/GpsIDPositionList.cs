/*
 * A list of GpsIDPosition readings; the ArrayList constructor casts each element in order, so an
 * element of another type throws InvalidCastException.
 */
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.WindowsMobile.Samples.Location
{
    public class GpsIDPositionList : List<GpsIDPosition>
    {
        public GpsIDPositionList()
            : base()
        {
        }
        public GpsIDPositionList(ArrayList a)
        {
            foreach (GpsIDPosition p in a)
                Add(p);
        }
    }
}
