/*
 * JobInfo is a timestamped key/value record with an optional id, left at -1 by the three-argument
 * constructor. It converts to and from a four-element object array ordered id, key, value, date.
 */
using System;
using TimeZoneHelper;

namespace CompactJobManager
{
	/// <summary>
	/// Represent information about an action made during a job.
	/// </summary>
	public class JobInfo
	{
		private int _id = -1;
		private string _key = string.Empty;
		private string _value = string.Empty;
		private DateTime _date = DateTime.MinValue;

		public JobInfo(string key, string value, DateTime date)
		{
			_key = key;
			_value = value;
			_date = date;
		}
		public JobInfo(int id, string key, string value, DateTime date)
		{
			_id = id;
			_key = key;
			_value = value;
			_date = date;
		}

		public int Id
		{
			set{ _id = value;}
			get {return _id;}
		}

		public string Key
		{
			set{ _key = value;}
			get {return _key;}
		}
		public string Value
		{
			set{ _value = value;}
			get {return _value;}
		}
		/// <summary>
		/// Date of the JobInfo : date when it has been created.
		/// </summary>
		public DateTime Date
		{
			get {return _date;}
		}

		public static JobInfo ObjectTableToJobInfo(object[] o)
		{
			// A three-element array gets the current time as its date; fewer than three elements
			// throw, and each element must already have the type it is cast to.
			if (o.Length >= 4)
				return new JobInfo((int) o[0], (string) o[1], (string) o[2], (DateTime) o[3]);

            return new JobInfo((int)o[0], (string)o[1], (string)o[2], TimeZoneHelper.TimeZoneHelper.DateTimeNow());
		}
			
		public object[] ToObjectTable()
		{
			// Uses the order ObjectTableToJobInfo reads, so the two round-trip.
			return new object[4]{_id, _key, _value, _date};
		}

		public JobInfo Clone()
		{
			JobInfo jobInfo = new JobInfo(this.Id, this.Key, this.Value, this.Date);
			return jobInfo;
		}

		public static int CompareByDateTime(JobInfo x, JobInfo y)
		{
			return x.Date.CompareTo(y.Date);
		}
	}
}
