/*
 * FromToList is a list of FromTo entries. It converts to and from nested object tables, one FromTo
 * per item in list order, through FromTo's own table methods. It also answers job info queries
 * over every entry: some merge the results of all entries, one searches from the last entry
 * backwards, and one requires that at most one entry matches. SetCancelled copies one outcome onto
 * every entry that is not cancelled yet.
 */
using CompactUtilities;
using System;
using System.Collections.Generic;

namespace CompactJobManager
{
	/// <summary>
	/// Summary description for FromToList.
	/// </summary>
	public class FromToList : List<FromTo>
	{
		#region Properties
		/// <summary>
		/// On an empty list both properties throw ArgumentOutOfRangeException from the indexer, so
		/// check Count before using them.
		/// </summary>
		internal FromTo FirstFromTo
		{
			get{return (this[0]);}
		}

		internal FromTo LastFromTo
		{
			get{return (this[Count-1]);}
		}
		#endregion

		#region Methods
		/// <summary>
		/// objectTable must not be null, and each item must be an object[]. A null item gives a
		/// null entry, because ObjectTableToFromTo returns null for it.
		/// </summary>
		public static FromToList ObjectTableToFromToList (object[] objectTable)
		{
			FromToList result = new FromToList ();

			for (int loop=0 ; loop<objectTable.Length ; loop++)
				result.Add (FromTo.ObjectTableToFromTo ((object[])objectTable[loop]));

			return result;
		}

		public object[] ToObjectTable ()
		{
			object[] result = new object[this.Count];

			int loop=0;
			foreach (FromTo fromTo in this)
			{
				result [loop] = fromTo.ToObjectTable ();
				loop++;
			}

			return result;
		}

		/// <summary>
		/// Only entries that are not cancelled take the outcome of fromTo; entries already
		/// cancelled keep their own codes. Ids, driver, From, To and job infos are left unchanged.
		/// Example: for entries [cancelled, open, open] and a cancelled fromTo, the two open
		/// entries take its codes and become cancelled. If fromTo is not cancelled, they take its
		/// codes but stay open.
		/// </summary>
		public void SetCancelled (FromTo fromTo)
		{
			foreach (FromTo item in this)
			{
				// Case problem not already cancelled
				if (item.Cancelled == false)
				{					
					item.Cancelled = fromTo.Cancelled;
					item.ProblemCode = fromTo.ProblemCode;
					item.ProblemDescription = fromTo.ProblemDescription;
					item.AnomalyCode = fromTo.AnomalyCode;
					item.AnomalyDescription = fromTo.AnomalyDescription;
					item.IsPartial = fromTo.IsPartial;
					item.PartialCodeAnomaly = fromTo.PartialCodeAnomaly;
					item.PartialNumberParcels = fromTo.PartialNumberParcels;
					item.PartialAnomalyDescription = fromTo.PartialAnomalyDescription;
				}
			}
		}

		public object[] ToObjectTableForServer ()
		{
			object[] result = new object[this.Count];

			int loop=0;
			foreach (FromTo fromTo in this)
			{
				result [loop] = fromTo.ToObjectTableForServer ();
				loop++;
			}

			return result;
		}

		public static FromToList ObjectTableForServerToFromToList (object[] objectTable)
		{
			FromToList result = new FromToList ();

			for (int loop=0 ; loop<objectTable.Length ; loop++)
				result.Add (FromTo.ObjectTableForServerToFromTo ((object[])objectTable[loop]));

			return result;
		}
		#endregion

		#region Infos management

		internal void RemoveJobInfo (string key)
		{
			foreach (FromTo fromTo in this)
				fromTo.RemoveJobInfo (key);
		}

		/// <summary>
		/// Appends the matches of each entry in list order, so the result follows the order of the
		/// entries.
		/// </summary>
		internal JobInfoList GetJobInfo (JobInfoFilter filter)
		{
			JobInfoList resultList = new JobInfoList ();

			foreach (FromTo fromTo in this)
				resultList.AddRange (fromTo.GetJobInfo (filter));

			return resultList;
		}

		internal JobInfoList GetJobInfo (string key, string valuePart)
		{
			JobInfoList resultList = new JobInfoList ();

			foreach (FromTo fromTo in this)
				resultList.AddRange (fromTo.GetJobInfo (key, valuePart));

			return resultList;
		}

		internal JobInfo GetLastJobInfo (string key, string valuePart)
		{
			JobInfo result = null;

			// Starting from the most recent one
			for (int loop=Count-1 ; loop>=0 ; loop--)
			{
				// Within one entry, FromTo.GetLastJobInfo chooses the match. The result is
				// therefore that entry's last match for the latest entry that has one, or null
				// when no entry has one.
				JobInfo jobInfo = this[loop].GetLastJobInfo (key, valuePart);
				if (jobInfo != null)
				{
					result = jobInfo;
					break;
				}
			}
			return result;
		}

		internal JobInfo GetUniqueJobInfo (string key, string valuePart)
		{
			JobInfo result = null;

			// The loop does not stop at the first hit, so a match in a second entry throws
			// ApplicationException. No match anywhere gives null.
			foreach (FromTo fromTo in this)
			{
				JobInfo jobInfo = fromTo.GetUniqueJobInfo (key, valuePart);
				if (jobInfo != null)
				{
					if (result == null)
						result = jobInfo;
					else
						throw new System.ApplicationException ("FromToList - GetUniqueJobInfo('" + key + "', '" + valuePart + "') : this job info is not unique for the phase!!");
				}
			}
			return result;
		}
		#endregion
	}
}
