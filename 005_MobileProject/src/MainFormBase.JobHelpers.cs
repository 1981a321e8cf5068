/*
 * Helpers for the main form's job flow: they save the current and last suspended job, reset
 * per-job state, answer job-related button clicks, run the cancel and abort dialogs, and pick out
 * and launch planned jobs. Most screen changes and job-type tests are delegated to _this, and
 * several steps end in protected virtual hooks that are empty in this base so derived forms can
 * add their own state and job kinds. Planned jobs are read only while holding a lock on
 * PlannedJobs.SyncRoot through ThreadLock. Fields such as _isBack, _isThereBlockingAnomaly and the
 * Last*JobSubmoduleBase markers are shared by these helpers and by the other parts of the class.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactPersistenceManager;
using CompactPositionManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using Graphics = System.Drawing.Graphics;
using JobMgr = CompactJobManager.JobMgr;
using ServiceLocation.Services;
using LicenseManager;

#endregion

namespace MobileProject
{
    public partial class MainFormBase:
        InvokableForm,
        IUpdatable,
        IConnectable,
        ISynchronizable,
        ILoggable,
        IGeofencingable,
        IJob,
        IMessengerable<JavascriptApi>,
        IModulable,
        ModuleBase.IUser,
        IInvokableForm,
        OpenNETCF.Windows.Forms.IInvokable,
        ITranslatable,
        ISignatureDetailsUser,
        IDisposable,
        IMobileListManager,
        IParametersProvider,
        ICurrentJobProvider,
        INavigationProvider,
        ISynchroContainer,
        IPhoneManager,
        IUrlOpener,
        LicenseManager.IMainForm
    {
        // This class is a base class from which all MainForms will inherit

        private const string CurrentSourceFile = @"D:\LocalFileSvn\EldeTecMobile\Projects\CrossPlatformSolution\MobileProjectFramework\MainFormBase.cs";

        /// <summary>
        /// Stores the job through the persistence manager _pm under the key "_currentJobToPersist".
        /// </summary>
        private void SaveCurrentJob(JobBase currentJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            _pm.SetPersistedValue(currentJob, "_currentJobToPersist");

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Uses its own key "_lastSuspendedJobToPersist", so saving the suspended job never
        /// overwrites the stored current job, and the reverse.
        /// </summary>
        private void SaveLastSuspendedJob(JobBase lastSuspendedJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            _pm.SetPersistedValue(lastSuspendedJob, "_lastSuspendedJobToPersist");

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Only a current job that JobMgr reports as undefined gets the form's last position state
        /// copied into its current phase's GpsState; a defined job's phase is left unchanged.
        /// </summary>
        protected void AssignCurrentStateToUndefinedJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (JobMgr.IsCurrentJobUndefined)
            {
                JobMgr.CurrentJob.CurrentPhase.GpsState = _currentPositionState;
            }

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Builds a text holding the planned job count followed by the list's own string form; with
        /// three jobs it starts " PlannedJobs.Count : 3 ".
        /// </summary>
        protected string GetStringPlanningJobId()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return " PlannedJobs.Count : " + PlannedJobs.Count + " " + PlannedJobs;
        }

        /// <summary>
        /// Starts from the phase's generic default status and replaces it only when the position
        /// state is known: DRIVING gives DefaultDriverDrivingStatus, STOPPED gives
        /// DefaultDriverStoppedStatus, and UNKNOWN keeps the generic default.
        /// </summary>
        private string GetDefaultDriverStatus(JobBase job)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            string driversStatus = job.CurrentPhase.GetDefaultDriversStatus();
            // Copying the field into a local lets the check, the log text and the switch all work
            // from one reading of the state.
            PositionMgr.PositionState currentPositionState = _currentPositionState;

            if (currentPositionState != PositionMgr.PositionState.UNKNOWN)
            {
                // The log text labels every known state other than DRIVING as "STOPPED".
                Logger.DebugLocal("GetDefaultDriverStatus() : if (currentPositionState != PositionMgr.PositionState.UNKNOWN) currentPositionState : " +
                                  (currentPositionState == PositionMgr.PositionState.DRIVING ? "DRIVING" : "STOPPED"));
                // A known state that is neither DRIVING nor STOPPED matches no case, so the
                // generic default is returned.
                switch (currentPositionState)
                {
                    case PositionMgr.PositionState.DRIVING:
                        driversStatus = job.CurrentPhase.DefaultDriverDrivingStatus;
                        break;
                    case PositionMgr.PositionState.STOPPED:
                        driversStatus = job.CurrentPhase.DefaultDriverStoppedStatus;
                        break;
                }
            }

            return driversStatus;
        }

        /// <summary>
        /// Stop is not handled here; it goes to ActionManager as the STOP command.
        /// </summary>
        protected void StopClick()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ActionManager(Command.STOP);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Non-stops jobs clear the anomaly, cancelled-driving, load-capacity and signature data
        /// and both last-submodule markers. For a stops job, only a wait job has its
        /// LastWaitJobSubmoduleBase cleared. Delivery, pickup and custom resets then run for every
        /// job, each taking the same flag.
        /// </summary>
        private void ResetJobGlobalVariables(JobBase job)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            // Computed once and passed to every reset helper, so all of them apply the same stops
            // or non-stops rule to this job.
            bool isStopsJob = _this.IsStopsJob(job.Type);

            if (!isStopsJob)
            {
                _isThereBlockingAnomaly = false;
                // DateTime.MinValue stands for no anomaly date and is reset together with the flag
                // above.
                _blockingAnomalyDate = DateTime.MinValue;
                ClearDrivingCanceledInfo();
                ClearLoadCapacityInfo();
                ClearSignatureInfo();
                LastActivityPhaseJobSubmoduleBase = 0;
                LastWaitingPhaseJobSubmoduleBase = 0;
            }
            else if (_this.IsWaitJob(job))
            {
                LastWaitJobSubmoduleBase = 0;
            }

            ResetDeliveryVariables(isStopsJob);
            ResetPickUpVariables(isStopsJob);

            ResetCustomJobGlobalVariables(isStopsJob);

            // The job is cleared last, after its Type has been read for the checks above. Only a
            // Done job is cleared.
            if (job.Status == JobBase.StatusCode.Done)
            {
                job.Clear();
            }
        }

        /// <summary>
        /// Empty in this base. It runs after the delivery and pickup resets and before the job can
        /// be cleared, so an override can still read the job's state.
        /// </summary>
        protected virtual void ResetCustomJobGlobalVariables(bool isStopsJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Partial-anomaly data is cleared only for non-stops jobs. Payment data is cleared only
        /// when JobMgrConfig enables free payment or payment. The custom hook runs in both cases.
        /// </summary>
        protected void ResetDeliveryVariables(bool isStopsJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (!isStopsJob)
            {
                ClearPartialAnomaliesInfo();
                if (JobMgrConfig.FreePaymentEnabled || JobMgrConfig.PaymentEnabled)
                {
                    ClearPaymentInfo();
                }
            }

            ResetCustomDeliveryVariables(isStopsJob);
        }

        /// <summary>
        /// Empty hook. Derived forms can override it to reset their own delivery fields with the
        /// same stops flag.
        /// </summary>
        protected virtual void ResetCustomDeliveryVariables(bool isStopsJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The base has no pickup state of its own, so this only forwards to the overridable hook.
        /// </summary>
        protected void ResetPickUpVariables(bool isStopsJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ResetCustomPickUpVariables(isStopsJob);
        }

        /// <summary>
        /// Empty hook. Derived forms can override it to reset their own pickup fields.
        /// </summary>
        protected virtual void ResetCustomPickUpVariables(bool isStopsJob)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Unlike the activity abort, leaving the driving phase asks no question here; it plays the
        /// notify sound and shows the cancel-driving screen.
        /// </summary>
        protected void AbortPhaseDrive()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            PlaySound(SoundManager.Sound.NOTIFY);

            _this.GoToCancelDrivingScreen();

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Both paths share the confirm lambda. _this.OnAbortProblem runs only on a Yes answer, and
        /// the optional callback is told whether it ran. When no confirmation is asked, Yes is
        /// assumed, so the abort runs at once.
        /// </summary>
        private void OnAbortProblem(bool askConfirmation, Action<bool> callback)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            Action<DialogResult> confirm = result =>
            {
                bool ok;
                // The assignment inside the condition makes ok true exactly when the answer was
                // Yes, and that is the value passed to the callback.
                if (ok = result == DialogResult.Yes)
                {
                    _this.OnAbortProblem();
                }

                if (callback != null) callback(ok);
            };

            if (askConfirmation)
            {
                // The notify sound plays for either answer, before the result is handled.
                ShowYesNoMsg("CancelPhase", SoundManager.Sound.WARNING, result =>
                {
                    PlaySound(SoundManager.Sound.NOTIFY);
                    confirm(result);
                });
            }
            else
            {
                confirm(DialogResult.Yes);
            }

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Asks with the "CancelPhase" message. The notify sound plays for either answer, but
        /// _this.OnAbortPhaseActivity runs only on Yes.
        /// </summary>
        protected void AbortPhaseActivity()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ShowYesNoMsg("CancelPhase", SoundManager.Sound.WARNING, result =>
            {
                if (result == DialogResult.Yes)
                {
                    PlaySound(SoundManager.Sound.NOTIFY);
                    _this.OnAbortPhaseActivity();
                }
                else
                {
                    PlaySound(SoundManager.Sound.NOTIFY);
                }
            });

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Public entry that does not come from the job-done path.
        /// </summary>
        public void AbortPhaseActivitySubScreen()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            AbortPhaseActivitySubScreen(false);
        }

        /// <summary>
        /// _this supplies the confirmation message key. An empty key means no question is shown,
        /// and the work goes straight on with DialogResult.None, which the next method accepts as
        /// consent when the key is empty.
        /// </summary>
        private void AbortPhaseActivitySubScreen(bool fromJobDone)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            string confirmationKey = _this.GetAbortedPhaseActivityConfirmationKey();
            if (confirmationKey != string.Empty)
            {
                ShowYesNoMsg(confirmationKey, SoundManager.Sound.WARNING, result =>
                {
                    AbortPhaseActivitySubScreenDo(fromJobDone, confirmationKey, result);
                });
            }
            else
            {
                AbortPhaseActivitySubScreenDo(fromJobDone, confirmationKey, DialogResult.None);
            }

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Goes ahead when no question was asked or the answer was Yes. The notify sound plays only
        /// if a dialog was shown, and a No answer only plays the sound. Going ahead sets _isBack,
        /// clears the aborted-activity data, navigates BACK and then records the submodule.
        /// </summary>
        private void AbortPhaseActivitySubScreenDo(bool fromJobDone, string key, DialogResult msgResult)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (key == string.Empty || msgResult == DialogResult.Yes)
            {
                if (key != string.Empty)
                {
                    PlaySound(SoundManager.Sound.NOTIFY);
                }

                _isBack = true;

                _this.ClearAbortedPhaseActivityInfo();

                _this.GoToRightPhaseActivityScreen(Command.BACK);

                // Recorded after GoToRightPhaseActivityScreen, so it reads the submodule as it
                // stands after that navigation call.
                SetLastActivityPhaseJobSubmodule();
            }
            else
            {
                PlaySound(SoundManager.Sound.NOTIFY);
            }

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Public entry that just moves forward to the next phase-activity screen.
        /// </summary>
        public void PhaseActivityDone()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            PhaseActivityDone(false, false);
        }

        /// <summary>
        /// The signature screen takes precedence over job done, and FORWARD navigation is the
        /// fallback. The submodule is recorded in every case except job done on a stops job. For
        /// example, goToJobDone on a stops job skips it, while the same call on any other job
        /// records it.
        /// </summary>
        private void PhaseActivityDone(bool goToSignature, bool goToJobDone)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (goToSignature)
            {
                _this.GoToSignatureScreen();
            }
            else if (goToJobDone)
            {
                _this.GoToJobDoneScreen();
            }
            else
            {
                _this.GoToRightPhaseActivityScreen(Command.FORWARD);
            }

            if (!(goToJobDone && _this.IsStopsJob(CurrentJobBase.Type)))
            {
                SetLastActivityPhaseJobSubmodule();
            }

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Saves the current job submodule as an int. ResetJobGlobalVariables sets this marker back
        /// to 0 for non-stops jobs.
        /// </summary>
        private void SetLastActivityPhaseJobSubmodule()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            LastActivityPhaseJobSubmoduleBase = _this.GetCurrentJobSubmoduleAsInt();

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Puts the zero-time text on the given label.
        /// </summary>
        public void SetResetTime(Label l)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            l.Text = "00:00:00";

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The text comes from the overridable GetJobInstructions and is shown with
        /// "JobInstructions" as its message key.
        /// </summary>
        protected void JobInstructionClick()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ShowConfirmText("JobInstructions", GetJobInstructions(), SoundManager.Sound.NOTIFY);
            PlaySound(SoundManager.Sound.NOTIFY);
        }

        /// <summary>
        /// The base returns the stored instruction text of the selected job. Overrides can build
        /// the text another way.
        /// </summary>
        protected virtual string GetJobInstructions()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _selectedJobInstructionText;
        }

        /// <summary>
        /// Same pattern as the instructions button, with the "JobDetails" key and GetJobContent as
        /// the text source.
        /// </summary>
        protected void JobContentClick()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ShowConfirmText("JobDetails", GetJobContent(), SoundManager.Sound.NOTIFY);
            PlaySound(SoundManager.Sound.NOTIFY);
        }

        /// <summary>
        /// The base returns the stored content text of the selected job.
        /// </summary>
        protected virtual string GetJobContent()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _selectedJobContentText;
        }

        /// <summary>
        /// Unlike ForwardClick, no sound is played before the command goes to ActionManager.
        /// </summary>
        protected void NavigateClick()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ActionManager(Command.NAVIGATE);
        }

        protected void ForwardClick()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            PlaySound(SoundManager.Sound.NOTIFY);
            ActionManager(Command.FORWARD);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// _isBack is set before navigating to the problem screen.
        /// </summary>
        protected void ProblemClick()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            PlaySound(SoundManager.Sound.NOTIFY);
            _isBack = true;

            _this.GoToProblemScreen();

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// msg is the message key for the question. _this.OnActivityProblem runs only on Yes, and
        /// the notify sound plays for either answer.
        /// </summary>
        protected void OnActivityProblemClick(string msg)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            ShowYesNoMsg(msg, SoundManager.Sound.WARNING, result =>
            {
                if (result == DialogResult.Yes)
                {
                    PlaySound(SoundManager.Sound.NOTIFY);
                    _this.OnActivityProblem();
                }
                else
                {
                    PlaySound(SoundManager.Sound.NOTIFY);
                }
            });
        }

        /// <summary>
        /// The Obsolete attribute is set with error true, so any call to this method fails to
        /// compile. The body rejects non-numeric text with "BadNumber" and gives a warning sound
        /// for empty text.
        /// </summary>
        [System.Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected void AddPackaging(TextBox tb, int value)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (tb.Text != string.Empty)
            {
                if (!Utility.IsNumber(tb.Text))
                {
                    ShowConfirmMsg("BadNumber", SoundManager.Sound.WARNING);
                    PlaySound(SoundManager.Sound.NOTIFY);
                }
            }
            else
            {
                PlaySound(SoundManager.Sound.WARNING);
            }

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The runtime type must exactly equal _this.GetPhaseType(), and any other type throws
        /// ApplicationException. A null argument fails earlier, with NullReferenceException, at
        /// GetType.
        /// </summary>
        private string PhaseTypeToString(object phaseType)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (phaseType.GetType() != _this.GetPhaseType())
            {
                throw new System.ApplicationException("PhaseTypeToString() : provided phaseType is not a Phase.PhaseType");
            }

            return _this.PhaseTypeToString(phaseType);
        }

        /// <summary>
        /// Same exact-type guard as the phase conversion, checked against _this.GetJobType().
        /// </summary>
        private string JobTypeToString(object jobType)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (jobType.GetType() != _this.GetJobType())
            {
                throw new System.ApplicationException("JobTypeToString() : provided jobType is not a Job.JobType");
            }

            return _this.JobTypeToString(jobType);
        }

        /// <summary>
        /// Always passes true to _this.SetLastJobSubmodule.
        /// </summary>
        protected void SetLastJobSubmodule()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            _this.SetLastJobSubmodule(true);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Defaults canDoActivity to true, so the result is the activity phase type.
        /// </summary>
        private string GetNextPhaseToStart(bool firstPhase)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return GetNextPhaseToStart(firstPhase, true);
        }

        /// <summary>
        /// Chooses the current job's activity phase type string or its waiting phase type string.
        /// An empty result throws, so a caller never receives an empty string.
        /// </summary>
        private string GetNextPhaseToStart(bool firstPhase, bool canDoActivity)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            string toReturn = string.Empty;

            if (canDoActivity)
            {
                toReturn = CurrentJobBase.GetActivityPhaseTypeStr();
            }
            else
            {
                toReturn = CurrentJobBase.GetWaitingPhaseTypeStr();
            }

            if (toReturn == string.Empty)
            {
                throw new System.ApplicationException("GetNextPhaseToStart() : not correctly managed!");
            }

            return toReturn;
        }

        /// <summary>
        /// Joins the inserted, deleted and updated ids and returns true if any of them equals a
        /// planned job's Id. For example, inserted {5} and updated {9} against planned ids {9, 12}
        /// give true. If all three id lists are empty, the result is false.
        /// </summary>
        protected bool JobInPlannedJobsChanged(SynchroResultElement syncResultElt)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            bool found = false;
            List<int> ids = new List<int>();

            ids.AddRange(syncResultElt.InsertedId);
            ids.AddRange(syncResultElt.DeletedId);
            ids.AddRange(syncResultElt.UpdatedId);

            foreach (int id in ids)
            {
                // The lock is taken again for each id, so each scan sees PlannedJobs unchanged by
                // other code that takes the same lock.
                using (ThreadLock.Lock(PlannedJobs.SyncRoot, CurrentSourceFile, "JobInPlannedJobsChanged"))
                {
                    foreach (JobBase job in PlannedJobs)
                    {
                        if (job.Id == id)
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Captures the job type together with the form's current blocking-anomaly and
        /// partial-delivery flags and the custom state from _this.
        /// </summary>
        private JobState GetJobState(JobBase job)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return new JobState(job.Type, _isThereBlockingAnomaly, _isPartialDelivery, _this.GetCustomJobState(job));
        }

        /// <summary>
        /// Returns, in PlannedJobs order, the planned jobs whose Id is among the ids that
        /// syncResultElt reports for actionResult. The list is empty when none match.
        /// </summary>
        protected JobList GetJobs(SynchroResultElement syncResultElt, SynchroResultElement.ActionResult actionResult)
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            JobList jobsToReturn = new JobList();

            using (ThreadLock.Lock(PlannedJobs.SyncRoot, CurrentSourceFile, "GetJobs"))
            {
                foreach (JobBase job in PlannedJobs)
                {
                    if (syncResultElt.GetIds(actionResult).Contains(job.Id))
                    {
                        jobsToReturn.Add(job);
                    }
                }
            }

            return jobsToReturn;
        }

        /// <summary>
        /// If Undefined is false, JobMgr finishes the current job, starts the selected one at its
        /// driving phase and reports whether load or unload should run, and then the job submodule
        /// is shown. Otherwise the selected job is launched here and true is returned.
        /// </summary>
        private bool ForceStartSelectedPlannedJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            bool launchLoadUnloadFunction = false;

            if (!Undefined)
            {
                launchLoadUnloadFunction = JobMgr.FinishCurrentJobAndStartNextOne(SelectedJobBase, SelectedJobBase.GetDrivingPhaseTypeStr());
                _this.GoToJobSubmodule();
            }
            else
            {
                LaunchSelectedPlannedJob();
                launchLoadUnloadFunction = true;
            }

            return launchLoadUnloadFunction;
        }

        /// <summary>
        /// Nothing runs if CustomBeforeLaunchPlannedJob returns false. Unload is tested before
        /// load, and any other job type goes to LaunchCustomJob. The planning list is rebuilt only
        /// after a launch.
        /// </summary>
        private void LaunchSelectedPlannedJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            if (CustomBeforeLaunchPlannedJob())
            {
                if (SelectedJobIsUnloadJob())
                {
                    _this.LaunchUnloadJob();
                }
                else if (SelectedJobIsLoadJob())
                {
                    _this.LaunchLoadJob();
                }
                else
                {
                    LaunchCustomJob();
                }

                InitPlanningList();
            }
        }

        /// <summary>
        /// The base always allows the launch. An override can return false to stop it, and then the
        /// planning list is not rebuilt either.
        /// </summary>
        protected virtual bool CustomBeforeLaunchPlannedJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return true;
        }

        /// <summary>
        /// Empty hook for planned jobs that are neither load nor unload jobs.
        /// </summary>
        protected virtual void LaunchCustomJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            Logger.Out(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Starts at _counterAmount + 1 and moves up while the entry after the index is not
        /// positive, stopping at Count - 1. For example, with refunds [10, 0, 0, 7] and
        /// _counterAmount 0, index 1 checks [2] = 0, then index 2 checks [3] = 7 and stops, so 2 is
        /// returned.
        /// </summary>
        private int GetNextAmountIndex()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            int index = _counterAmount + 1;
            for (int i = index; i < _selectedJobDetailsRefund.Count - 1; i++)
            {
                if ((double)_selectedJobDetailsRefund[i + 1] > 0)
                {
                    break;
                }

                index++;
            }

            return index;
        }

        /// <summary>
        /// Mirror of the forward search: it starts at _counterAmount - 1 and moves down while the
        /// entry after the index is not positive. For example, with [10, 4, 0, 0, 5] and
        /// _counterAmount 3, the checks of [3] and [2] find 0 and [1] = 4 stops the loop, so 0 is
        /// returned. If no positive entry is found, the result is -1.
        /// </summary>
        private int GetPreviousAmountIndex()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            int index = _counterAmount - 1;
            for (int i = index; i > -1; i--)
            {
                if ((double)_selectedJobDetailsRefund[i + 1] > 0)
                {
                    break;
                }

                index--;
            }

            return index;
        }

        /// <summary>
        /// These four checks differ only in whether they test SelectedJobBase or CurrentJobBase and
        /// whether they ask _this about load or unload jobs.
        /// </summary>
        protected bool SelectedJobIsLoadJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _this.IsLoadJob(SelectedJobBase);
        }

        protected bool CurrentJobIsLoadJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _this.IsLoadJob(CurrentJobBase);
        }

        protected bool SelectedJobIsUnloadJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _this.IsUnloadJob(SelectedJobBase);
        }

        protected bool CurrentJobIsUnloadJob()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _this.IsUnloadJob(CurrentJobBase);
        }

        /// <summary>
        /// _this decides whether the selected job is the next one to execute.
        /// </summary>
        protected bool SelectedJobIsNextJobToExecute()
        {
            Logger.In(CurrentSourceFile, MethodInfo.GetCurrentMethod().Name);

            return _this.IsNextJobToExecute(SelectedJobBase);
        }
    }
}
