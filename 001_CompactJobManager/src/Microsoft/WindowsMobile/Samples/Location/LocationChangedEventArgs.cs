/*
 * Event arguments carrying one GpsPosition, set at construction and only read afterwards; a null
 * passed in is returned as null.
 */
using System;

namespace Microsoft.WindowsMobile.Samples.Location
{
    public class LocationChangedEventArgs : EventArgs
    {
        private GpsPosition position;

        public LocationChangedEventArgs(GpsPosition position)
        {
            this.position = position;
        }

        public GpsPosition Position
        {
            get { return position; }
        }
    }
}
