/*
 * Pairs a timestamp with a kilometre index and converts it to and from a two-element object array.
 * ToGpsInfo expects the layout that ToObjectTable writes, with the DateTime first and then the
 * int.
 */
using System;
using TimeZoneHelper;

namespace JobLib
{
    public class GpsInfo
    {
        private DateTime _date = DateTime.MinValue;
		private int _indexKm;

        public GpsInfo() 
		{}
		
		/// <summary>
		/// Stamps the record with TimeZoneHelper.DateTimeNow at the moment of construction.
		/// </summary>
		public GpsInfo(int indexKm): this(TimeZoneHelper.TimeZoneHelper.DateTimeNow(), indexKm) 
		{}

        public GpsInfo(DateTime date, int indexKm)
        {
            _date = date;
			_indexKm = indexKm;
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
        }

        public int IndexKm
        {
            get
            {
                return _indexKm;
            }
            set
            {
                _indexKm = value;
            }
        }
		
		#region object table
		
		public static GpsInfo ToGpsInfo(object[] o)
		{
			// A null array gives null instead of throwing, but a shorter array or wrong element
			// types still throw on indexing or unboxing.
			if (o==null)
				return null;
			
			return new GpsInfo((DateTime)o[0], (int)o[1]);
		}
		
		public object[] ToObjectTable()
		{
			return new object[] {_date, _indexKm};
		}		
		
		#endregion
		
		public GpsInfo Clone()
		{
			return new GpsInfo(Date, IndexKm);		
		}
		
    }
}
