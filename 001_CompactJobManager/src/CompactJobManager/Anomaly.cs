/*
 * Anomaly holds one anomaly: a code, a parcel count, a description and a date. The four-argument
 * constructor sets all four, and after that they can only be read. The parameterless constructor
 * leaves both strings empty, the count at 0 and the date at DateTime.MinValue.
 */
using System;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de Anomaly.
	/// </summary>
	public class Anomaly
	{
		private int _nbParcels;
		private string _code = string.Empty;
		private string _description = string.Empty;
		/// <summary>
		/// DateTime.MinValue stands for an unset date, and AnomalyList.GetFirstDate skips anomalies
		/// that carry it.
		/// </summary>
		private DateTime _date = DateTime.MinValue;

		public Anomaly ()
		{
		}

		public Anomaly (string code, int nbParcels, string description, DateTime date)
		{
			_code = code;
			_nbParcels = nbParcels;
			_description = description;
			_date = date;
		}

		public string Code
		{
			get{return _code;}
		}

		public int NbParcels
		{
			get{return _nbParcels;}
		}

		public string Description
		{
			get{return _description;}
		}

		public DateTime Date
		{
			get{return _date;}
		}
		

		/// <summary>
		/// The second Obsolete argument is true, so any call to this method is a compile error
		/// rather than a warning.
		/// </summary>
		[Obsolete("public object[] ToObjectTable() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
		public object[] ToObjectTable ()
		{
			return new object[] {_code, _nbParcels, _description, _date};
		}
		
		[Obsolete("public static Anomaly ObjectTableToAnomaly(object[] o) is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
		public static Anomaly ObjectTableToAnomaly (object[] o)
		{
			if (o == null)
				return null;

			// A table with exactly three items is still accepted and gets DateTime.MinValue as its
			// date.
			if (o.Length >= 4)
				return new Anomaly ((string)o[0], (int)o[1], (string)o[2], (DateTime)o[3]);

			return new Anomaly ((string)o[0], (int)o[1], (string)o[2], DateTime.MinValue);
		}
	}
}
