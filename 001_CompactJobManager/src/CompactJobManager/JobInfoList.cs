/*
 * JobInfoList is a list of JobInfo records that converts to and from nested object arrays. It
 * offers lookups by key, optionally narrowed to values containing a given substring, returning all
 * matches, the last one, or the single one.
 */
using System.Collections.Generic;

namespace CompactJobManager
{
	/// <summary>
	/// List of JobInfo.
	/// </summary>
	public class JobInfoList : List<JobInfo>
	{
		public static JobInfoList ObjectTableToJobInfoList(object[] objectTable)
		{
			JobInfoList list = new JobInfoList();

			for (int i = 0 ; i < objectTable.Length ; i++)
			{
				// Each element must itself be an object array, else the cast throws.
				list.Add(JobInfo.ObjectTableToJobInfo((object[]) objectTable[i]));						
			}

			return list;
		}
		
		public object[] ToObjectTable()
		{
			object[] objectTable = new object[this.Count];

			int i = 0;
			foreach (JobInfo e in this)
			{
				objectTable[i] = e.ToObjectTable();
				i++;
			}

			return objectTable;
		}

		internal void RemoveAll(string key)
		{
			int i = 0;
			// The index advances only when nothing is removed, because a removal shifts the next
			// item into slot i.
			while (i < this.Count)
			{
				JobInfo jobInfo = this[i];
				if (jobInfo.Key == key)
					this.Remove(jobInfo);
				else
					i++;
			}
		}

		public JobInfoList Clone()
		{
			JobInfoList listClone = new JobInfoList();
			foreach (JobInfo jobInfo in this)
			{
				listClone.Add(jobInfo.Clone());
			}
			return listClone;
		}

		internal JobInfoList GetJobInfo(JobInfoFilter filter)
		{
			JobInfoList list = new JobInfoList();
			foreach (JobInfo jobInfo in this)
			{
				if (filter(jobInfo))
				{
					list.Add(jobInfo);
				}
			}
			return list;
		}

		internal JobInfoList GetJobInfo(string key, string valuePart)
		{
			JobInfoList list = new JobInfoList();

			foreach (JobInfo jobInfo in this)
			{
				if (jobInfo.Key == key)
				{
					// An empty valuePart keeps every entry with the key; otherwise Value must
					// contain it, so a value of "A12;B7" matches "B7".
					if (valuePart == string.Empty || jobInfo.Value.IndexOf(valuePart) != -1)
					{
						list.Add(jobInfo);
					}	
				}
			}

			return list;
		}

		internal JobInfo GetLastJobInfo(string key, string valuePart)
		{
			JobInfo jobInfoTrouve = null;
			// Walks backward so the most recently added match wins.
			for (int i = this.Count -1; i >= 0; i--)
			{
				JobInfo jobInfo = this[i];
				if (jobInfo.Key == key)
				{
					if (valuePart == string.Empty || jobInfo.Value.IndexOf(valuePart) != -1)
					{
						jobInfoTrouve = jobInfo;
						break;
					}	
				}
			}
			return jobInfoTrouve;
		}
		internal JobInfo GetUniqueJobInfo(string key, string valuePart)
		{
			JobInfo jobInfoTrouve = null;
			foreach (JobInfo jobInfo in this)
			{
				if (jobInfo.Key == key)
				{
					if (valuePart == string.Empty || jobInfo.Value.IndexOf(valuePart) != -1)
					{
						// Returns null when nothing matches and throws as soon as a second match
						// appears.
						if (jobInfoTrouve == null)
						{
							jobInfoTrouve = jobInfo;
						}
						else
						{
							throw new System.ApplicationException("JobInfoList - GetUniqueJobInfo('" + key + "', '" + valuePart + "') : this job info is not unique for the fromTo!!");
						}
					}	
				}
			}
			return jobInfoTrouve;
		}
	}
}
