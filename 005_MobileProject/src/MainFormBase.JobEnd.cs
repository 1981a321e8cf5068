/*
 * Records and sends the end of a job (done, aborted, canceled, suspended, recovered or split) and
 * fills the choice list of the undefined-state screen. The event handlers take JobEventArgs and
 * pass the job to a matching Manage method. The abort and cancel entry points read the JobState
 * first, ask JobMgr to act, then call EndJobBase with that state. Done, abort and cancel paths
 * meet in SendJobDoneAndRemovePlannedJob, which sends a DbSynchroData message at once and may drop
 * the job from the planning list. Form fields such as the anomaly flags, the cancel date and
 * LastSuspendedJobBase are shared state between these steps, and virtual hooks let derived forms
 * add their own data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CompactFormManager;
using CompactModuleManager;
using CompactJobManager;
using CompactLogManager;
using CompactConnectionManager;
using CompactSynchroManagerClient;
using CompactGPSManager;
using CompactListManager;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactMessenger;
using CompactUtilities;


using ServiceLocation;
using ServiceLocation.Services;

using LicenseManager;

using CrossPlatformModule.Utils.JsApi;

namespace MobileProject
{
		#region MainFormBase class
	/// <summary>
	/// Form which puts together all functions uses by every main page.
	/// </summary>
	public partial class MainFormBase : InvokableForm,
																			IUpdatable,
																			IConnectable,
																			ISynchronizable,
																			ILoggable,
																			IGeofencingable,
																			IJob,
																			IMessengerable<JavascriptApi>,
																			LicenseManager.IMainForm,
																			IModulable,
																			ModuleBase.IUser,
																			ISignatureDetailsUser,
																			IMobileListManager,
																			IParametersProvider,
																			ICurrentJobProvider,
																			INavigationProvider,
																			ISynchroContainer,
																			IPhoneManager,
																			IUrlOpener
	{
		#region Gestion des actions standard

		#region JobDone

		// Event Handlers
		private void OnJobDone(JobBase job, bool jobStayInPlanning)
		{
			Logger.In();

			// The standard end-of-job information is handled before the derived-class hook
			// OnCustomJobDone runs.
			ManageJobDoneInfo(job);
			
			OnCustomJobDone(job, jobStayInPlanning);
			
			Logger.Out();
		}

		/// <summary>
		/// Override point for derived forms; the base version only logs entry.
		/// </summary>
		protected virtual void OnCustomJobDone(JobBase job, bool jobStayInPlanning)
		{
			Logger.In();
		}

		// End job
		private void ManageJobDoneInfo(JobBase job)
		{
			Logger.In();

			// Custom Job end
			ManageCustomJobDoneInfo(job);

			// Anomaly information => Anyway must add anomaly information in job description before send it to server
			if (_isThereBlockingAnomaly == true)
			{
				// The blocking anomaly is checked first, so if both flags are set only the
				// blocking anomaly is recorded and the partial delivery data is ignored.
				TextBox tbProblemDescription = _this.GetTextBoxProblem();
				ManageAnomalyInfo(_selectedProblemElt, tbProblemDescription.Text, _blockingAnomalyDate, _anoType);
			}
			else if (_isPartialDelivery == true)
			{
				// For a partial delivery, the parcel total and the XML description are both taken
				// from _anomalyList and recorded with _multiAnomaliesCode.
				int totalParcels = _anomalyList.GetTotalParcels();
				string descriptions = _anomalyList.GetXmlDescription();
				ManagePartialAnomalyInfo(_multiAnomaliesCode, totalParcels, descriptions);
			}

			// Others information
			if (_this.IsStopsJob(job.Type) == false)
			{
				// Payment, packaging, load capacity, signature and barcode data are handled only
				// when the job is not a stops job. The checklist branch is an else-if, so it is
				// reached only when IsStopsJob is true; the entity id event is then sent only if
				// the module is enabled and manually linked and the last suspended job exists and
				// is planned.
				ManageCustomPaymentInfo();
				ManageCustomPackagingInfo(CurrentJobBase.Type);
				ManageLoadCapacity();
				ManageSignatureInfo();
				ManageJobBarcodeInfo();
			}
			else if (_this.IsCheckListJob(job.Type) == true)
			{
				// Checklist information
				ManageCheckListInfo();

				// Send value when finishing checklist job.
				if (_moduleMgr.EntityIdModule.Enabled == true &&
					_moduleMgr.EntityIdModule.Instance.ManuallyLinked == true &&
					LastSuspendedJobBase != null &&
					LastSuspendedJobBase.IsPlanned == true)

					SendJsIntegratedAppEvent(_moduleMgr.EntityIdModule.Instance.IdString);
			}

			Logger.Out();
		}

		/// <summary>
		/// Runs first in ManageJobDoneInfo, before any anomaly or job-type specific information;
		/// the base version does nothing.
		/// </summary>
		protected virtual void ManageCustomJobDoneInfo(JobBase job)
		{
			Logger.In();
	
			Logger.Out();
		}
		#endregion JobDone

		#region Send

		// Planned job deleted after being done
		private void RemoveExecutedJob(JobBase job)
		{
			Logger.In();

			OpenNETCF.Windows.Forms.ListBox2Derived lbPlanning = _this.GetListBoxPlanning();
			Logger.DebugLocal("RemoveExecutedJob() : " + job.Id);
			// The index is read before JobMgr.RemoveJob so the list box row to delete is known;
			// when the job is not found the method logs and returns without removing anything.
			int idx = PlannedJobs.GetIndexOf(job);
			if (idx == -1)
			{
				Logger.Error("RemoveExecutedJob() : job with JobId " + (job == null ? "!!!NULL!!!" : job.Id.ToString()) + " not found in PlannedJobs => cannot be removed !, PlannedJobs.Count : " + PlannedJobs.Count + ", lbPlanning.Items.Count : " + lbPlanning.Items.Count);
				return;
			}

			JobMgr.RemoveJob(job);
			// Deletes only the row at idx instead of rebuilding the whole planning list.
			FillListBoxTask(Action.Delete, idx);
		}

		// Send DboSynchroData terminated job, remove job from planning only for job processed
		private void SendJobDoneAndRemovePlannedJob(JobBase job, bool remove)
		{
			Logger.In();

			// The change id for the job synchro name is incremented before the job-done message is
			// sent.
			_synchroStatusList.IncChangeId(_this.GetJobSynchroName());

			SendJobDone(job);

			// Abort paths pass remove=false, so the aborted job stays in planning; the cancel path
			// passes true. Unplanned jobs are never touched here.
			if ((remove == true) && (job.IsPlanned == true))
			{
				// Job done must no longer appear in planning
				_dbMobile.JobDone(job.Id, job.Cancelled);
				// With _showExecutedJobs on, the job stays listed and the whole list is refilled
				// instead of removing its row.
				if (_showExecutedJobs == false)
				{
					RemoveExecutedJob(job);
				}
				else
				{
					FillListBoxTask();
				}
			}

			Logger.Out();
		}

		// Send DboSynchroData terminated job, job can be planned or not
		// For undefined job split, call this directly
		private void SendJobDone(JobBase job)
		{
			Logger.In();

			string driverStatus = GetDefaultDriverStatus(job);
			
			// Job duplication detection
			if (job.Id > 0 && job.IsPlanned == true)
			{
				// Each send for a planned job with a positive Id logs the call stack, so a job
				// sent more than once leaves one trace per send.
				ServiceLocator.DuplicateJobDoneLogger.Log("SendJobDone(jobId={0}) : stack = {1}", job.Id, Environment.StackTrace);
			}

			// The payload is positional: removing or moving an entry shifts every later value. The
			// suspended job id is -1 when there is none, the custom parameters take a single slot
			// as a nested array, and the job type is sent only for unplanned jobs (planned jobs
			// send an empty string).
			object[] r = { VehicleId,//ai
											job.Id,//?i
											job.Name,//s
											null,//s new code field in model
											job.Date,//d
											JobBase.StatusCodeToString(job.Status),//s
											job.StatusDate,//d
											DriverId,//?i
											driverStatus,//s
											job.CurrentPhase.CurrentFromTo.From.Date,//d New
											job.Phases.ToObjectTableForServer(),//s
											job.Executed,//b
											job.Cancelled,//b
											job.Anomaly,//i
											job.Aborted,//i
											null,//s
											null,
											HasSuspendedJob,//b
											HasSuspendedJob ? LastSuspendedJobBase.Id : -1, //i
											null,//s
											job.IsPartial, //b
											job.IsPlanned, //b
											TrailerId, //i
											GetCustomJobDoneParameters(job),
											job.IsPlanned ? String.Empty : job.Type,
											PlanningId
			};

			// The message is sent now, under the _jobDoneCategoryName category and the job synchro
			// name.
			CompactConnectionManager.ConnectionMgr.GetConnectionMgr().SendMessageNow(GetDbSynchroDataMsg(_jobDoneCategoryName, r, _this.GetJobSynchroName()));

			Logger.Out();
		}

		/// <summary>
		/// Override to add extra values; the default empty array still fills its slot in the
		/// SendJobDone payload.
		/// </summary>
		protected virtual object[] GetCustomJobDoneParameters(JobBase job)
		{
			return new object[] {};
		}
		#endregion Send

		#endregion

		#region Abort job

		/// <summary>
		/// Shared end step of abort and cancel: reselects a job, ends it with the state read before
		/// the JobMgr call, then rebuilds the planning list.
		/// </summary>
		private void EndJobBase(JobState finishedJobState)
		{
			Logger.In();

			SetSelectedJob();
			_this.EndJob(finishedJobState);
			InitPlanningList();
		}

		protected bool AbortJob()
		{
			Logger.In();

			// Empty code and reason lead to the parameterless JobMgr.AbortJob overload.
			return AbortJob(String.Empty, String.Empty);
		}

		protected bool AbortJob(string drivingCanceledReasonCode, string drivingCanceledReason)
		{
			Logger.In();

			bool _bRetValue = false;

			// Get the jobState to process ending
			JobState finishedJobState = GetJobState(CurrentJobBase);

			// Only an empty code takes the parameterless path; a null code is not equal to
			// string.Empty and goes to the overload with reasons.
			if (drivingCanceledReasonCode != string.Empty)
			{
				_bRetValue = JobMgr.AbortJob(drivingCanceledReasonCode, drivingCanceledReason);
			}
			else
			{
				_bRetValue = JobMgr.AbortJob();
			}

			// Job end
			EndJobBase(finishedJobState);

			return _bRetValue;
		}

		/// <summary>
		/// Same steps as AbortJob, but the state is read from LastSuspendedJobBase, not from the
		/// current job.
		/// </summary>
		protected bool AbortSuspendedJob(string drivingCanceledReasonCode, string drivingCanceledReason)
		{
			Logger.In();

			// Get the jobState to process ending
			JobState finishedJobState = GetJobState(LastSuspendedJobBase);

			bool _bRetValue = JobMgr.AbortSuspendedJob(drivingCanceledReasonCode, drivingCanceledReason);

			// Job end
			EndJobBase(finishedJobState);

			return _bRetValue;
		}

		// Event Handlers
		private void JobAborted(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageJobAborted(e.Job);

			Logger.Out();
		}

		private void ManageJobAborted(JobBase abortedJob)
		{
			// Order: abort reasons are added, the job is sent without removing it from planning,
			// saved as current job, then job globals are reset.
			Logger.In();

			// Others information
			OnJobAbort(abortedJob);

			SendJobDoneAndRemovePlannedJob(abortedJob, false);
			SaveCurrentJob(abortedJob);
			ResetJobGlobalVariables(abortedJob);

			Logger.Out();
		}

		// Event Handlers
		private void SuspendedJobAborted(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageSuspendedJobAborted(e.Job);

			Logger.Out();
		}

		private void ManageSuspendedJobAborted(JobBase suspendedAbortedJob)
		{
			// Unlike a current job abort, the saved suspended job is cleared rather than saving
			// the aborted job as current.
			Logger.In();

			// Others information
			OnJobAbort(suspendedAbortedJob);

			SendJobDoneAndRemovePlannedJob(suspendedAbortedJob, false);
			SaveLastSuspendedJob(null);

			ResetJobGlobalVariables(suspendedAbortedJob);

			Logger.Out();
		}

		// Event Handlers
		private void OnJobAbort(JobBase job)
		{
			Logger.In();

			ManageAbortedInfo(job);

			Logger.Out();
		}

		// Driving canceled for planned jobs
		private void ManageAbortedInfo(JobBase job)
		{
			Logger.In();

			// Reasons are added only for planned jobs with a non-empty code; the free-text
			// description is added only when a code is present as well, and both use
			// _drivingCanceledDate.
			if ((job.IsPlanned == true) && (_drivingCanceledReasonCode != string.Empty))
			{
				// Canceled reason (planned jobs only)
				AddJobInfo("DRIVING_CANCELED_CODE", _drivingCanceledReasonCode, _drivingCanceledDate);
				if (_drivingCanceledReason != string.Empty)
				{
					// Custom reason (planned jobs only)
					AddJobInfo("DRIVING_CANCELED_DESCRIPTION", _drivingCanceledReason, _drivingCanceledDate);
				}
			}
		}
		#endregion Abort job

		#region Suspend and recover job

		// Event Handlers
		private void JobSuspended(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageJobSuspended(e.Job);

			Logger.Out();
		}

		private void ManageJobSuspended(JobBase suspendedJob)
		{
			Logger.In();

			// Saving the suspended job lets HasSuspendedJob and LastSuspendedJobBase refer to it
			// later.
			SaveLastSuspendedJob(suspendedJob);

			Logger.Out();
		}

		// Event Handlers
		private void JobRecovered(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageJobRecovered(e.Job);

			Logger.Out();
		}

		private void ManageJobRecovered(JobBase recoveredJob)
		{
			Logger.In();

			// The saved suspended job is cleared before the recovered job is saved as current.
			SaveLastSuspendedJob(null);
			SaveCurrentJob(recoveredJob);

			Logger.Out();
		}

		// Event Handlers
		private void JobRecoveredAndRestarted(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageJobRecoveredAndRestarted(e.Job);

			Logger.Out();
		}

		private void ManageJobRecoveredAndRestarted(JobBase recoveredJob)
		{
			Logger.In();

			// Unlike ManageJobRecovered, the saved suspended job is not cleared here.
			SaveCurrentJob(recoveredJob);
		}
		#endregion Suspend and recover job

		#region CancelJob

		// Event Handlers
		private void JobCanceled(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageJobCanceled(e.Job);

			Logger.Out();
		}

		private void ManageJobCanceled(JobBase canceledJob)
		{
			Logger.In();

			// Cancel reason
			TextBox tbCancelPlannedJobDescription = _this.GetTextBoxCancelPlannedJobDescription();
			// The cancel reason is recorded as a JOB_CANCEL_ANOMALY before the job is sent, so it
			// goes out with the job-done data.
			ManageAnomalyInfo(_selectedCancelPlannedJobElt, tbCancelPlannedJobDescription.Text, _cancelPlannedJobDate, AnomalyType.JOB_CANCEL_ANOMALY);

			if (canceledJob.IsPlanned == true)
			{
				OnJobDone(canceledJob);
			}

			SendJobDoneAndRemovePlannedJob(canceledJob, true);
			// The date is reset only after the send, so the next cancel does not reuse this one.
			_cancelPlannedJobDate = DateTime.MinValue;
			SaveCurrentJob(canceledJob);

			Logger.Out();
		}

		protected void CancelAllJobs(JobList jobList)
		{
			Logger.In();
			
			TextBox tbCancelPlannedJobDescription = _this.GetTextBoxCancelPlannedJobDescription();

			if (jobList.Count > 0)
			{
				// The first job's first phase type is used for the whole list. The reason is the
				// translated code, plus " - " and the typed text when it is not empty; for example
				// "Broken" with text "door" gives "Broken - door".
				CancelAllJobs(jobList, jobList[0].Phases[0].Type, _selectedCancelPlannedJobElt.Code, Translate(_selectedCancelPlannedJobElt.Code) + (tbCancelPlannedJobDescription.Text != String.Empty ? " - " + tbCancelPlannedJobDescription.Text : String.Empty));
			}
			else
			{
				Logger.Error("CancelAllJobs() : provided jobList is empty");
			}
			
			Logger.Out();
		}
		
		protected void CancelAllJobs(JobList jobList, string phaseTypeStr, string cancelPlannedJobReasonCode, string cancelPlannedJobReason)
		{
			Logger.In();
			
			JobState finishedJobState = null;

			// The list is locked while iterating; executed jobs are skipped. finishedJobState ends
			// as the state of the last job canceled, and EndJobBase runs once, after the lock is
			// released, and only if at least one job was canceled.
			using (ThreadLock.Lock(jobList.SyncRoot))
			{
				foreach (JobBase job in jobList)
				{
					if (job.Executed == false)
					{
						finishedJobState = GetJobState(job);
						JobMgr.CancelJob(job, phaseTypeStr, cancelPlannedJobReasonCode, cancelPlannedJobReason);
					}
				}
			}

			// Job end
			if (finishedJobState != null)
			{
				EndJobBase(finishedJobState);
			}
			
			Logger.Out();
		}

		/// <summary>
		/// Jobs already executed or canceled are skipped; SelectedJobBase is set to each job in
		/// turn. The first failed cancel stops the loop and returns false; an empty list returns
		/// true.
		/// </summary>
		protected bool CancelTrip(List<JobBase> jobsToCancel)
		{
			TextBox tbCancelPlannedJobDescription = _this.GetTextBoxCancelPlannedJobDescription();

			bool _bRetValue = true;

			foreach (JobBase job in jobsToCancel)
			{
				if (!job.Executed && !job.Cancelled)
				{
					SelectedJobBase = job;
					if (CancelSelectedJob(tbCancelPlannedJobDescription) == false)
					{
						_bRetValue = false;
						break;
					}
				}
			}

			return _bRetValue;
		}

		// Used only from external source
		protected void CancelSelectedJob()
		{
			Logger.In();

			TextBox tbCancelPlannedJobDescription = _this.GetTextBoxCancelPlannedJobDescription();
			this.CancelSelectedJob(tbCancelPlannedJobDescription);

			Logger.Out();
		}

		protected bool CancelSelectedJob(TextBox tbCancelPlannedJobDescription)
		{
			Logger.In();

			// The phase type comes from the first phase of the selected job, and the reason text
			// is built as in CancelAllJobs.
			return CancelJob(SelectedJobBase, SelectedJobBase.Phases[0].Type, _selectedCancelPlannedJobElt.Code, Translate(_selectedCancelPlannedJobElt.Code) + (tbCancelPlannedJobDescription.Text != String.Empty ? " - " + tbCancelPlannedJobDescription.Text : String.Empty));
		}

		protected bool CancelJob(JobBase job, string phaseTypeStr, string cancelPlannedJobReasonCode, string cancelPlannedJobReason)
		{
			Logger.In();

			// Get the jobState to process ending
			JobState finishedJobState = GetJobState(job);

			bool _bRetValue = JobMgr.CancelJob(job, phaseTypeStr, cancelPlannedJobReasonCode, cancelPlannedJobReason);

			// Job end
			EndJobBase(finishedJobState);

			return _bRetValue;
		}

		protected void CancelPlannedJob()
		{
			Logger.In();

			// Display job cancel screen
			if ((JobMgr.Config.CanCancelJobInPlanning == false) && (CurrentJobBase.Id == SelectedJobBase.Id))
			{
				ShowConfirmMsg("RunningJobCannotBeCancelled", SoundManager.Sound.VoiceError);
				PlaySound(SoundManager.Sound.Action);
			}
			else
			{
				_this.GoToCancelPlannedJobScreen();
			}
		}

		// Event Handlers
		private void FromToSplitted(object sender, JobEventArgs e)
		{
			Logger.In();

			ManageFromToSplitted(e.Job);

			Logger.Out();
		}

		// When something wrong happen this method allow to skip all from-to from a phase
		private void ManageFromToSplitted(JobBase splittedJob)
		{
			Logger.In();

			// The split job is saved as current job so its new phase state is kept.
			SaveCurrentJob(splittedJob);
		}
		#endregion CancelJob

		#region Undefined

		protected void InitUndefined()
		{
			Logger.In();

			// Title
			SetTitle("Undefined");

			// BadState must be true before FillUndefinedReason, which fills the list only in that
			// case.
			BadState = true;
			
			// When coming back to this screen, the label and reason list are kept as they were.
			if (!_isBack)
			{
				
				Label lbUndefinedReason = _this.GetLabelUndefinedReason();
				lbUndefinedReason.Text = Translate("lUndefined") + " (" + Translate(PhaseBase.StateToString(LastBadState)) + ")";
				
				FillUndefinedReason();
			}

			Logger.Out();
		}

		protected void UndefinedReasonClick()
		{
			Logger.In();

			OpenNETCF.Windows.Forms.ListBox2Derived listBoxUndefinedReason = _this.GetListBoxUndefinedReason();
			// A sound confirms a valid selection; no selection or an index out of range plays the
			// error voice.
			if ((listBoxUndefinedReason.SelectedIndex != -1) && (listBoxUndefinedReason.SelectedIndex < listBoxUndefinedReason.Items.Count))
			{
				PlaySound(SoundManager.Sound.Action);
			}
			else
			{
				PlaySound(SoundManager.Sound.VoiceError);
			}

			Logger.Out();
		}

		/////////////////////////
		// Reason for undefined
		private void FillUndefinedReason()
		{
			Logger.In();

			OpenNETCF.Windows.Forms.ListBox2Derived listBoxUndefinedReason = _this.GetListBoxUndefinedReason();
			VScrollBar vScrollBarUndefinedReason = _this.GetVScrollBarUndefinedReason();

			if (BadState == true)
			{
				// Both the list and _nextPhases are cleared, so the choices never pile up across
				// calls.
				listBoxUndefinedReason.Items.Clear();
				_nextPhases.Clear();

				switch (LastBadState)
				{
					// Driving
					case PhaseBase.State.DRIVING:
						// With a suspended job, sleeping mode is turned off before the driving
						// reasons are added.
						if (HasSuspendedJob == true)
						{
							ManageSleepingMode(false);
						}
						_this.AddDrivingUndefinedReasons(HasSuspendedJob);
						break;

					// Stopped
					case PhaseBase.State.STOPPED:
						// Traffic jam is added as the first entry, before the stopped reasons,
						// with a leading space like the other entries.
						if (FirstUndefinedReasonIsTrafficJam() == true)
						{
							listBoxUndefinedReason.Items.Add(" " + Translate("TrafficJam"));
						}
						_this.AddStoppedUndefinedReasons();
						break;

					default:
						// Any other state leaves the list empty; the scrollbar is still updated
						// below.
						Logger.Error("FillUndefinedReason() : Phase.State '" + PhaseBase.StateToString(LastBadState) + "' is not yet managed. Choice list will be empty.");
						break;
				}
				// Updates the scrollbar for the new item count, starting from position 0.
				CompactUtilities.ListBoxHelper.ScrollbarManagement(listBoxUndefinedReason, vScrollBarUndefinedReason, 0);
			}
		}

		/// <summary>
		/// Default puts traffic jam first; a derived form can return false to leave it out.
		/// </summary>
		protected virtual bool FirstUndefinedReasonIsTrafficJam()
		{
			Logger.In();

			return true;
		}
		#endregion Undefined
	}
	#endregion
}
