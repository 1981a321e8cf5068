/*
 * Keeps one job manager for the whole process. It tracks the job being worked on, a stack of
 * suspended jobs and a list of planned jobs loaded through the database helper, and it moves jobs
 * between them as work is started, launched, finished, cancelled or aborted. Each public operation
 * first takes a MomentInfo snapshot (CAN data, GPS point and state, driver, vehicle and trailer
 * ids, gathered partly through the registered IJob form) and passes it down through private
 * overloads to the JobBase calls that record the transition. Operations take the SyncRoot lock,
 * change state, then raise one of the job events. When a job ends with no successor, the last
 * suspended job is resumed; if there is none, a job of the configured undefined type is started.
 * The three-argument GetJobMgr must run before the parameterless one.
 */
using System;
using System.Xml;
using CompactDataTransfer;
using CompactGPSManager;
using CompactPositionManager;
using CompactLogManager;
using TimeZoneHelper;

namespace CompactJobManager
{
	public class JobMgr
	{
		#region Singleton

		/// <summary>
		/// The single instance, created by the first successful call to the three-argument
		/// GetJobMgr.
		/// </summary>
		private static JobMgr _jobMgr;

		/// <summary>
		/// A null db or an empty undefined type throws before the configuration is read. Because
		/// the constructor then never returns, _jobMgr stays null and a later GetJobMgr call builds
		/// the instance again. Both validity values are copied out of the configuration for
		/// GetCanInfo and GetGpsPoint.
		/// </summary>
		private JobMgr(IDBHelperJobMgr db, string undefined, XmlNode configNode)
		{
            CompactLogManager.Logger.In();

            if (db != null)
			{
				this._db = db;
			}
			else
			{
				throw new Exception("JobMgr Constructor Error : db is null ==> check your configuration !");
			}

			if (undefined != string.Empty)
			{
				this._undefined = undefined;	
			}
			else
			{
				throw new Exception("JobMgr Constructor Error : undefined == String.Empty ==> check your configuration !");
			}

			this._config = JobManagerConfig.GetConfig(configNode);
			this._positionValidity = this._config.PositionValidity;
			this._canValidity = this._config.CanValidity;

            CompactLogManager.Logger.Out();
		}

		/// <summary>
		/// Builds the instance on the first call. Every later call returns that same instance and
		/// ignores its arguments, including a different configNode.
		/// </summary>
		public static JobMgr GetJobMgr(IDBHelperJobMgr db, string undefined, XmlNode configNode)
		{
            CompactLogManager.Logger.In();
            if (_jobMgr == null)
			{
				_jobMgr = new JobMgr(db, undefined, configNode) ;
			}
			return _jobMgr;
		}

		/// <summary>
		/// Gives back the instance built by the three-argument overload and throws if that overload
		/// has not yet succeeded.
		/// </summary>
		public static JobMgr GetJobMgr()
		{
            CompactLogManager.Logger.In();
            if (_jobMgr == null)
			{
				throw new Exception("The first time, you must use GetJobMgr(IDBHelperJobMgr db, string undefined, int canValidity, int positionValidity)");
			}
			return _jobMgr;
		}
		#endregion


		#region Private attributes
		/// <summary>
		/// The job being worked on. It stays null until JobsRecovered, a start or a launch sets it.
		/// LaunchJob, RecoverAndRestartJob, StopCurrentJob and StartNextPhase read it without
		/// testing for null, so they need a current job to be set first.
		/// </summary>
		private JobBase _currentJob;
		/// <summary>
		/// Guarded by the list's own SyncRoot, not by _syncRoot.
		/// </summary>
		private JobList _plannedJobs = new JobList();
		/// <summary>
		/// Used as a stack. SuspendCurrentJob, SetLastSuspendedJob and CancelJob add at the end,
		/// while RecoverSuspendedJob, LastSuspendedJob, AbortSuspendedJob and AbortAllJobs work on
		/// the last element.
		/// </summary>
		private JobList _suspendedJobs = new JobList();
		private const string _defaultCodeReason = "9999";
		/// <summary>
		/// Used as both the job type and the phase type of the fallback job that runs when nothing
		/// else is resumed. IsCurrentJobUndefined and LaunchJob compare CurrentJob.Type against it.
		/// </summary>
		private string _undefined = string.Empty;
		protected IDBHelperJobMgr _db;
		/// <summary>
		/// Supplies the database name, GPS state, driver, vehicle and trailer ids, and tells
		/// whether positions may be read. While it is null, GetMomentInfo falls back to an empty
		/// name, ids of -1, state UNKNOWN and no GPS point.
		/// </summary>
		private IJob _jobForm;
		/// <summary>
		/// Both validities are in minutes, read from the configuration by the constructor.
		/// </summary>
		private int _positionValidity = -1;
		private int _canValidity = -1;
		private JobManagerConfig _config;
		/// <summary>
		/// The lock shared by every state-changing method. Methods that hold it call one another,
		/// so the same thread takes it again while it already holds it.
		/// </summary>
		private object _syncRoot = new object();
		#endregion


		#region Events
		public event EventHandler<JobEventArgs> JobChanged;
		public event EventHandler<JobEventArgs> SuspendedJobAborted;
		public event EventHandler<JobEventArgs> JobSuspended;
		public event EventHandler<JobEventArgs> JobRecovered;
		public event EventHandler<JobEventArgs> JobAborted;
		public event EventHandler<JobEventArgs> JobCanceled;
		
		public event EventHandler<JobEventArgs> FromToSplitted;
		public event EventHandler<JobEventArgs> JobRecoveredAndRestarted;

		/// <summary>
		/// Copies the delegate to a local before the null test, so an unsubscribe between the test
		/// and the call cannot leave a null to invoke. Every raiser below does the same. Callers in
		/// this class raise events while holding SyncRoot, so handlers run synchronously on the
		/// calling thread inside the lock.
		/// </summary>
		protected virtual void OnJobChanged(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = JobChanged;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised by AbortSuspendedJob after the aborted job has been removed from the suspended
		/// list.
		/// </summary>
		protected virtual void OnSuspendedJobAborted(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = SuspendedJobAborted;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised by SuspendCurrentJob after the job is pushed onto the stack and before ChangeJob
		/// sets its status to Waiting.
		/// </summary>
		protected virtual void OnJobSuspended(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = JobSuspended;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised by RecoverSuspendedJob once the popped job is already CurrentJob, before any
		/// restart.
		/// </summary>
		protected virtual void OnJobRecovered(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = JobRecovered;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised only after the aborted job's Finish succeeds, and before the next job is chosen.
		/// </summary>
		protected virtual void OnJobAborted(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = JobAborted;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised by the private CancelJob after Finish succeeds, and before the suspended job is
		/// resumed or an undefined job is started.
		/// </summary>
		protected virtual void OnJobCanceled(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = JobCanceled;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised by SplitFromTo only when the job reports a successful split.
		/// </summary>
		protected virtual void OnFromToSplitted(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = FromToSplitted;
			if (handler != null)
			{
				handler(this, e);
			}

            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Raised by RecoverAndRestartJob after CurrentJob.Recover succeeds. That path does not
		/// call ChangeJob, so no JobChanged follows.
		/// </summary>
		protected virtual void OnJobRecoveredAndRestarted(JobEventArgs e)
		{
            CompactLogManager.Logger.In();

            EventHandler<JobEventArgs> handler = JobRecoveredAndRestarted;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion


		#region Public property

		public JobManagerConfig Config
		{
			get
			{
                return this._config;
			}
		}

		/// <summary>
		/// Reads the field under SyncRoot. The caller gets the job reference itself, so anything it
		/// does to that job afterwards is outside this lock.
		/// </summary>
		public JobBase CurrentJob
		{
			get
			{
                using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					return this._currentJob;
				}
			}
		}

		/// <summary>
		/// Both accessors lock the SyncRoot of the list held at that moment, so the setter locks
		/// the outgoing list, not the incoming one.
		/// </summary>
		public JobList PlannedJobs
		{
			get
			{
                using (CompactThreadHandler.ThreadLock.Lock(this._plannedJobs.SyncRoot))
				{
					return this._plannedJobs;
				}
			}
			set
			{
                using (CompactThreadHandler.ThreadLock.Lock(this._plannedJobs.SyncRoot))
				{
					this._plannedJobs = value;
				}
			}
		}

		/// <summary>
		/// Assigning a new list replaces the whole stack. Jobs in the old list are not carried
		/// over.
		/// </summary>
		public JobList SuspendedJobs
		{
			get
			{
                using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					return this._suspendedJobs;
				}					
			}
			set
			{
                using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					this._suspendedJobs = value;
				}
			}
		}

		public bool HasSuspendedJob
		{
			get
			{
                using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					return this._suspendedJobs.Count > 0;
				}
			}
		}

		/// <summary>
		/// Gives the phase type of the top suspended job's current phase, or an empty string when
		/// the stack is empty.
		/// </summary>
		public string SuspendedTypePhaseId
		{
			get
			{
                using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.HasSuspendedJob)
					{
						return this.LastSuspendedJob.CurrentPhase.Type;
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Gives the top of the suspended stack without removing it, or null when the stack is
		/// empty.
		/// </summary>
		public JobBase LastSuspendedJob
		{
			get
			{
                using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.HasSuspendedJob)
					{
						return this._suspendedJobs[this._suspendedJobs.Count - 1];
					}
				}
				return null;	
			}
		}

		/// <summary>
		/// Returns false when there is no current job. Otherwise it compares the job type with the
		/// configured undefined type.
		/// </summary>
		public bool IsCurrentJobUndefined
		{
			get
			{
				bool result = false;
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.CurrentJob != null)
					{
						result = CurrentJob.Type == this._undefined;
					}
				}
				return result;
			}
		}

		#endregion


		#region Private property

		/// <summary>
		/// Each of these private properties calls its Get method on every read, so two reads can
		/// return different values.
		/// </summary>
		private string DbbName
		{
			get
			{
                return this.GetDbbName();
			}
		}

		private CanInfo CanInfo
		{
			get
			{
                return this.GetCanInfo();
			}
		}

		private PositionMgr.PositionState GpsState
		{
			get
			{
                return this.GetGpsState();
			}
		}

		private int DriverId
		{
			get
			{
                return this.GetDriverId();
			}
		}

		private int VehicleId
		{
			get
			{
                return this.GetVehicleId();
			}
		}

		private int TrailerId
		{
			get
			{
                return this.GetTrailerId();
			}
		}

		private object SyncRoot
		{
			get
			{
				return this._syncRoot;
			}
		}

		#endregion


		#region Public methods

		/// <summary>
		/// Only the latest form is kept. Until a form is registered, moment info uses the fallback
		/// values.
		/// </summary>
		public void EnableJob(IJob jobForm)
		{
            CompactLogManager.Logger.In();

            this._jobForm = jobForm;
		}

		/// <summary>
		/// Replaces the planned list with a fresh one from the database helper, passing
		/// showExecuted through to it. The lock is taken on the SyncRoot of the old list.
		/// </summary>
		public void InitPlannedJobs(bool showExecuted)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(this.PlannedJobs.SyncRoot))
			{
				this.PlannedJobs = this._db.GetPlannedJobs(showExecuted);
			}

            CompactLogManager.Logger.Out();
		}

		/// <summary>
		/// Restores state in one step under SyncRoot. It sets the current job and, when one is
		/// given, pushes lastSuspendedJob onto the stack. It raises no events and starts no job.
		/// </summary>
		public void JobsRecovered(JobBase currentJob, JobBase lastSuspendedJob)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(this.SyncRoot))
			{
				this.SetCurrentJob(currentJob);
				if (lastSuspendedJob != null)
				{
					this.SetLastSuspendedJob(lastSuspendedJob);
				}
			}

            CompactLogManager.Logger.Out();
		}

		/// <summary>
		/// A plain assignment under the lock; a null job is accepted.
		/// </summary>
		private void SetCurrentJob(JobBase job)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(this.SyncRoot))
			{
				this._currentJob = job;
			}

            CompactLogManager.Logger.Out();
		}

		/// <summary>
		/// Throws ApplicationException for a null job instead of pushing it.
		/// </summary>
		private void SetLastSuspendedJob(JobBase job)
		{
            CompactLogManager.Logger.In();

            if (job != null)
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					this._suspendedJobs.Add(job);
				}
			}
			else
			{
				throw new ApplicationException("SetLastSuspendedJob() ERROR : job is null");
			}

            CompactLogManager.Logger.Out();
		}

		/// <summary>
		/// Makes the job current, then selects the phase whose type is typePhase. If
		/// SetCurrentPhase fails, the job remains current and the method returns false. A null job
		/// only logs an error and returns false, leaving the previous current job in place.
		/// </summary>
		private bool SetCurrentJob(JobBase job, string typePhase)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			if (job != null)
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					this.SetCurrentJob(job);
					if (this.CurrentJob.SetCurrentPhase(this.CurrentJob.GetPhase(typePhase)))
					{
						result = true;
					}
				}
			}
			else
			{
				CompactLogManager.Logger.Error("JobMgr : SetCurrentJob : job is null (typePhase : " + typePhase + ")");
			}
			return result;
		}

		/// <summary>
		/// Asks the database helper for a new job of the given type. StartUnplannedJob, LaunchJob,
		/// UndefinedToUnplanned and FinishCurrentJobAndStartUnplanned pass the result on.
		/// </summary>
		public JobBase GetUnplannedJob(string typeJob)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				return this._db.GetUnplannedJob(typeJob);
			}
		}

		/// <summary>
		/// Writes the code and description onto the current FromTo of the current phase. This needs
		/// a current job that has a current phase and a current FromTo.
		/// </summary>
		public void SetNonBlockingAnomaly(string code, string description)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				CurrentJob.CurrentPhase.CurrentFromTo.AnomalyCode = code;
				CurrentJob.CurrentPhase.CurrentFromTo.AnomalyDescription = description;
			}

            CompactLogManager.Logger.Out();
		}
		
		/// <summary>
		/// Removes the job from the planned list only. The current job and the suspended stack are
		/// not touched.
		/// </summary>
		public void RemoveJob(JobBase job)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(this.PlannedJobs.SyncRoot))
			{
				this.PlannedJobs.Remove(job);
			}
		}


		/// <summary>
		/// Starts the current job with initialTime, then ChangeJob marks it Current and raises
		/// JobChanged. If Start fails, the status is left alone and the result is false. It throws
		/// JobMgrException when there is no current job.
		/// </summary>
		private bool StartCurrentJob(MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			if (this.CurrentJob != null)
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.CurrentJob.Start(initialTime, momentInfo))
					{
						this.ChangeJob(JobBase.StatusCode.Current);
						result = true;
					}
				}

			}
			else
			{
				throw new JobMgrException("StartCurrentJob() ERROR : Current job is null");
			}

			return result;
		}

		/// <summary>
		/// Works like StartCurrentJob but calls Restart, which is the call used for a job popped
		/// from the suspended stack. The result comes from ChangeJob.
		/// </summary>
		private bool RestartCurrentJob(MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			if (this.CurrentJob != null)
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.CurrentJob.Restart(momentInfo))
					{
						result = this.ChangeJob(JobBase.StatusCode.Current);
					}
				}
			}
			else
			{
				throw new JobMgrException("RestartCurrentJob() ERROR : Current job is null");
			}

			return result;
		}

		/// <summary>
		/// Resumes the top suspended job, or starts a new undefined job when the stack is empty. If
		/// the pop fails, the result is false and nothing is restarted.
		/// </summary>
		private bool RelaunchSuspendedJob(MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.HasSuspendedJob)
				{
					if (this.RecoverSuspendedJob())
					{
						result = this.RestartCurrentJob(momentInfo);
					}
				}
				else
				{
					result = this.StartUnplannedJob(this._undefined, this._undefined, momentInfo);
				}
			}
			return result;
		}

		/// <summary>
		/// Passes closeTime and a fresh snapshot to CurrentJob.Recover. This needs a current job
		/// and raises only JobRecoveredAndRestarted.
		/// </summary>
		public bool RecoverAndRestartJob(DateTime closeTime)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.RecoverAndRestartJob(momentInfo, closeTime);
		}

		private bool RecoverAndRestartJob(MomentInfo momentInfo, DateTime closeTime)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob.Recover(closeTime, momentInfo))
				{
					this.OnJobRecoveredAndRestarted(new JobEventArgs(CurrentJob));
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// When suspendCurrentJob is true, the current job is pushed onto the stack first. The
		/// result of that suspension is not part of the return value, which comes only from
		/// starting the undefined job.
		/// </summary>
		public bool StartUndefinedJob(bool suspendCurrentJob)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.StartUndefinedJob(momentInfo, 0, suspendCurrentJob);
		}

		public bool StartUndefinedJob()
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.StartUndefinedJob(momentInfo, 0, false);
		}

		private bool StartUndefinedJob(MomentInfo momentInfo, uint initialTime, bool suspendCurrentJob)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (suspendCurrentJob)
				{
					this.SuspendCurrentJob(momentInfo, initialTime);
				}
				return this.StartUnplannedJob(this._undefined, this._undefined, momentInfo, initialTime);
			}
		}

		private bool StartUnplannedJob(string typeJob, string typePhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.StartUnplannedJob(typeJob, typePhase, momentInfo, 0);
		}

		/// <summary>
		/// Fetches a new job of typeJob and starts it in phase typePhase, passing initialTime
		/// through to Start.
		/// </summary>
		private bool StartUnplannedJob(string typeJob, string typePhase, MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				JobBase job = this.GetUnplannedJob(typeJob);
				return this.StartJob(job, typePhase, momentInfo, initialTime);
			}
		}

		private bool StartJob(JobBase job, string typePhase, MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            return this.StartJob(job, typePhase, momentInfo, initialTime, new JobCategory());
		}

		/// <summary>
		/// Makes the job current in typePhase, sets its category and its date to now, then starts
		/// it and marks it Current. The previous current job is replaced as it is; this method
		/// neither finishes nor suspends it. It returns false if the phase cannot be set (the job
		/// is already current by then) or if Start fails. It throws JobMgrException for a null job.
		/// </summary>
		private bool StartJob(JobBase job, string typePhase, MomentInfo momentInfo, uint initialTime, JobCategory jobCategory)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			if (job != null)
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.SetCurrentJob(job, typePhase))
					{
						this.CurrentJob.SetCategory(jobCategory.Category);
						this.CurrentJob.SetDate(TimeZoneHelper.TimeZoneHelper.DateTimeNow());
						if (this.StartCurrentJob(momentInfo, initialTime))
						{
							result = true;
						}
					}
				}
			}
			else
			{
				throw new JobMgrException("StartJob() ERROR : provided job is null");
			}
			return result;
		}

		/// <summary>
		/// Unlike StartUndefinedJob, this launches: the current job is first stopped or suspended
		/// by the LaunchJob rules.
		/// </summary>
		public bool LaunchUndefinedJob(uint initialTime)
		{
            CompactLogManager.Logger.In();

            return this.LaunchJob(this._undefined, this._undefined, initialTime);
		}

		/// <summary>
		/// Every public LaunchJob overload takes a snapshot and ends in the five-argument private
		/// overload. initialTime defaults to 0 and the JobCategory to a new default instance unless
		/// one is given.
		/// </summary>
		public bool LaunchJob(string typeJob, string typePhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.LaunchJob(typeJob, typePhase, momentInfo);
		}

		private bool LaunchJob(string typeJob, string typePhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.LaunchJob(typeJob, typePhase, momentInfo, 0, new JobCategory());
		}
		public bool LaunchJob(string typeJob, string typePhase, JobCategory jobCategory)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.LaunchJob(typeJob, typePhase, jobCategory, momentInfo);
		}

		private bool LaunchJob(string typeJob, string typePhase, JobCategory jobCategory, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.LaunchJob(typeJob, typePhase, momentInfo, 0, jobCategory);
		}

		public bool LaunchJob(string typeJob, string typePhase, uint initialTime)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.LaunchJob(typeJob, typePhase, momentInfo, initialTime);
		}
		
		private bool LaunchJob(string typeJob, string typePhase, MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            return this.LaunchJob(typeJob, typePhase, momentInfo, initialTime, new JobCategory());
		}

		/// <summary>
		/// Fetches a new job of typeJob from the database helper and launches it.
		/// </summary>
		private bool LaunchJob(string typeJob, string typePhase, MomentInfo momentInfo, uint initialTime, JobCategory jobCategory)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				JobBase job = this.GetUnplannedJob(typeJob);
				return this.LaunchJob(job, typePhase, momentInfo, initialTime, jobCategory);
			}
		}

		public bool LaunchJob(JobBase job, string typePhase, JobCategory jobCategory)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.LaunchJob(job, typePhase, jobCategory, momentInfo);
		}

		private bool LaunchJob(JobBase job, string typePhase, JobCategory jobCategory, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.LaunchJob(job, typePhase, momentInfo, 0, jobCategory);
		}

		/// <summary>
		/// Decides the fate of the job being replaced. An undefined job, or one whose current phase
		/// cannot be interrupted, is finished with status Done. Any other job is suspended and
		/// pushed so it can be resumed later. For example, with an interruptible current phase the
		/// stack grows by one before the new job starts. This needs a current job with a current
		/// phase. The return value comes from StartJob alone.
		/// </summary>
		private bool LaunchJob(JobBase job, string typePhase, MomentInfo momentInfo, uint initialTime, JobCategory jobCategory)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob.Type == this._undefined || !this.CurrentJob.CurrentPhase.CanBeInterrupted)
				{
					this.StopCurrentJob(momentInfo, initialTime);
				}
				else
				{
					this.SuspendCurrentJob(momentInfo, initialTime);
				}

				return this.StartJob(job, typePhase, momentInfo, initialTime, jobCategory);
			}
		}

		/// <summary>
		/// Finishes the undefined job and gives its FromTos to the top suspended job, in that job's
		/// current phase.
		/// </summary>
		public bool UndefinedToCurrentPhase()
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.UndefinedToPhase(null, momentInfo);
		}

		/// <summary>
		/// Same as UndefinedToCurrentPhase, but the resumed job first moves to typeNextPhase.
		/// </summary>
		public bool UndefinedToNextPhase(string typeNextPhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.UndefinedToPhase(typeNextPhase, momentInfo);
		}

		/// <summary>
		/// Passing null for typeNextPhase skips SetNextPhase and keeps the resumed job in its
		/// current phase. Each failure, including an empty stack, becomes an ApplicationException.
		/// The catch wraps it into a JobMgrException carrying the full exception text. Steps
		/// already done, such as Finish or the pop, are not undone. This method never calls
		/// ChangeJob.
		/// </summary>
		private bool UndefinedToPhase(string typeNextPhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			try
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.CurrentJob != null)
					{
						if (this.CurrentJob.Finish(momentInfo))
						{
							if (this.HasSuspendedJob)
							{
								// Read before RecoverSuspendedJob replaces CurrentJob; reading it
								// afterwards would give the resumed job's own list.
								FromToList lastPhaseFromTos = this.CurrentJob.CurrentPhase.FromTos;
								if (this.RecoverSuspendedJob())
								{
									if (typeNextPhase == null || this.CurrentJob.SetNextPhase(typeNextPhase, momentInfo))
									{
										if (this.CurrentJob.AffectFromToListAndStartCurrentJob(lastPhaseFromTos, momentInfo))
										{
											result = true;
										}
										else
										{
											throw new ApplicationException("CurrentJob.AffectFromToListAndStartCurrentJob failed");
										}
									}
									else
									{
										throw new ApplicationException("CurrentJob.SetNextPhase failed");
									}
								}
								else
								{
									throw new ApplicationException("RecoverSuspendedJob failed");
								}
							}
							else
							{
								throw new ApplicationException("No suspended job. Impossible to put the undefined in the current phase of the suspended job");
							}
						}
						else
						{
							throw new ApplicationException("CurrentJob.Finish failed");
						}
					}
					else
					{
						throw new ApplicationException("CurrentJob is null");
					}
				}
			}
			catch (Exception exc)
			{
				throw new JobMgrException("UndefinedToCurrentPhase() ERROR : " + exc.ToString());
			}

			return result;
		}

		/// <summary>
		/// Same as UndefinedToDefined, using a new job of typeJob from the database helper.
		/// </summary>
		public bool UndefinedToUnplanned(string typeJob, string typePhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.UndefinedToUnplanned(typeJob, typePhase, momentInfo);
		}

		private bool UndefinedToUnplanned(string typeJob, string typePhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.UndefinedToUnplanned(typeJob, typePhase, new JobCategory(), momentInfo);
		}

		private bool UndefinedToUnplanned(string typeJob, string typePhase, JobCategory jobCategory, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				JobBase job = this.GetUnplannedJob(typeJob);
				return this.UndefinedToDefined(job, typePhase, jobCategory, momentInfo);
			}
		}

		/// <summary>
		/// Replaces the current undefined job with the given job, moving the time already recorded
		/// over to it.
		/// </summary>
		public bool UndefinedToDefined(JobBase job, string typePhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.UndefinedToDefined(job, typePhase, momentInfo);
		}

		private bool UndefinedToDefined(JobBase job, string typePhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.UndefinedToDefined(job, typePhase, new JobCategory(), momentInfo);
		}

		/// <summary>
		/// Finishes the current job, then makes job current without pushing the old one onto the
		/// stack. A job whose Id is -1 takes jobCategory.Id. Its date becomes the first From date
		/// of the finished job, so it counts from when the replaced work began, not from now. The
		/// finished phase's FromTos are then attached and the job started. A null job is checked
		/// only after the assignment, so CurrentJob is null when that exception is thrown. Errors
		/// are wrapped as in UndefinedToPhase.
		/// </summary>
		private bool UndefinedToDefined(JobBase job, string typePhase, JobCategory jobCategory, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			try
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					if (this.CurrentJob != null)
					{
						if (this.CurrentJob.Finish(momentInfo))
						{
							FromToList fromTosCompleted = this.CurrentJob.CurrentPhase.FromTos;
							// Both values are read before the next line, because after it
							// CurrentJob refers to the new job.
							DateTime firstFromDate = this.CurrentJob.GetFirstFrom();

							this._currentJob = job;
							if (this.CurrentJob != null)
							{
                                if (this.CurrentJob.SetCurrentPhase(this.CurrentJob.GetPhase(typePhase)))
                                {
                                    if (this.CurrentJob.Id == -1)
                                    {
                                        this.CurrentJob.SetId(jobCategory.Id);
                                    }
                                    this.CurrentJob.SetCategory(jobCategory.Category);
								    this.CurrentJob.SetDate(firstFromDate);

                                    if (this.CurrentJob.AffectFromToListAndStartCurrentJob(fromTosCompleted, momentInfo))
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        throw new ApplicationException("CurrentJob.AffectFromToListAndStartCurrentJob failed");
                                    }
                                }
                                else
                                {
                                    throw new ApplicationException("SetCurrentPhase failed");
                                }
							}
							else
							{
								throw new ApplicationException("Provided job is null");
							}
						}
						else
						{
							throw new ApplicationException("CurrentJob.Finish failed");
						}
					}
					else
					{
						throw new ApplicationException("CurrentJob is null");
					}
				}
			}
			catch (Exception exc)
			{
				throw new JobMgrException("UndefinedToDefined() ERROR : " + exc.ToString());
			}
			return result;
		}

		/// <summary>
		/// Moves the current job to typeNextPhase, with initialTime 0.
		/// </summary>
		public bool StartNextPhase(string typeNextPhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.StartNextPhase(typeNextPhase, momentInfo);
		}

		private bool StartNextPhase(string typeNextPhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.StartNextPhase(typeNextPhase, momentInfo, 0);
		}
		private bool StartNextPhase(string typeNextPhase, MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            return this.StartNextPhase(typeNextPhase, momentInfo, initialTime, 0);
		}

		/// <summary>
		/// Passes initialTime to both SetNextPhase and Start.
		/// </summary>
		public bool StartNextPhase(string typeNextPhase, uint initialTime, uint recoverTime)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.StartNextPhase(typeNextPhase, momentInfo, initialTime, recoverTime);
		}

		/// <summary>
		/// Moves to the next phase, starts the job, then marks it Current. Unlike the Undefined
		/// transitions, any exception is logged and turned into a false result instead of being
		/// thrown, so a missing current job also ends as false with a logged message.
		/// </summary>
		private bool StartNextPhase(string typeNextPhase, MomentInfo momentInfo, uint initialTime, uint recoverTime)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			try
			{
				using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
				{
					// If SetNextPhase or Start returns false, the status is left alone and the
					// result is false.
					if (this.CurrentJob.SetNextPhase(typeNextPhase, initialTime, momentInfo))
					{
						if (this.CurrentJob.Start(initialTime, momentInfo))
						{
							result = this.ChangeJob(JobBase.StatusCode.Current);
						}
					}
				}
			}
			catch (Exception exc)
			{
				CompactLogManager.Logger.Error(exc.Message);
			}
			return result;
		}

		/// <summary>
		/// Pops the top of the stack into CurrentJob, replacing the current job without finishing
		/// it, and raises JobRecovered. Restarting is left to the caller. It returns false when the
		/// stack is empty.
		/// </summary>
		private bool RecoverSuspendedJob()
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.HasSuspendedJob)
				{
					this._currentJob = this.LastSuspendedJob;
					this._suspendedJobs.RemoveAt(this._suspendedJobs.Count - 1);
					this.OnJobRecovered(new JobEventArgs(CurrentJob));
					result = true;
				}
			}
			return result;
		}

		public bool SplitFromTo()
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.SplitFromTo(momentInfo);
		}

		/// <summary>
		/// Asks the current job to split its FromTo at this moment. It throws JobMgrException when
		/// there is no current job.
		/// </summary>
		private bool SplitFromTo(MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					if (this.CurrentJob.SplitFromTo(momentInfo))
					{
						this.OnFromToSplitted(new JobEventArgs(CurrentJob));
						result = true;
					}
				}
				else
				{
					throw new JobMgrException("SplitFromTo() ERROR : CurrentJob is null");
				}
			}
			return result;
		}

		/// <summary>
		/// Sets the status and raises JobChanged. Whenever it returns, the result is true; a
		/// missing current job throws instead.
		/// </summary>
		private bool ChangeJob(JobBase.StatusCode status)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					this.CurrentJob.ChangeStatus(status);
					this.OnJobChanged(new JobEventArgs(CurrentJob));
					result = true;
				}
				else
				{
					throw new JobMgrException("ChangeJob() ERROR : CurrentJob is null");
				}
			}

            CompactLogManager.Logger.Out();

            return result;
		}

		private bool StopCurrentJob(MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            return this.StopCurrentJob(momentInfo, initialTime, JobBase.StatusCode.Done);
		}

		/// <summary>
		/// Finishes the current job with initialTime, then applies statusCode. If Finish fails, the
		/// status is left as it was and the result is false. This needs a non-null current job.
		/// </summary>
		private bool StopCurrentJob(MomentInfo momentInfo, uint initialTime, JobBase.StatusCode statusCode)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob.Finish(initialTime, momentInfo))
				{
					result = this.ChangeJob(statusCode);
				}
			}
			return result;
		}

		/// <summary>
		/// With no current job, or when Suspend fails, the result is false and the stack is
		/// unchanged.
		/// </summary>
		private bool SuspendCurrentJob(MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null && this.CurrentJob.Suspend(initialTime, momentInfo))
				{
					// Pushed before JobSuspended is raised, so handlers already see the job in
					// SuspendedJobs.
					this._suspendedJobs.Add(CurrentJob);
					this.OnJobSuspended(new JobEventArgs(CurrentJob));
					result = this.ChangeJob(JobBase.StatusCode.Waiting);
				}
			}
			return result;
		}

		public bool CancelPhaseAndGoTo(string typePreviousPhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.CancelPhaseAndGoTo(momentInfo, typePreviousPhase);
		}

		/// <summary>
		/// Cancels the current phase and goes back to typePreviousPhase in the same job. The phase
		/// is started if it never started, and restarted otherwise; the job is then marked Current.
		/// If SetCurrentPhase fails, the result is false and the cancelled phase stays cancelled.
		/// </summary>
		private bool CancelPhaseAndGoTo(MomentInfo momentInfo, string typePreviousPhase)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					this.CurrentJob.CurrentPhase.Cancel(momentInfo);
					PhaseBase previousPhase = this.CurrentJob.GetPhase(typePreviousPhase);
					if (this.CurrentJob.SetCurrentPhase(previousPhase))
					{
						if (!previousPhase.AlreadyStarted)
						{
							this.CurrentJob.CurrentPhase.Start(momentInfo);
						}
						else
						{
							this.CurrentJob.CurrentPhase.Restart(momentInfo);
						}
						result = this.ChangeJob(JobBase.StatusCode.Current);
					}
				}
				else
				{
					throw new JobMgrException("CancelPhase() ERROR : CurrentJob is null");
				}
			}
			return result;
		}

		public bool CancelJob(JobBase job, string typePhase, string problemCode, string problemDescription)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.CancelJob(job, typePhase, problemCode, problemDescription, momentInfo);
		}

		/// <summary>
		/// Cancels a job that need not be the current one. A matching Id cancels the current job
		/// directly. Otherwise the current job is suspended with initialTime 0 and pushed without
		/// JobSuspended or a Waiting status. The given job is made current in typePhase, dated now,
		/// started and then cancelled, and the cancel path pops and restarts the job suspended
		/// here. For example, with job 7 current and planned job 9 cancelled, 7 is suspended, 9 is
		/// started, cancelled and finished, and 7 is restarted. The job argument must not be null.
		/// </summary>
		private bool CancelJob(JobBase job, string typePhase, string problemCode, string problemDescription, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					if (this.CurrentJob.Id == job.Id)
					{
						return this.CancelJob(problemCode, problemDescription, momentInfo);
					}
					if (this.CurrentJob.Suspend(0, momentInfo))
					{
						this._suspendedJobs.Add(CurrentJob);
						if (this.SetCurrentJob(job, typePhase))
						{
							this.CurrentJob.SetDate(TimeZoneHelper.TimeZoneHelper.DateTimeNow());
							if (this.CurrentJob.Start(momentInfo))
							{
								return this.CancelJob(problemCode, problemDescription, momentInfo);
							}
						}
					}
				}
				else
				{
					throw new JobMgrException("CancelJob() ERROR : CurrentJob is null");
				}
				return false;
			}
		}

		/// <summary>
		/// Records the cancel code and description, then finishes the job. It takes no lock of its
		/// own; its only caller already holds SyncRoot. If Finish fails, the result is false and no
		/// event is raised.
		/// </summary>
		private bool CancelJob(string problemCode, string problemDescription, MomentInfo momentInfo)
		{
            bool result = false;
			this.CurrentJob.Cancel(problemCode, problemDescription);
			if (this.CurrentJob.Finish(momentInfo))
			{
				this.OnJobCanceled(new JobEventArgs(CurrentJob));
				// The recovered job is restarted through RestartCurrentJob, which also changes its
				// status and raises JobChanged.
				if (this.RecoverSuspendedJob())
				{
					result = this.RestartCurrentJob(momentInfo);
				}
				else
				{
					result = this.StartUnplannedJob(this._undefined, this._undefined, momentInfo);
				}
			}
			return result;
		}

		/// <summary>
		/// Aborts only the top suspended job and removes it from the stack. Finish is not called,
		/// and the current job is not touched. The result is false when the stack is empty.
		/// </summary>
		public bool AbortSuspendedJob(string codeReason, string reason)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.HasSuspendedJob)
				{
					JobBase job = this.LastSuspendedJob;
					job.Abort(codeReason, reason);
					this._suspendedJobs.Remove(job);
					this.OnSuspendedJobAborted(new JobEventArgs(job));
					result = true;
				}
			}
			return result;
		}

		public bool AbortJob()
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.AbortJob(momentInfo);
		}

		private bool AbortJob(MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.AbortJob(momentInfo, string.Empty, string.Empty);
		}

		public bool AbortJob(string codeReason, string reason)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.AbortJob(momentInfo, codeReason, reason);
		}

		/// <summary>
		/// Records the abort reason, finishes the job, raises JobAborted, then resumes the top
		/// suspended job or starts an undefined one. The parameterless AbortJob passes an empty
		/// code and an empty reason.
		/// </summary>
		private bool AbortJob(MomentInfo momentInfo, string codeReason, string reason)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					this.CurrentJob.Abort(codeReason, reason);
					if (this.CurrentJob.Finish(momentInfo))
					{
						this.OnJobAborted(new JobEventArgs(CurrentJob));
						result = this.RelaunchSuspendedJob(momentInfo);
					}
				}
				else
				{
					throw new JobMgrException("AbortJob() ERROR : CurrentJob is null");
				}
			}
			return result;
		}

		public bool AbortAllJobs(string reason)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.AbortAllJobs(momentInfo, reason);
		}

		/// <summary>
		/// Aborts the current job and then, if there is one, the top suspended job. Afterwards
		/// CurrentJob is the last job aborted, and no undefined job is started. The result is true
		/// only when every attempted abort finishes. A null CurrentPhase logs the job details and
		/// gives false.
		/// </summary>
		private bool AbortAllJobs(MomentInfo momentInfo, string reason)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					if (this.CurrentJob.CurrentPhase != null)
					{
						this.CurrentJob.Abort(string.Empty, reason);
						if (this.CurrentJob.Finish(momentInfo))
						{
							this.OnJobAborted(new JobEventArgs(CurrentJob));
							if (this.HasSuspendedJob)
							{
								// Takes the last suspended job as current and removes it from the
								// list; only one suspended job is aborted here, and any others stay
								// in the list.
								this._currentJob = this.LastSuspendedJob;
								this._suspendedJobs.RemoveAt(this._suspendedJobs.Count - 1);
								if (this.CurrentJob.CurrentPhase != null)
								{
									this.CurrentJob.Abort(string.Empty, reason);
									if (this.CurrentJob.Finish(momentInfo))
									{
										this.OnJobAborted(new JobEventArgs(CurrentJob));
										result = true;
									}
								}
								else
								{
									CompactLogManager.Logger.Error("SuspendedJob.CurrentPhase is null. Job id :" + this.CurrentJob.Id + "- Job name : " + this.CurrentJob.Name + "- Job category : " + this.CurrentJob.Category + " - " + "IsPlanned : " + this.CurrentJob.IsPlanned + " - " + "Description : " + this.CurrentJob.Description);
								}
							}
							else
							{
								result = true;
							}
						}
					}
					else
					{
						CompactLogManager.Logger.Error("CurrentJob.CurrentPhase is null. Job id :" + this.CurrentJob.Id + "- Job name : " + this.CurrentJob.Name + "- Job category : " + this.CurrentJob.Category + " - " + "IsPlanned : " + this.CurrentJob.IsPlanned + " - " + "Description : " + this.CurrentJob.Description);
					}
				}
				else
				{
					throw new JobMgrException("AbortAllJobs() ERROR : CurrentJob is null");
				}
			}
			return result;
		}

		public bool FinishCurrentJob()
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.FinishCurrentJob(momentInfo);
		}

		private bool FinishCurrentJob(MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.FinishCurrentJob(momentInfo, 0, false);
		}

		public bool FinishCurrentJob(string code, string description, bool stayInPlanning)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				this.CurrentJob.SetAnomaly(code, description, !stayInPlanning);
				return this.FinishCurrentJob(stayInPlanning);
			}
		}

		private bool FinishCurrentJob(bool stayInPlanning)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.FinishCurrentJob(momentInfo, stayInPlanning);
		}

		private bool FinishCurrentJob(MomentInfo momentInfo, bool stayInPlanning)
		{
            CompactLogManager.Logger.In();

            return this.FinishCurrentJob(momentInfo, 0, stayInPlanning);
		}

		/// <summary>
		/// Records a partial result with its parcel count before finishing with status Done through
		/// the public FinishCurrentJob.
		/// </summary>
		public bool FinishCurrentJob(string code, int nbParcel, string description)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				this.CurrentJob.SetPartial(code, nbParcel, description);
				return this.FinishCurrentJob();
			}
		}

		/// <summary>
		/// If Finish fails, the result is false and the job stays current with its status
		/// unchanged. Otherwise the top suspended job is restarted, or an undefined job is started
		/// with the same initialTime.
		/// </summary>
		private bool FinishCurrentJob(MomentInfo momentInfo, uint initialTime, bool stayInPlanning)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				// stayInPlanning leaves the finished job with status Todo rather than Done, so
				// it can appear again in the planning.
				JobBase.StatusCode statut = stayInPlanning ? JobBase.StatusCode.Todo : JobBase.StatusCode.Done;
				if (this.StopCurrentJob(momentInfo, initialTime, statut))
				{
					if (this.HasSuspendedJob)
					{
						if (this.RecoverSuspendedJob())
						{
							result = this.RestartCurrentJob(momentInfo);
						}
					}
					else
					{
						result = this.StartUnplannedJob(this._undefined, this._undefined, momentInfo, initialTime);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Starts a new undefined job even when suspended jobs exist; unlike FinishCurrentJob, the
		/// stack is left as it is.
		/// </summary>
		public bool FinishCurrentJobAndStartUndefined()
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.FinishCurrentJobAndStartUnplanned(this._undefined, this._undefined, momentInfo);
		}

		private bool FinishCurrentJobAndStartUnplanned(string typeJob, string typePhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				JobBase job = this.GetUnplannedJob(typeJob);
				return this.FinishCurrentJobAndStartNextOne(job, typePhase, momentInfo, 0);
			}
		}

		public bool FinishCurrentJobAndStartNextOne(JobBase job, string typePhase)
		{
            CompactLogManager.Logger.In();

            MomentInfo momentInfo = this.GetMomentInfo();
			return this.FinishCurrentJobAndStartNextOne(job, typePhase, momentInfo);
		}

		private bool FinishCurrentJobAndStartNextOne(JobBase job, string typePhase, MomentInfo momentInfo)
		{
            CompactLogManager.Logger.In();

            return this.FinishCurrentJobAndStartNextOne(job, typePhase, momentInfo, 0);
		}

		/// <summary>
		/// Finishes the current job with status Done, then starts job in typePhase, leaving the
		/// suspended stack alone. Nothing is started if the finish fails.
		/// </summary>
		private bool FinishCurrentJobAndStartNextOne(JobBase job, string typePhase, MomentInfo momentInfo, uint initialTime)
		{
            CompactLogManager.Logger.In();

            bool result = false;
			using (CompactThreadHandler.ThreadLock.Lock(SyncRoot))
			{
				if (this.CurrentJob != null)
				{
					if (this.StopCurrentJob(momentInfo, initialTime))
					{
						result = this.StartJob(job, typePhase, momentInfo, initialTime);
					}
				}
				else
				{
					throw new JobMgrException("FinishCurrentJobAndStartNextOne() ERROR : CurrentJob is null");
				}
			}

			return result;
		}

		/// <summary>
		/// Discards the position timestamp.
		/// </summary>
		public MomentInfo GetMomentInfo()
		{
            CompactLogManager.Logger.In();

			DateTime timestampUTC;
            return this.GetMomentInfo(out timestampUTC);
		}

		/// <summary>
		/// The GPS point is read first, then every other value is queried at call time.
		/// positionTimestampUTC stays DateTime.MinValue whenever no point is returned.
		/// </summary>
		public MomentInfo GetMomentInfo(out DateTime positionTimestampUTC)
		{
            CompactLogManager.Logger.In();

            GPSPoint point = this.GetGpsPoint(out positionTimestampUTC);
			return new MomentInfo(this.DbbName, this.CanInfo, point, this.GpsState, this.DriverId, this.VehicleId, this.TrailerId);
		}

		private string GetDbbName()
		{
            CompactLogManager.Logger.In();

            string result = string.Empty;
			if (this._jobForm != null)
			{
				result = this._jobForm.GetDbbName();
			}
			return result;
		}

		/// <summary>
		/// Reads the latest CAN data from the connection manager. For example, with _canValidity
		/// set to 5 and a local time of 10:00, data dated 09:55 or later is kept and data dated
		/// 09:54 gives null.
		/// </summary>
		private CanInfo GetCanInfo()
		{
            CompactLogManager.Logger.In();

            CanInfo result = null;
			CanInfo currentCanInfo = CompactConnectionManager.ConnectionMgr.GetConnectionMgr().CanInfo;
			// CAN data older than _canValidity minutes yields null in the moment info.
			if (currentCanInfo != null && currentCanInfo.Date >= TimeZoneHelper.TimeZoneHelper.DateTimeNow().AddMinutes(-this._canValidity))
			{
				result = currentCanInfo;
			}
			return result;
		}

		/// <summary>
		/// Returns a point only when a form is registered and it allows the position manager. Two
		/// windows are checked; for example, with _positionValidity set to 2 and UtcNow at 12:00, a
		/// fix at 11:59 falls in the first. A fix at 11:20 passes the second, wider window (cut-off
		/// 10:58) and is returned in exactly the same way. A fix at 10:50 is only traced and gives
		/// null.
		/// </summary>
		private GPSPoint GetGpsPoint(out DateTime positionTimestampUTC)
		{
            CompactLogManager.Logger.In();

            GPSPoint result = null;
			positionTimestampUTC = DateTime.MinValue;

			if ((this._jobForm != null) && (this._jobForm.PositionMgrEnabled()))
			{
				GPSPosition gpsPos = PositionMgr.GetPositionMgr().GetLastPosition();
				
				if (gpsPos != null)
				{
					// DateTimeSat is compared against UTC time.
					if (gpsPos.DateTimeSat >= DateTime.UtcNow.AddMinutes(-this._positionValidity))
					{
						result = gpsPos.Point;
						positionTimestampUTC = gpsPos.DateTimeSat;
					}
					else if (gpsPos.DateTimeSat >= DateTime.UtcNow.AddMinutes(-this._positionValidity - 60))
					{
						result = gpsPos.Point;
						positionTimestampUTC = gpsPos.DateTimeSat;
					}
					else
					{
						string txt = "GetGpsPoint() : LastPosition : not valid ()";
						txt = txt + "\n\rgpsPos.DateTimeSat = " + gpsPos.DateTimeSat + " - _positionValidity = " + _positionValidity;
						txt = txt + "\n\rTimeZoneHelper.TimeZoneHelper.DateTimeNow() = " + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString();
						CompactLogManager.Logger.Trace(txt);
					}
				}
			}
			else if(this._jobForm == null)
			{
				CompactLogManager.Logger.Trace("GetGpsPoint() : _jobForm == null");
			}
			else if (!this._jobForm.PositionMgrEnabled())
			{
				CompactLogManager.Logger.Trace("GetGpsPoint() : !PositionMgrEnabled()");
			}
			return result;
		}

		/// <summary>
		/// Gives UNKNOWN when no form is registered.
		/// </summary>
		private PositionMgr.PositionState GetGpsState()
		{
            PositionMgr.PositionState result = PositionMgr.PositionState.UNKNOWN;
			if (_jobForm != null)
			{
				result = _jobForm.GetGpsState();
			}
			return result;
		}

		/// <summary>
		/// Gives -1 when no form is registered; GetVehicleId and GetTrailerId follow the same rule.
		/// </summary>
		private int GetDriverId()
		{
            CompactLogManager.Logger.In();

            int result = -1;
			if (_jobForm != null)
			{
				result = _jobForm.GetDriverId();
			}
			return result;
		}

		private int GetVehicleId()
		{
            CompactLogManager.Logger.In();

            int result = -1;
			if (_jobForm != null)
			{
				result = _jobForm.GetVehicleId();
			}
			return result;
		}

		private int GetTrailerId()
		{
            CompactLogManager.Logger.In();

            int result = -1;
			if (this._jobForm != null)
			{
				result = this._jobForm.GetTrailerId();
			}
			return result;
		}
		#endregion


		#region Static methods (tools)
		/// <summary>
		/// Trims the text and parses it with en-US rules, so "12.50" gives 12.5 and a comma counts
		/// as a group separator. Text that is not a number throws FormatException, and null text
		/// throws on Trim.
		/// </summary>
		public static double ConvertPaymentAmountToDouble(string text)
		{
            CompactLogManager.Logger.In();

            return Convert.ToDouble(text.Trim(), new System.Globalization.CultureInfo("en-US"));
		}
		#endregion
	}
}
