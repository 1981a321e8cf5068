/*
 * Drives a job through its phases from the main form: it starts stop jobs from the menu, moves to
 * the next phase or cancels back to one, finishes phases and jobs, and reacts to job-changed
 * events from the job manager. A periodic tick refreshes the on-screen clocks and, while no job is
 * defined, counts inactivity and raises a reminder. Starting a job goes from StartStopsJob through
 * LaunchJobMainMenu to LaunchJobMainMenuDo. Finishing goes from FinishPhase through FinishJob to
 * FinishJobDo, whose flags (_jobStayInPlanning, _isThereBlockingAnomaly, _isPartialDelivery) are
 * read again by ManageJobChanged when the job manager reports the change. Most user choices come
 * back through dialog callbacks, so the code after a dialog runs later, inside the delegate.
 */
#region USING

using CrossPlatformModule.Utils.JsApi;
using System.Windows.Forms;
using System;
using System.Threading;
using CompactUtilities;
using CompactPositionManager;
using CompactListManager;
using CompactJobManager;
using CompactGPSManager;
using CompactLogManager;
using CompactConnectionManager;
using CompactModuleManager;
using static CompactModuleManager.ModuleBase;
using CompactFormManager;
using CompactTranslationManager;
using LicenseManager;
using CompactSynchroManagerClient;
using CompactUpdateManager;
using static CompactJobManager.PhaseBase;
using CompactMessenger;
using OpenNETCF.Windows.Forms;
using System.Timers;
using ServiceLocation;

#endregion

namespace MobileProject
{
    /// <summary>
    /// Main form.
    /// </summary>
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable,
        IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, IUser, IInvokableForm, ITranslatable, ISignatureDetailsUser
    {
        #region INACTIVITY

        /// <summary>
        /// Stops the inactivity timer and sets _msgInactivityShown so the periodic tick does not
        /// open the dialog again. Once the user confirms, the callback returns to the menu unless
        /// the form forbids it, then restarts the timer.
        /// </summary>
        void ShowInactivityMsg()
        {
            Logger.In();
            StopInactivityTimer();
            _msgInactivityShown = true;
            ShowConfirmMsg("BigInactivity", SoundManager.Sound.INACTIVITY, delegate (DialogResult result)
            {
                PlaySound(SoundManager.Sound.YES);
                if (!_this.MustNotGoOnMenuWhenInactivity())
                {
                    _this.GoToMenu();
                }
                StartInactivityTimer();
            });
        }
        #endregion

        #region TIMER_JOB_MGR_GENERAL

        /// <summary>
        /// Runs on each general job-manager timer tick. The inactivity watch is reset whenever no
        /// message is needed or a job is defined, so inactivity is only counted while the current
        /// job is undefined. Exceptions are logged and swallowed so that one failing tick does not
        /// stop the timer.
        /// </summary>
        void JobManagerGeneralTimerTick()
        {
            Logger.In();
            try
            {
                ManageTime();
                if (InactivityMessageNotNeeded())
                {
                    _timeWatcherInactivity.Reset();
                }
                else if (!IsCurrentJobUndefined)
                {
                    _timeWatcherInactivity.Reset();
                }
                else if (InactivityTimerElapsed())
                {
                    // The reminder counter is zeroed only when the dialog first opens. While the
                    // dialog stays open, the counter keeps growing.
                    if (!_msgInactivityShown)
                    {
                        _counterInactivitySoundPlayed = 0;
                        ShowInactivityMsg();
                    }
                    // Each step moves the threshold 60 seconds further out. With MaxInactivityTime
                    // 300, the counter becomes 1 after 300 s (no sound), 2 after 360 s (sound) and
                    // 3 after 420 s (sound), giving a reminder every minute after the first.
                    if (_timeWatcherInactivity.Elapsed.TotalSeconds > JobMgrConfig.MaxInactivityTime + 60 * _counterInactivitySoundPlayed)
                    {
                        _counterInactivitySoundPlayed++;
                        if (_counterInactivitySoundPlayed > 1)
                        {
                            PlaySound(SoundManager.Sound.INACTIVITY);
                        }
                    }
                }
                // Runs on every tick, whichever inactivity branch was taken.
                ManageBadState();
            }
            catch (ThreadAbortException) { Logger.Debug("JobManagerGeneralTimerTick : thread aborted."); }
            catch (Exception ex) { Logger.Error("JobManagerGeneralTimerTick : " + ex.ToString()); }
            Logger.Out();
        }

        /// <summary>
        /// Formats the current phase's elapsed time as total hours, minutes and seconds, each
        /// padded to two digits, and passes it to the form together with the local time as HH:mm.
        /// </summary>
        void ManageTime()
        {
            Logger.In();
            TimeSpan jobTime = CurrentJobBase.CurrentPhase.TimeWatcher.Elapsed;
            // Days are folded into the hour count, so 1 day 2 h 5 min 7 s shows as "26:05:07", and
            // 3 h 4 min 9 s shows as "03:04:09". Hours of 100 or more print with no padding.
            string jobTimeDisplay =
                ((jobTime.Days * 24 + jobTime.Hours < 10) ? "0" : "") + (jobTime.Days * 24 + jobTime.Hours) + ":" +
                ((jobTime.Minutes < 10) ? "0" : "") + jobTime.Minutes + ":" +
                ((jobTime.Seconds < 10) ? "0" : "") + jobTime.Seconds;
            string dateTimeDisplay = TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("HH:mm");
            _this.SetTime(jobTimeDisplay, dateTimeDisplay);
        }

        #endregion TIMER_JOB_MGR_GENERAL

        #region STOPS_JOB_MAIN_MENU

        /// <summary>
        /// Starts a given job object. The empty type strings are unused when the job is not null,
        /// because the job's own type and first phase are used instead.
        /// </summary>
        void StartStopsJob(JobBase job, string msgCantStart)
        {
            Logger.In();
            StartStopsJob(job, string.Empty, string.Empty, msgCantStart);
            Logger.Out();
        }

        /// <summary>
        /// Starts a job known only by its type and phase strings, with no job object.
        /// </summary>
        protected void StartStopsJob(string jobTypeStr, string phaseTypeStr, string msgCantStart)
        {
            Logger.In();
            StartStopsJob(null, jobTypeStr, phaseTypeStr, msgCantStart);
            Logger.Out();
        }

        /// <summary>
        /// Two gates come first. The overridable CanStartStopsJob, and PhaseCanBeInterrupted, which
        /// shows its own refusal message. After those, the form decides from the current job's type
        /// whether a new stop job may start; if not, msgCantStart is shown.
        /// </summary>
        void StartStopsJob(JobBase job, string jobTypeStr, string phaseTypeStr, string msgCantStart)
        {
            Logger.In();
            if (CanStartStopsJob() && PhaseCanBeInterrupted())
            {
                if (_this.CanStartStopsJob(CurrentJobBase.Type))
                {
                    PlaySound(SoundManager.Sound.YES);
                    if (job != null)
                    {
                        // SelectedJobBase is set before launching because LaunchJobMainMenuDo
                        // reads it to tell planned jobs from unplanned ones. The job needs at
                        // least one phase, because its first phase is the one started.
                        SelectedJobBase = job;
                        LaunchJobMainMenu(job.Type, job.Phases[0].Type);
                    }
                    else
                    {
                        LaunchJobMainMenu(jobTypeStr, phaseTypeStr);
                    }
                }
                else
                {
                    ShowConfirmMsg(msgCantStart, SoundManager.Sound.INACTIVITY);
                    PlaySound(SoundManager.Sound.YES);
                }
            }
        }

        /// <summary>
        /// Extension point for derived forms. The default allows every start.
        /// </summary>
        protected virtual bool CanStartStopsJob()
        {
            Logger.In();
            return true;
        }

        /// <summary>
        /// Passes the unplanned unload job with its own refusal message code. The load variant
        /// below works the same way.
        /// </summary>
        protected void StartUnplannedUnload()
        {
            Logger.In();
            StartStopsJob(GetUnplannedUnloadJob(), "CantStartUnloading");
            Logger.Out();
        }

        protected void StartUnplannedLoad()
        {
            Logger.In();
            StartStopsJob(GetUnplannedLoadJob(), "CantStartLoading");
            Logger.Out();
        }

        /// <summary>
        /// Launch job menu
        /// </summary>
        /// <param name="jobTypeStr"></param>
        /// <param name="phaseTypeStr"></param>
        protected void LaunchJobMainMenu(string jobTypeStr, string phaseTypeStr)
        {
            // Same as the full overload with job-submodule navigation, a default JobCategory and
            // the suspend prompt enabled.
            Logger.In();
            LaunchJobMainMenu(true, jobTypeStr, phaseTypeStr, new JobCategory(), true);
            Logger.Out();
        }

        /// <summary>
        /// Launch job menu with or without message for suspending current job
        /// </summary>
        /// <param name="jobTypeStr"></param>
        /// <param name="phaseTypeStr"></param>
        /// <param name="showSuspendMsg"></param>
        protected void LaunchJobMainMenu(string jobTypeStr, string phaseTypeStr, bool showSuspendMsg)
        {
            // Lets callers skip the suspend prompt while keeping the other defaults.
            Logger.In();
            LaunchJobMainMenu(true, jobTypeStr, phaseTypeStr, new JobCategory(), showSuspendMsg);
            Logger.Out();
        }

        /// <summary>
        /// Launch job menu with or without going to job submodule when done
        /// </summary>
        /// <param name="goToJobSubmodule"></param>
        /// <param name="jobTypeStr"></param>
        /// <param name="phaseTypeStr"></param>
        /// <param name="jobCategory"></param>
        /// <param name="showSuspendMsg"></param>
        void LaunchJobMainMenu(bool goToJobSubmodule, string jobTypeStr, string phaseTypeStr,
            JobCategory jobCategory, bool showSuspendMsg)
        {
            // Inactivity tracking is stopped and its message flag cleared before any launch, so
            // the general tick can show the inactivity dialog again later.
            Logger.In();
            StopInactivityTimer();
            _msgInactivityShown = false;
            // The suspend question is asked only when a job is already defined. Any answer other
            // than No goes on with the launch, including a closed dialog.
            if (!IsCurrentJobUndefined & showSuspendMsg)
            {
                ShowYesNoMsg("SuspendCurrentJob", SoundManager.Sound.INACTIVITY, delegate (DialogResult result)
                {
                    PlaySound(SoundManager.Sound.YES);
                    if (result != DialogResult.No)
                    {
                        LaunchJobMainMenuDo(goToJobSubmodule, jobTypeStr, phaseTypeStr, jobCategory, showSuspendMsg);
                    }
                });
            }
            else
            {
                LaunchJobMainMenuDo(goToJobSubmodule, jobTypeStr, phaseTypeStr, jobCategory, showSuspendMsg);
            }
            Logger.Out();
        }

        void LaunchJobMainMenuDo(bool goToJobSubmodule, string jobTypeStr, string phaseTypeStr,
            JobCategory jobCategory, bool showSuspendMsg)
        {
            Logger.In();

            #region JOB

            // A false result from IsStopsJob leads into the block just below, which works from
            // SelectedJobBase. A true result goes to the custom hook and then to a plain launch by
            // type.
            if (!_this.IsStopsJob(jobTypeStr))
            #endregion JOB

            #region STOPS_JOB
            {
                // When the one-shot _undefinedToDefined flag is set, the selected job is turned
                // from undefined to defined in the given phase instead of being launched. The flag
                // is cleared right after so the next launch takes the normal path.
                if (_undefinedToDefined)
                {
                    JobMgr.UndefinedToDefined(SelectedJobBase, phaseTypeStr);
                    _undefinedToDefined = false;

                    if (goToJobSubmodule)
                    {
                        _this.GoToJobSubmodule();
                    }
                }
                else if ((SelectedJobBase.IsPlanned && JobMgr.LaunchJob(SelectedJobBase, phaseTypeStr, jobCategory))
                    || (!SelectedJobBase.IsPlanned && JobMgr.LaunchJob(jobTypeStr, phaseTypeStr)))
                {
                    if (goToJobSubmodule)
                    {
                        _this.GoToJobSubmodule();
                    }
                }
                else
                {
                    Logger.Debug("LaunchJobMainMenu : problem Launch planned job");
                }
            }
            else if (!_this.CustomLaunchStopsJobMainMenu(goToJobSubmodule, jobTypeStr, phaseTypeStr))
            {
                if (JobMgr.LaunchJob(jobTypeStr, phaseTypeStr))
                {
                    ManageSleepingMode(IsSleepingMode());
                    if (goToJobSubmodule)
                    {
                        _this.GoToJobSubmodule();
                    }
                }
                else
                {
                    Logger.Error("LaunchJobMainMenu : problem Launch unplanned job");
                }
            }
            #endregion STOPS_JOB

        }
        #endregion STOPS_JOB_MAIN_MENU
        #region NEXT_AND_CANCEL_PHASE

        /// <summary>
        /// Go to next phase
        /// </summary>
        /// <param name="firstPhase"></param>
        /// <param name="alreadyThere"></param>
        protected void ToNextPhase(bool firstPhase = true, bool alreadyThere = false, bool askUser = true)
        {
            // Picks the next phase and starts it. For the first phase, the user may be asked
            // whether to go straight to loading or unloading or to wait. Later phases take the
            // default next phase with no question.
            Logger.In();
            _prefixedLogger.Debug($"ToNextPhase1 : IN : {firstPhase}, {alreadyThere}, {askUser}");

            bool isLoadphase = CurrentJobIsLoadJob();
            _this.SetLastJobSubmodule(firstPhase);

            string nextPhaseToStart = string.Empty;

            if (firstPhase)
            {
                DialogResult result = DialogResult.OK;
                if (!alreadyThere && askUser)
                {
                    // The question is about loading or unloading depending on the current job. A
                    // non-empty custom message from the overridable hook replaces it.
                    string msg = isLoadphase ? "msgLoadOrWaiting" : "msgUnloadOrWaiting";
                    string customMsg = GetCustomToNextPhaseMessage();
                    if (customMsg != string.Empty)
                    {
                        msg = customMsg;
                    }
                    // The dialog is asynchronous, so the phase choice and the call to the string
                    // overload happen inside the callback. The early return stops the code below
                    // from starting a phase a second time.
                    ShowYesNoMsg(msg, SoundManager.Sound.INACTIVITY, delegate (DialogResult result2)
                    {
                        if (result2 == DialogResult.Yes)
                        {
                            nextPhaseToStart = GetNextPhaseToStart(firstPhase);
                        }
                        else if (result2 == DialogResult.No)
                        {
                            nextPhaseToStart = GetNextPhaseToStart(firstPhase, false);
                        }
                        PlaySound(SoundManager.Sound.YES);
                        ToNextPhase(nextPhaseToStart);
                    });
                    return;// we need to wait for user input
                }
                else if (alreadyThere)
                {
                    result = DialogResult.Yes;
                }
                else
                {
                    result = DialogResult.No;
                }
                if (result == DialogResult.Yes)
                {
                    nextPhaseToStart = GetNextPhaseToStart(firstPhase);
                }
                else if (result == DialogResult.No)
                {
                    nextPhaseToStart = GetNextPhaseToStart(firstPhase, false);
                }
            }
            else
            {
                nextPhaseToStart = GetNextPhaseToStart(firstPhase);
            }
            PlaySound(SoundManager.Sound.YES);
            ToNextPhase(nextPhaseToStart);
        }

        /// <summary>
        /// Extension point for the first-phase question. An empty string keeps the load or unload
        /// message.
        /// </summary>
        protected virtual string GetCustomToNextPhaseMessage()
        {
            Logger.In();
            return string.Empty;
        }

        /// <summary>
        /// Go to next phase
        /// </summary>
        protected void ToNextPhase(string nextPhasStr, bool doGoToJobSubmodule = true)
        {
            // Starts the named phase, deciding whether its start time should be moved back to when
            // the vehicle actually changed state. Position and phase states are compared through
            // their enum names, so matching names count as the same state.
            Logger.In();
            _prefixedLogger.Debug($"ToNextPhase : {nextPhasStr}");
            // Copied to a local once so every test below sees the same value even if the field
            // changes meanwhile.
            PositionMgr.PositionState currentPositionState = _currentPositionState;
            if (currentPositionState != PositionMgr.PositionState.UNKNOWN)
            {
                _prefixedLogger.Debug("ToNextPhase : branch 1");
                // Any state other than DRIVING is logged as STOPPED.
                Logger.DebugLocal("ToNextPhase() : if (currentPositionState != PositionMgr.PositionState.UNKNOWN) currentPositionState : " +
                    (currentPositionState == PositionMgr.PositionState.DRIVING ? "DRIVING" : "STOPPED"));
                // Phase states come from the mobile database by phase type, for both the current
                // phase and the next one.
                PhaseBase.State currentPhaseState = (PhaseBase.State)_dbMobile.GetPhaseState(CurrentJobBase.CurrentPhase.Type);
                PhaseBase.State nextPhaseState = (PhaseBase.State)_dbMobile.GetPhaseState(nextPhasStr);

                // When the next phase's state is new and already matches the vehicle's position,
                // the phase began in the past. Its start is offset by the seconds since the later
                // of the last state-change event and the current phase's start.
                if (currentPhaseState != nextPhaseState && nextPhaseState.ToString() == currentPositionState.ToString()) // Case of transition driving stop, do not add an offset
                {
                    _prefixedLogger.Debug("ToNextPhase : branch 1.1");
                    // Example: the last state change 90 s ago is later than the phase start, so
                    // the offset is 90 and is used for both the timestamp and the time watcher.
                    TimeSpan elapsedTime = TimeZoneHelper.TimeZoneHelper.DateTimeNow().Subtract(_lastTimeChangedStateEvent > CurrentJobBase.CurrentPhase.CurrentFromTo.From.Date ? _lastTimeChangedStateEvent : CurrentJobBase.CurrentPhase.CurrentFromTo.From.Date);
                    // A reference time in the future would give a negative span, which would wrap
                    // when cast to uint, so it is clamped to zero.
                    if (elapsedTime.TotalSeconds < 0)
                        elapsedTime = new TimeSpan();
                    uint offsetTimeStamp = (uint)elapsedTime.TotalSeconds;
                    uint offsetTimeWatcher = offsetTimeStamp;
                    JobMgr.StartNextPhase(nextPhasStr, offsetTimeStamp, offsetTimeWatcher);
                }
                else if (nextPhaseState.ToString() != currentPositionState.ToString())
                {
                    _prefixedLogger.Debug($"ToNextPhase : branch 1.2 {nextPhasStr}");
                    JobMgr.StartNextPhase(nextPhasStr);
                }
                else if (currentPhaseState == nextPhaseState)
                {
                    _prefixedLogger.Debug($"ToNextPhase : branch 1.3 {nextPhasStr}");
                    JobMgr.StartNextPhase(nextPhasStr);
                }
            }
            else
            {
                _prefixedLogger.Debug($"ToNextPhase : branch 2{nextPhasStr}");
                Logger.DebugLocal("ToNextPhase() : else principal : currentPositionState : " +
                    (currentPositionState == PositionMgr.PositionState.DRIVING ? "DRIVING" : "STOPPED"));
                // With no known position there is nothing to line the start up with, so no offset
                // is used.
                JobMgr.StartNextPhase(nextPhasStr);
            }
            if (doGoToJobSubmodule)
            {
                _prefixedLogger.Debug($"ToNextPhase : GoToJobSubmodule");
                _this.GoToJobSubmodule();
            }
            Logger.Out();
        }

        /// <summary>
        /// Cancel phase and go to given phase
        /// </summary>
        /// <param name="phaseTypeStr"></param>
        protected void CancelPhaseAndGoTo(string phaseTypeStr)
        {
            // After the job manager moves back to the given phase, _isBack is set unless the last
            // waiting-phase submodule was the problem screen. The job submodule is then shown in
            // either case.
            Logger.In();
            JobMgr.CancelPhaseAndGoTo(phaseTypeStr);
            if (!_this.LastWaitingPhaseJobSubmoduleIsProblem())
            {
                _isBack = true;
            }
            _this.GoToJobSubmodule();
            Logger.Out();
        }

        /// <summary>
        /// Return true if the current phase is defined and can be interrupted.
        /// </summary>
        /// <returns></returns>
        protected bool PhaseCanBeInterrupted()
        {
            // A job counts as not interruptible when it is defined and its current phase forbids
            // interruption, or when the form is in a bad state. The refusal message is shown here,
            // so callers only need to stop.
            Logger.In();
            bool canBeInterrupted = true;
            if (((!Undefined) && (!CurrentJobBase.CurrentPhase.CanBeInterrupted)) || BadState)
            {
                canBeInterrupted = false;
                ShowConfirmMsg("PhaseCantBeInterrupted", SoundManager.Sound.INACTIVITY);
                PlaySound(SoundManager.Sound.YES);
            }
            return canBeInterrupted;
        }
        #endregion NEXT_AND_CANCEL_PHASE

        #region JobManager EVENTS

        #region JOB_CHANGED
        /// <summary>
        /// Job-manager events may arrive off the UI thread. The handling is queued onto the main
        /// thread without waiting, so the event source is not blocked by dialogs or saving.
        /// </summary>
        private void JobChanged(object sender, JobEventArgs e)
        {
            Logger.In();
            Utility.BeginInvokeOnMainThread(delegate ()
            {
                ManageJobChanged(e.Job);
            });
            Logger.Out();
        }

        /// <summary>
        /// The wait notification covers the whole handling. The job is saved in every case, after
        /// either the done path or the change path.
        /// </summary>
        void ManageJobChanged(JobBase currentJob)
        {
            Logger.In();

            ShowNotifWait();

            // A job that is done, or one flagged to stay in planning, is treated as finished rather
            // than as a simple change. The flag is cleared once it has been used.
            if (_jobStayInPlanning || currentJob.Status == JobBase.StatusCode.Done)
            {
                JobDone(currentJob, _jobStayInPlanning);
                _jobStayInPlanning = false;
            }
            else
            {
                OnJobChanged(currentJob);
            }

            SaveCurrentJob(currentJob);
            HideNotifWait();

            Logger.Out();
        }
        void OnJobChanged(JobBase job)
        {
            Logger.In();
            SendJobChanged(job);
            Logger.Out();
        }

        /// <summary>
        /// Reports a job change to the server right away. The parameters are positional, so their
        /// order must stay as the receiving side expects. The suspended job id is -1 when there is
        /// none, and the moment info and its played-on time come from the job manager.
        /// </summary>
        void SendJobChanged(JobBase job)
        {
            Logger.In();
            String causeCode = GetDefaultDriverStatus(job);
            DateTime playedOn;
            MomentInfo momentInfo = JobMgr.GetMomentInfo(out playedOn);
            object[] parameters = new object[]
            {job.Id,job.Name,job.CurrentPhase.Type,job.Date,
                JobBase.StatusCodeToString(job.Status),
                job.StatusDate,
                DriverId,
                causeCode,// 8
                job.CurrentPhase.CurrentFromTo.From.Date,
                HasSuspendedJob?LastSuspendedJobBase.Id:-1,
                job.IsPlanned,
                (object[]) momentInfo.ToObjectTable(),
                VehicleId, TrailerId,
                GetCustomJobChangedParameters(job), job.Type,
                PlanningId, false, playedOn };

            // Sent immediately through the connection manager as synchronisation data under the
            // job-status category and the form's job synchronisation name.
            ConnectionMgr.GetConnectionMgr().SendMessageNow(
                GetDbSynchroDataMsg(_jobStatusChangedCategoryName, parameters,
                _this.GetJobSynchroName()));
        }

        /// <summary>
        /// Lets derived forms add values at a fixed slot of the job-changed message. The default is
        /// an empty array.
        /// </summary>
        protected virtual object[] GetCustomJobChangedParameters(JobBase job)
        {
            return new object[0];
        }
        #endregion

        #region JOB_DONE

        /// <summary>
        /// Finish phase and show job done message or send job done
        /// </summary>
        protected void FinishPhase()
        {
            // The FinishPhase and FinishJob overloads fill in defaults and forward to the full
            // versions: signature not yet done, the finish message shown, and no callback.
            FinishPhase(true);
        }

        /// <summary>
        /// Finish phase and send job done or show job done message.
        /// </summary>
        /// <param name="showFinishMsg">Specifie if the finish job message must appear</param>
        protected void FinishPhase(bool showFinishMsg)
        {
            FinishPhase(false, showFinishMsg);
        }

        /// <summary>
        /// Finish phase and send job done or show job done message.
        /// </summary>
        /// <param name="signatureDone">Specifie if the signature was made</param>
        /// <param name="showFinishMsg">Specifie if the finish job message must appear</param>
        protected void FinishPhase(bool signatureDone, bool showFinishMsg)
        {
            FinishPhase(signatureDone, showFinishMsg, (System.Action<bool>)null);
        }

        /// <summary>
        /// Finish phase and show job done message or send job done
        /// </summary>
        /// <param name="OnFinishedCallback">On Finis</param>
        protected void FinishPhase(System.Action<bool> OnFinishedCallback)
        {
            FinishPhase(true, OnFinishedCallback);
        }

        /// <summary>
        /// Finish phase and send job done or show job done message.
        /// </summary>
        /// <param name="showFinishMsg">Specifie if the finish job message must appear</param>
        protected void FinishPhase(bool showFinishMsg, System.Action<bool> OnFinishedCallback)
        {
            FinishPhase(false, showFinishMsg, OnFinishedCallback);
        }

        /// <summary>
        /// Finish phase and send job done or show job done message.
        /// </summary>
        /// <param name="showFinishMsg">Specifie if the finish job message must appear</param>
        protected void FinishPhase(bool signatureDone, bool showFinishMsg, System.Action<bool> OnFinishedCallback)
        {
            // When a signature is still needed and no blocking anomaly exists, the signature step
            // comes first. When the job wants its done panel, that panel comes next. In both cases
            // the callback gets false because the job is not finished yet. A blocking anomaly
            // skips both steps and goes directly to finishing the job.
            if (!signatureDone && NeedSignature && !_isThereBlockingAnomaly)
            {
                PhaseActivityDone(true, false);
                if (OnFinishedCallback != null)
                {
                    OnFinishedCallback(false);
                }
                return;
            }
            else if (!_isThereBlockingAnomaly && CurrentJobBase.ShowPanelDone)
            {
                PhaseActivityDone(false, true);
                if (OnFinishedCallback != null)
                {
                    OnFinishedCallback(false);
                }
                return;
            }
            else
            {
                _prefixedLogger.Debug($"FinishPhase running into FinishJob with current job type : {CurrentJobBase?.Type}");
                FinishJob(showFinishMsg, OnFinishedCallback);
            }
        }

        /// <summary>
        /// Finish job and show "finish job" message
        /// </summary>
        protected void FinishJob()
        {
            FinishJob(true);
        }

        /// <summary>
        /// Finish the current and async the DinishJob
        /// </summary>
        /// <param name="showFinishMsg"></param>
        protected void FinishJob(bool showFinishMsg)
        {
            FinishJob(showFinishMsg, null);
        }

        /// <summary>
        /// Finish job and show "finish job" message
        /// </summary>
        protected void FinishJob(System.Action<bool> OnFinishedCallback)
        {
            FinishJob(true, OnFinishedCallback);
        }

        void CancelJobMsg(Action<DialogResult> onUserAnswer)
        {
            // Asks the user to confirm cancelling the job and passes the answer to the callback.
            ShowYesNoMsg("CancelJob", SoundManager.Sound.INACTIVITY, onUserAnswer);
        }

        /// <summary>
        /// Picks the confirmation text: a blocking anomaly takes priority over a partial delivery,
        /// and otherwise the plain finish message is used. The callback always receives two
        /// answers.
        /// </summary>
        void FinishJobMsg(Action<DialogResult, DialogResult> onUserAnswer)
        {
            string msgCode = "FinishJob";
            if (_isThereBlockingAnomaly)
            {
                msgCode = "FinishJobBlockingAnomaly";
            }
            else if (_isPartialDelivery)
            {
                msgCode = "FinishPartialDelivery";
            }
            ShowYesNoMsg(msgCode, SoundManager.Sound.INACTIVITY, delegate (DialogResult result)
            {
                PlaySound(SoundManager.Sound.YES);
                // A second question, whether the job should stay in planning, is asked only after
                // a Yes on a blocking anomaly that is not a wrong-garbage anomaly, when the
                // feature is enabled and the job is planned. Otherwise the second answer is None.
                if (_isThereBlockingAnomaly && _anoType != AnomalyType.JOB_WRONG_GARBAGE
                    && result.Equals(DialogResult.Yes) && JobMgrConfig.JobStayInPlanningEnabled
                    && CurrentJobBase.IsPlanned)
                {
                    ShowYesNoMsg("JobStayInPlanning", SoundManager.Sound.INACTIVITY,
                    delegate (DialogResult result2)
                    {
                        PlaySound(SoundManager.Sound.YES);
                        onUserAnswer(result, result2);
                    });
                }
                else
                {
                    onUserAnswer(result, DialogResult.None);
                }
            });
        }

        /// <summary>
        /// Sleeping mode is switched off while finishing. FinishJobDo turns it back on if the user
        /// declines. The callback receives FinishJobDo's success flag.
        /// </summary>
        protected void FinishJob(bool showFinishMsg, System.Action<bool> OnFinishedCallback)
        {
            ManageSleepingMode(false);
            System.Action<DialogResult, DialogResult> finishJob = delegate (DialogResult result1, DialogResult result2)
            {
                bool success = FinishJobDo(result1, result2);
                if (OnFinishedCallback != null)
                {
                    OnFinishedCallback(success);
                }
            };
            if (showFinishMsg)
            {
                FinishJobMsg(finishJob);
            }
            else
            {
                _prefixedLogger.Debug($"FinishJob with current job type {CurrentJobBase?.Type} from thread {Thread.CurrentThread.ManagedThreadId}");
                // With no message, the finish runs on the main thread as if the user had answered
                // Yes to finishing and No to staying in planning.
                Utility.InvokeOnMainThread(() =>
                {
                    _prefixedLogger.Debug($"Invofking finishJob on main thread : {Thread.CurrentThread.ManagedThreadId}");
                    finishJob(DialogResult.Yes, DialogResult.No);
                });
            }
            Logger.Out();
        }

        /// <summary>
        /// Returns true when the current job was finished, and false when the user declined. The
        /// job state is captured before finishing so EndJobBase gets the state from before the job
        /// manager changes it.
        /// </summary>
        protected bool FinishJobDo(DialogResult finishMsgResult, DialogResult stayMsgRessult)
        {
            Logger.In();
            JobState jobState = GetJobState(CurrentJobBase);
            if (finishMsgResult == DialogResult.Yes)
            {
                #region BLOCKING_ANOMALY
                if (_isThereBlockingAnomaly)
                {
                    TextBox textBoxProblem = _this.GetTextBoxProblem();

                    // These are the same conditions that decide whether FinishJobMsg asks its
                    // second question, plus a Yes to it. _jobStayInPlanning is read later by
                    // ManageJobChanged, which then treats the job as done and clears the flag.
                    if (_anoType != AnomalyType.JOB_WRONG_GARBAGE && JobMgrConfig.JobStayInPlanningEnabled &&
                        CurrentJobBase.IsPlanned && stayMsgRessult == DialogResult.Yes)
                    {
                        _jobStayInPlanning = true;
                        jobState.JobStayInPlanning = true;
                    }
                    // Finishes with the selected problem code and the text from the problem box.
                    JobMgr.FinishCurrentJob(_selectedProblemElt.Code, textBoxProblem.Text, _jobStayInPlanning);
                }
                #endregion
                #region PARTIAL_DELIVERY
                else if (_isPartialDelivery)
                {
                    // Finishes with the shared anomaly code, the total parcel count and the XML
                    // description from the anomaly list.
                    Int32 nbTotalColis = _anomalyList.GetTotalParcels();
                    string xmlDescritpion = _anomalyList.GetXmlDescription();
                    JobMgr.FinishCurrentJob(_multiAnomaliesCode, nbTotalColis, xmlDescritpion);
                }
                #endregion
                else if (!CustomFinishJob())
                {
                    JobMgr.FinishCurrentJob();
                }

                AssignCurrentStateToUndefinedJob();
                if (!CurrentJobBase.IsPlanned)
                {
                    _this.OnNoSuspendedJobRecovered();
                }
                EndJobBase(jobState);
                return true;
            }
            else
            {
                // From here on only a declined finish runs: the pending anomaly or
                // partial-delivery flag is cleared so the next finish asks a normal question.
                PlaySound(SoundManager.Sound.YES);
            }
            if (_isThereBlockingAnomaly)
            {
                _isThereBlockingAnomaly = false;
                _blockingAnomalyDate = DateTime.MinValue;
            }
            else if (_isPartialDelivery)
            {
                _isPartialDelivery = false;
            }
            // Restores sleeping mode that FinishJob switched off, if the form is still meant to be
            // in it.
            if (IsSleepingMode())
            { ManageSleepingMode(true); }
            return false;
        }

        /// <summary>
        /// Extension point for finishing a job. Returning false leaves the default finish in place.
        /// </summary>
        protected virtual bool CustomFinishJob()
        {
            Logger.In();
            return false;
        }

        #endregion JOB_DONE
        #region JOB_DONE

        /// <summary>
        /// Do the job done
        /// </summary>
        /// <param name="job"></param>
        void JobDone(JobBase job, bool jobStayInPlanning)
        {
            // Runs the done hook, sends the job done with the planned-job removal argument set to
            // the inverse of jobStayInPlanning, and then resets the per-job variables, in that
            // order.
            Logger.In();
            OnJobDone(job, jobStayInPlanning);
            SendJobDoneAndRemovePlannedJob(job, !jobStayInPlanning);
            ResetJobGlobalVariables(job);
            Logger.Out();
        }

        /// <summary>
        /// Shorthand for the done hook with stay-in-planning off.
        /// </summary>
        private void OnJobDone(JobBase job)
        {
            Logger.In();
            OnJobDone(job, false);
            Logger.Out();
        }

        #endregion JOB_DONE

        #endregion JobManager EVENTS

    }
}
