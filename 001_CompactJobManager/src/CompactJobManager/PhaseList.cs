/*
 * PhaseList holds a job's phases in order and answers job-wide questions by delegating to each
 * PhaseBase: first and last FromTo, total duration, cancellation, and JobInfo lookups that either
 * merge results across phases or target the first phase of a given type. The ForPhase methods,
 * AddUniqueJobInfoForPhase and GetLastFromTo throw ApplicationException when no phase has the
 * type. The last and unique searches return null when nothing matches. PhaseStateList stores one
 * PhaseBase.State per entry and converts these to and from object arrays of ints.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace CompactJobManager
{
	/// <summary>
	/// List of PhaseBase.
	/// </summary>
	public class PhaseList : List<PhaseBase>
	{
		internal FromTo FirstFromTo
		{
			get
			{
				// Only the first phase is consulted; on an empty list this throws
				// ArgumentOutOfRangeException.
				return this[0].FirstFromTo;
			}
		}
		internal FromTo LastFromTo
		{
			get
			{
				FromTo fromTo = null;

				// Walks back from the last phase and stops at the first non-null LastFromTo, so
				// trailing phases without one are skipped; the result is null if no phase has one.
				for (int i = this.Count -1; i >= 0; i--)
				{
					PhaseBase phase = this[i];

					fromTo = phase.LastFromTo;

					if (fromTo != null)
						break;
				}

				return fromTo;
			}
		}
		//Dernière phase avec des FromToList qui ne sont pas vide
		internal PhaseBase LastPhase
		{
			get
			{
				PhaseBase phase = null;

				for (int i = this.Count -1; i >= 0; i--)
				{
					PhaseBase p = this[i];

					if (p.HasFromTo)
					{
						phase = p;
						break;
					}
				}

				return phase;
			}
		}

		public static ArrayList ObjectTableToObjectTableList(object[] objectTable)
		{
			// Elements are copied as they are, without being turned into phases.
			ArrayList array = new ArrayList();

			for (int i = 0 ; i < objectTable.Length ; i++)
				array.Add(objectTable[i]);

			return array;
		}

		public object[] ToObjectTable()
		{
			object [] objectTable = new object[this.Count];

			int i = 0;
			foreach (PhaseBase e in this)
			{
				objectTable[i] = e.ToObjectTable();
				i++;
			}

			return objectTable;
		}

		/// <summary>
		/// Return the object table of each phase meant for the server.
		/// </summary>
		public object[] ToObjectTableForServer()
		{
			// Same order and length as the phase list, but each entry comes from
			// ToObjectTableForServer rather than ToObjectTable.
			object[] objectTable = new object[this.Count];

			int i = 0;
			foreach (PhaseBase e in this)
			{
				objectTable[i] = e.ToObjectTableForServer();
				i++;
			}

			return objectTable;
		}

		/// <summary>
		/// Return the driving time for the job as a whole (not just for a phase or a fromTo).
		/// </summary>
		public int GetDuration()
		{
			// Durations are summed as double and truncated once at the end, so 1.6 + 1.6 = 3.2
			// returns 3.
			double sumDuration = 0;

			foreach(PhaseBase phase in this)
				sumDuration += phase.GetDuration();

			return (int) sumDuration;
		}

		public void SetCancelled(FromTo fromTo)
		{
			foreach (PhaseBase phase in this)
				phase.SetCancelled(fromTo);
		}

		public FromTo GetLastFromTo(string phaseTypeStr)
		{
			FromTo fromTo = null;
			bool found = false;
			// Only the first phase of the type is used; found tells a missing phase, which throws,
			// apart from a phase whose GetLastFromTo returns null, which is returned as null.
			foreach (PhaseBase phase in this)
			{
				if (phase.Type == phaseTypeStr)
				{
					fromTo = phase.GetLastFromTo();
					found = true;
					break;
				}
			}
			if (!found)
			{
				throw new ApplicationException("PhaseList - GetLastFromTo('" + phaseTypeStr + "') ERROR : no phase found the provided phaseTypeStr");
			}

			return fromTo;
		}
		public PhaseBase GetPhase(string type)
		{
			// The first phase whose Type equals the string wins; the result is null when none
			// does, and the ForPhase methods turn that into an exception.
			PhaseBase phase = null;
			foreach (PhaseBase p in this)
			{
				if (p.Type == type)
				{
					phase = p;
					break;
				}
			}

			return phase;
		}

		internal void AddUniqueJobInfoForPhase(string phaseTypeStr, string key, string value, DateTime date)
		{
			PhaseBase phase = this.GetPhase(phaseTypeStr);
			if (phase == null)
			{
				throw new ApplicationException("PhaseList - AddUniqueJobInfo('" + key + "') : provided phase '" + phaseTypeStr + "' not found!" );
			}
			else
			{
				phase.AddUniqueJobInfo(key, value, date);
			}
		}

		internal void RemoveJobInfo(string key)
		{
			foreach (PhaseBase phase in this)
			{
				phase.RemoveJobInfo(key);
			}
		}

		public JobInfoList GetJobInfo(string key)
		{
			// An empty valuePart matches on the key alone.
			return this.GetJobInfo(key, string.Empty);
		}

		/// <summary>
		/// Get a list of jobInfo containing key (and valuePart).
		/// </summary>
		public JobInfoList GetJobInfo(string key, string valuePart)
		{
			JobInfoList list = new JobInfoList();

			foreach (PhaseBase phase in this)
			{
				// Results are appended phase by phase, so entries keep phase order and then list
				// order.
				list.AddRange(phase.GetJobInfo(key, valuePart));
			}

			return list;
		}

		public JobInfoList GetJobInfo(JobInfoFilter filter)
		{
			JobInfoList list = new JobInfoList();

			foreach (PhaseBase phase in this)
			{
				list.AddRange(phase.GetJobInfo(filter));
			}

			return list;
		}

		public JobInfoList GetJobInfoForPhase(string phaseTypeStr, string key)
		{
			return this.GetJobInfoForPhase(phaseTypeStr, key, string.Empty);
		}

		/// <summary>
		/// Get a list of jobInfo containing key (and valuePart) for the provided phaseType
		/// </summary>
		public JobInfoList GetJobInfoForPhase(string phaseTypeStr, string key, string valuePart)
		{
			PhaseBase phase = this.GetPhase(phaseTypeStr);
			if (phase == null)
			{
				throw new ApplicationException("PhaseList - GetJobInfoForPhase('" + key + "', '" + valuePart + "') : provided phase '" + phaseTypeStr + "' not found!" );
			}
			else
			{
				return phase.GetJobInfo(key, valuePart);
			}
		}

		public JobInfo GetLastJobInfo(string key)
		{
			return this.GetLastJobInfo(key, string.Empty);
		}

		/// <summary>
		/// Get the last JobInfo containing key (and valuePart), searching from the last phase
		/// </summary>
		public JobInfo GetLastJobInfo(string key, string valuePart)
		{
			JobInfo jobInfo = null;
			// Phases are searched from last to first, and each phase is searched from its end, so
			// the result is the last-added match in the latest phase that holds one.
			for (int i = this.Count -1; i >= 0; i--)
			{
				JobInfo info = base[i].GetLastJobInfo(key, valuePart);

				if (info != null)
				{
					jobInfo = info;
					break;
				}	
			}
			return jobInfo;
		}

		public JobInfo GetLastJobInfoForPhase(string phaseTypeStr, string key)
		{
			return this.GetLastJobInfoForPhase(phaseTypeStr, key, string.Empty);
		}

		/// <summary>
		/// Get the last JobInfo containing key (and valuePart) for the phase type
		/// </summary>
		public JobInfo GetLastJobInfoForPhase(string phaseTypeStr, string key, string valuePart)
		{
			PhaseBase phase = this.GetPhase(phaseTypeStr);
			if (phase == null)
			{
				throw new ApplicationException("PhaseList - GetLastJobInfo('" + key + "', '" + valuePart + "') : provided phase '" + phaseTypeStr + "' not found!");
			}
			else
			{
				return phase.GetLastJobInfo(key, valuePart);
			}
		}

		public JobInfo GetUniqueJobInfo(string key)
		{
			return this.GetUniqueJobInfo(key, string.Empty);
		}
		public JobInfo GetUniqueJobInfo(string key, string valuePart)
		{
			JobInfo jobInfo = null;
			// Each phase reports its own match; if two phases both report one, this throws, so a
			// key used once in each of two phases is not unique for the job.
			foreach (PhaseBase p in this)
			{
				JobInfo info = p.GetUniqueJobInfo(key, valuePart);
				if (info != null)
				{
					if (jobInfo == null)
					{
						jobInfo = info;
					}
					else
					{
						throw new ApplicationException("PhaseList - GetUniqueJobInfo('" + key + "', '" + valuePart + "') : this job info is not unique for the job!!");
					}
				}
			}
			return jobInfo;
		}
		public JobInfo GetUniqueJobInfoForPhase(string phaseTypeStr, string key)
		{
			return this.GetUniqueJobInfoForPhase(phaseTypeStr, key, string.Empty);
		}
		public JobInfo GetUniqueJobInfoForPhase(string phaseTypeStr, string key, string valuePart)
		{
			PhaseBase phase = this.GetPhase(phaseTypeStr);
			if (phase == null)
			{
				throw new ApplicationException("PhaseList - GetUniqueJobInfoForPhase('" + key + "', '" + valuePart + "') : provided phase '" + phaseTypeStr + "' not found!");
			}
			else
			{
				return phase.GetUniqueJobInfo(key, valuePart);
			}
		}
	}

	/// <summary>
	/// Stock all the state of each phase concatenated
	/// </summary>
	public class PhaseStateList : List<PhaseBase.State>
	{

		public static PhaseStateList ObjectTableToPhaseList(object[] objectTable)
		{
			PhaseStateList list = new PhaseStateList();

			for (int i = 0 ; i < objectTable.Length ; i++)
			{
				// Each element must be a boxed int; the unboxing cast throws for other numeric
				// types such as long, before the enum conversion is reached.
				list.Add((PhaseBase.State) (int) objectTable[i]);	
			}

			return list;
		}

		public object[] ToObjectTable()
		{
			object[] objectTable = new object[this.Count];

			int i = 0;
			foreach (PhaseBase.State e in this)
			{
				// Stored as the enum's integer value, the form that ObjectTableToPhaseList reads
				// back.
				objectTable[i] = (int) e;
				i++;
			}

			return objectTable;
		}
		
	}
}
