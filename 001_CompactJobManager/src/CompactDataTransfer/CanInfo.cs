/*
 * Holds one timestamped reading of total fuel used and total distance, and converts it to and from
 * a three-element object array for the persistence layer. The array order is date, fuel, distance:
 * ToObjectTable writes it and ToCanInfo reads it back by position. Equals compares all three
 * values, and Clone copies them into a new instance.
 */
using System;
using CompactPersistenceManager;
using TimeZoneHelper;

namespace CompactDataTransfer
{
    public class CanInfo : IPersistentObject
    {
        private double _usedFuelTotal;
        private int _distanceTotal;
        /// <summary>
        /// Stays DateTime.MinValue when the parameterless constructor is used, because Date has no
        /// setter.
        /// </summary>
        private DateTime _date = DateTime.MinValue;

        public CanInfo()
        {
        }

        /// <summary>
        /// Stamps the reading with TimeZoneHelper's current time and then delegates to the
        /// three-argument constructor.
        /// </summary>
        public CanInfo(double usedFuelTotal, int distanceTotal)
            : this(TimeZoneHelper.TimeZoneHelper.DateTimeNow(), usedFuelTotal, distanceTotal)
        {
        }

        public CanInfo(DateTime date, double usedFuelTotal, int distanceTotal)
        {
            _date = date;
            _usedFuelTotal = usedFuelTotal;
            _distanceTotal = distanceTotal;
        }


        public DateTime Date
        {
            get { return _date; }
        }

        public double UsedFuelTotal
        {
            get { return _usedFuelTotal; }
            set { _usedFuelTotal = value; }
        }
        public int DistanceTotal
        {
            get { return _distanceTotal; }
            set { _distanceTotal = value; }
        }

        public static CanInfo ToCanInfo(object[] o)
        {
            if (o == null)
            {
                return null;
            }
            // Reads by position, so the array must hold a DateTime, a double and an int in the
            // order ToObjectTable writes them. A wrong type throws InvalidCastException, and a
            // shorter array throws IndexOutOfRangeException.
            return new CanInfo((DateTime)o[0], (double)o[1], (int)o[2]);
        }

        public bool Equals(CanInfo canInfo)
        {
            if (canInfo == null)
            {
                return false;
            }
            // Fuel uses exact double equality, so two values that differ only by rounding count as
            // unequal.
            return _date == canInfo.Date
                && _distanceTotal == canInfo.DistanceTotal
                && _usedFuelTotal == canInfo.UsedFuelTotal;
        }



        #region IPersistentObject Members

        public object[] ToObjectTable()
        {
            return new object[] { _date, _usedFuelTotal, _distanceTotal };
        }

        public object ObjectTableToObject(object[] o)
        {
            return CanInfo.ToCanInfo(o);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new CanInfo(_date, _usedFuelTotal, _distanceTotal);
        }

        #endregion
    }
}
