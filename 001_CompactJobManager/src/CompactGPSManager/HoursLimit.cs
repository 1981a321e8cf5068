/*
 * Holds a From/To DateTime pair tagged with an integer id; GPSPosition.IsAssetOutsideService
 * widens that window by 90 minutes on each side and tests a fix's timestamp against it.
 */
using System;

namespace CompactGPSManager
{
    public class HoursLimit
    {
        private int _tech_id;
        private DateTime _from;
        private DateTime _to;

        public HoursLimit()
        {
        }

        public HoursLimit(int tech_id, DateTime from, DateTime to)
        {
            _tech_id = tech_id;
            _from = from;
            _to = to;
        }

        public int TechID
        {
            get { return _tech_id; }
            set { _tech_id = value; }
        }
        public DateTime From
        {
            get { return _from; }
            set { _from = value; }
        }
        public DateTime To
        {
            get { return _to; }
            set { _to = value; }
        }
    }
}
