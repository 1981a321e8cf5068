using System;
using CompactLogManager;

namespace CompactJobManager
{
	/// <summary>
	/// JobEventArgs carries the job that an event from JobMgr refers to.
	/// </summary>
	public class JobEventArgs : EventArgs
	{
		JobBase _job;
		
		/// <summary>
		/// Logs entry via Logger.In, then stores the job as given; null is not rejected.
		/// </summary>
		public JobEventArgs(JobBase job)
		{
			Logger.In();
			_job = job;
		}
		
		public JobBase Job
		{
			get { return _job; }
		}
	}
}
