/*
 * Answers the GetCurrentJob action with a JSON summary of ServiceLocator.CurrentJob, shaped as
 * {Id, Type, Phases: {phaseType: {Start, End}}, JobInfos: [{Key, Value, Date}]}. Dates become
 * objects with Year through Second fields. DateTime.MinValue is the "not set" marker throughout,
 * and GetDatetime turns it into null.
 */
using CompactJobManager;
using JsonLib;
using ServiceLocation;
using System;
using System.Collections.Generic;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class GetCurrentJob:SyncClientCodeHandler
	{
		protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
		{
			var job = ServiceLocator.CurrentJob;
			var ret = new JSONObject();
			ret.Set("Id", job.Id);
			ret.Set("Type", job.Type);
			var phases = new JSONObject();
			var toolinfos = new List<JobInfo>();
			// Example: intervals A (cancelled), B from 1 to 2 and C from 3 to 4 give Start = 1 and
			// End = 4. Start is taken from the first non-cancelled interval and End from the last
			// one.
			foreach(var phase in job.Phases)
			{
				var start = DateTime.MinValue;
				var end = DateTime.MinValue;
				foreach (var fromTo in phase.FromTos)
				{
					if(!fromTo.Cancelled)
					{
						if(start == DateTime.MinValue)
							start = fromTo.From.Date;
						end = fromTo.To.Date;
					}
					// Infos are collected from every interval, including cancelled ones.
					toolinfos.AddRange(fromTo.JobInfos);
				}
				// A phase that is still running reports a null End, whatever its intervals say.
				if(phase.IsCurrent())
					end = DateTime.MinValue;
				var inside = new JSONObject();
				inside.Set("Start", GetDatetime(start));
				inside.Set("End", GetDatetime(end));
				phases.Set(phase.Type, inside);
			}
			ret.Set("Phases", phases);
			// The infos of all phases are merged into one list, ordered by
			// JobInfo.CompareByDateTime.
			toolinfos.Sort(JobInfo.CompareByDateTime);
			var infos = new JSONList();
			foreach (var info in toolinfos)
			{
				var obj = new JSONObject();
				obj.Set("Key", info.Key);
				obj.Set("Value", info.Value);
				obj.Set("Date", GetDatetime(info.Date));
				infos.Add(obj);
			}
			ret.Set("JobInfos", infos);
			return ret;
		}

		IJSONConvertible GetDatetime(DateTime date)
		{
			if(date == DateTime.MinValue)
				return null;
			var datetime = new JSONObject();
			datetime.Set("Year", date.Year);
			datetime.Set("Month", date.Month);
			datetime.Set("Day", date.Day);
			datetime.Set("Hour", date.Hour);
			datetime.Set("Minute", date.Minute);
			datetime.Set("Second", date.Second);

			return datetime;
		}

		public override string Action
		{
			get { return "GetCurrentJob"; }
		}
	}
}
