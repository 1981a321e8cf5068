/*
 * Routes the handheld's menu commands and screen buttons to phase changes, chosen by the current
 * module, submodule and job type. It also fills the undefined-reason list from two job-type lists,
 * hands out form controls to shared list code, and prepares each job screen on entry. Several
 * methods share form state: `_isBack` makes re-entered screens keep their timers and details,
 * `_undefinedToDefined` is set by `GetPhaseTypeToStartFromUndefined` and cleared by
 * `CustomLaunchStopsJobMainMenu`, and `LastWaitingPhaseJobSubmodule` is written by the problem and
 * waiting screens. `InitDrivingJobs` and `InitStoppedJobs` must run before the undefined-reason
 * lists are built, or those lists get no job-type entries. `ExitLoadingWarehouseActivity` reads
 * the module that `SetupCustomModules` creates.
 */
using System;
using CompactUtilities;
using CompactLogManager;
using CompactModuleManager;
using CompactThreadHandler;
using CompactJobManager;
using JobLib;
using System.Collections.Generic;
using Xamarin.Forms;
using CrossPlatformModule.Utils.JsApi;
using XPFCore;

namespace MobileProject
{
    public partial class MainForm : MainFormBase
    {
        #region Xamarin menu commands

        /// <summary>
        /// Only the Job module handles the stop command, by going to the stops screen. In Main,
        /// every submodule reaches the inner default and plays the error sound, as does any other
        /// module.
        /// </summary>
        public void OnStopCommand()
        {
            CompactLogManager.Logger.In(this, "OnStopCommand");

            switch (_currentModule)
            {
                case Module.Main:
                    switch (_currentMainSubmodule)
                    {
                        default:
                            PlaySound(CompactUtilities.SoundManager.Sound.Error);
                            break;
                    }
                    break;
                case Module.Job:
                    GoToStops();
                    break;
                default:
                    PlaySound(CompactUtilities.SoundManager.Sound.Error);
                    break;
            }
        }

        /// <summary>
        /// No module handles the problem command. Main falls to its inner default and every other
        /// module to the outer default, so each path ends in the error sound.
        /// </summary>
        public void OnProblemCommand()
        {
            CompactLogManager.Logger.In(this, "OnProblemCommand");

            switch (_currentModule)
            {
                case Module.Main:
                    switch (_currentMainSubmodule)
                    {
                        default:
                            PlaySound(CompactUtilities.SoundManager.Sound.Error);
                            break;
                    }
                    break;
                default:
                    PlaySound(CompactUtilities.SoundManager.Sound.Error);
                    break;
            }
        }

        #endregion Xamarin Menu Commands

        #region user defined button click methods

        /// <summary>
        /// For the two warehouse job types, cancels the current phase and moves to the load/unload
        /// waiting phase. Any other job type is only logged, and the screen stays where it is.
        /// </summary>
        public void OnActivityProblem()
        {
            CompactLogManager.Logger.In(this, "OnActivityProblem");

            // This is set before the job type is checked, so it changes even when the switch below
            // handles nothing.
            LastWaitingPhaseJobSubmodule = JobSubmodule.Problem;

            switch (CurrentJobType)
            {
                case Job.JobType.LOADING_WAREHOUSE:
                case Job.JobType.UNLOADING_WAREHOUSE:
                    CancelPhaseAndGoTo(Phase.PhaseType.WAITLOADUNLOAD);
                    break;
                default:
                    CompactLogManager.Logger.Error("CancelPhaseActivity() : provided job type '" + CurrentJob.Type + "' is not yet managed!");
                    break;
            }
            CompactLogManager.Logger.Out(this, "OnActivityProblem");
        }

        /// <summary>
        /// Warehouse jobs are aborted whole. Other jobs step back according to the last job
        /// submodule shown. A phase-1 submodule (loading or unloading) returns to DRIVE, and a
        /// phase-2 submodule returns to WAITLOADUNLOAD. Any other submodule is only logged and
        /// nothing moves.
        /// </summary>
        public void OnAbortPhaseActivity()
        {
            CompactLogManager.Logger.In(this, "OnAbortPhaseActivity");

            if (CurrentJobType == Job.JobType.LOADING_WAREHOUSE
                || CurrentJobType == Job.JobType.UNLOADING_WAREHOUSE)
            {
                AbortJob();
            }
            else
            {
                switch (LastJobSubmodule)
                {
                    case JobSubmodule.LoadingPh1:
                    case JobSubmodule.UnloadingPh1:
                        CancelPhaseAndGoTo(Phase.PhaseType.DRIVE);
                        break;
                    case JobSubmodule.LoadingPh2:
                    case JobSubmodule.UnloadingPh2:
                        CancelPhaseAndGoTo(Phase.PhaseType.WAITLOADUNLOAD);
                        break;
                    default:
                        CompactLogManager.Logger.Error("OnAbortPhaseActivityDone() : LastJobSubmodule : " + LastJobSubmodule);
                        break;
                }
            }
            CompactLogManager.Logger.Out(this, "OnAbortPhaseActivity");
        }

        /// <summary>
        /// Job types other than the two warehouse types are only logged, leaving the problem screen
        /// in place.
        /// </summary>
        public void OnAbortProblem()
        {
            CompactLogManager.Logger.In(this, "OnAbortProblem");

            switch (CurrentJobType)
            {
                // Leaving the problem screen without reporting sends a warehouse job back to
                // its activity.
                case Job.JobType.LOADING_WAREHOUSE:
                    CancelPhaseAndGoTo(Phase.PhaseType.LOADING_WAREHOUSE);
                    break;
                case Job.JobType.UNLOADING_WAREHOUSE:
                    CancelPhaseAndGoTo(Phase.PhaseType.UNLOADING_WAREHOUSE);
                    break;
                default:
                    CompactLogManager.Logger.Error("OnAbortProblem() : provided job type '" + CurrentJob.Type + "' is not yet managed!");
                    break;
            }
            CompactLogManager.Logger.Out(this, "OnAbortProblem");
        }
        #endregion user defined button click methods

        #region Basic Job treatments

        /// <summary>
        /// Called with the state of a job that has just finished. If that job was executed, not
        /// cancelled and planned, the next job of the current trip is selected and its planning
        /// details are opened. That path returns early, so the closing log line is skipped.
        /// Otherwise the screen is chosen below.
        /// </summary>
        public void EndJob(JobState finishedJobState)
        {
            CompactLogManager.Logger.In(this, "EndJob");

            ProjectJobState endedJob = finishedJobState.CustomJobState as ProjectJobState;

            if (endedJob.Job.Executed && !endedJob.Job.Cancelled && endedJob.Job.IsPlanned)
            {
                // A null current trip, or a trip with no next job, falls through to the screen
                // choice below instead of chaining.
                List<Trip> trips = GetTripsByCode();
                Trip currentTrip = GetCurrentTrip(trips);

                if (currentTrip != null)
                {
                    JobBase nextJob = GetNextJob(currentTrip);

                    if (nextJob != null)
                    {
                        SelectedJobBase = nextJob;
                        DetailsPlanningDone();
                        return;
                    }
                }
            }

            // The planning screen opens only when the base is undefined and at least one planned
            // job remains. For example, undefined with zero planned jobs goes to the job
            // submodule.
            if (base.Undefined
                && base.PlannedJobs.Count > 0)
            {
                GoToPlanningScreen();
            }
            else
            {
                GoToJobSubmodule();
            }
            CompactLogManager.Logger.Out(this, "EndJob");
        }

        /// <summary>
        /// Acts only for DRIVETOQG and OTHER, and only while `_undefinedToDefined` is set. In that
        /// case the job manager turns the undefined job into an unplanned one, using the job and
        /// phase type strings, and the method returns true. In every other case it returns false
        /// without side effects, so the caller knows nothing was launched.
        /// </summary>
        private bool CustomLaunchStopsJobMainMenu(bool goToJobSubmodule, Job.JobType jobType, Phase.PhaseType phaseType)
        {
            CompactLogManager.Logger.In(this, "CustomLaunchStopsJobMainMenu");

            bool jobLaunched = false;

            switch (jobType)
            {
                case Job.JobType.DRIVETOQG:
                case Job.JobType.OTHER:
                    // `_undefinedToDefined` is raised by `GetPhaseTypeToStartFromUndefined` for
                    // LOAD and UNLOAD. It stays set until this branch runs.
                    if (_undefinedToDefined)
                    {
                        _jobMgr.UndefinedToUnplanned(Job.TypeToString(jobType), Phase.TypeToString(phaseType));
                        // Clearing the flag straight after the conversion makes it one-shot: a
                        // second call with the same types returns false.
                        _undefinedToDefined = false;

                        if (goToJobSubmodule)
                        {
                            GoToJobSubmodule();
                        }
                        jobLaunched = true;
                    }
                    break;
            }
            return jobLaunched;
        }

        /// <summary>
        /// The order of these additions is the order in which driving reasons are listed by
        /// `AddDrivingUndefinedReasons`.
        /// </summary>
        public void InitDrivingJobs()
        {
            CompactLogManager.Logger.In(this, "InitDrivingJobs");
            _drivingJobs.Add(Job.JobType.LOAD);
            _drivingJobs.Add(Job.JobType.UNLOAD);
            _drivingJobs.Add(Job.JobType.DRIVETOQG);
            _drivingJobs.Add(Job.JobType.OTHER);
            CompactLogManager.Logger.Out(this, "InitDrivingJobs");
        }

        /// <summary>
        /// The order of these ten types is the order of the stopped reasons in
        /// `AddStoppedUndefinedReasons`. They come after any entries for the suspended job.
        /// </summary>
        public void InitStoppedJobs()
        {
            CompactLogManager.Logger.In(this, "InitStoppedJobs");
            _stoppedJobs.Add(Job.JobType.TANKUP);
            _stoppedJobs.Add(Job.JobType.WAIT);
            _stoppedJobs.Add(Job.JobType.REST);
            _stoppedJobs.Add(Job.JobType.SLEEP);
            _stoppedJobs.Add(Job.JobType.LOADQG);
            _stoppedJobs.Add(Job.JobType.GARAGEQG);
            _stoppedJobs.Add(Job.JobType.COUPLING);
            _stoppedJobs.Add(Job.JobType.UNCOUPLING); 
            _stoppedJobs.Add(Job.JobType.POLICECUSTOMS);
            _stoppedJobs.Add(Job.JobType.CHECKLIST);
        }

        /// <summary>
        /// Writes the elapsed and clock time into the label pair belonging to the current job
        /// submodule. Six submodules have their labels on this form. Unlisted submodules are looked
        /// up as modules, and the values are forwarded when that module is timed.
        /// </summary>
        public void SetTime(string elapsed, string time)
        {
            CompactLogManager.Logger.In(this, "SetTime");

            switch (_currentJobSubmodule)
            {
                case JobSubmodule.Undefined:
                    lUndefinedTimer.Text = elapsed;
                    lUndefinedTime.Text = time;
                    break;
                case JobSubmodule.LoadingPh1:
                    lLoadingPh1Timer.Text = elapsed;
                    lLoadingPh1Time.Text = time;
                    break;
                case JobSubmodule.LoadingPh2:
                    lLoadingPh2Timer.Text = elapsed;
                    lLoadingPh2Time.Text = time;
                    break;
                case JobSubmodule.UnloadingPh1:
                    lUnloadingPh1Timer.Text = elapsed;
                    lUnloadingPh1Time.Text = time;
                    break;
                case JobSubmodule.UnloadingPh2:
                    lUnloadingPh2Timer.Text = elapsed;
                    lUnloadingPh2Time.Text = time;
                    break;
                case JobSubmodule.CancelDriving:
                    lCancelDrivingTimer.Text = elapsed;
                    lCancelDrivingTime.Text = time;
                    break;
                // These screens show no timer, so the tick is dropped.
                case JobSubmodule.WaitingReason:
                case JobSubmodule.TankingUp:
                case JobSubmodule.JobDone:
                    break;
                default:
                    // `as` yields null when the submodule object does not implement
                    // `ITimedModule`, so untimed screens are skipped without error.
                    ITimedModule timedModule = GetJobSubmodule(_currentJobSubmodule) as ITimedModule;

                    if (timedModule != null)
                    {
                        timedModule.SetTime(elapsed, time);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true for Main/Scan and for every Job submodule except the four listed. It
        /// returns false everywhere else, including the Options and Messages modules. For example,
        /// Job/LoadingPh1 gives true and Job/JobDone gives false.
        /// </summary>
        public bool CustomInactivityMessageNotNeeded()
        {
            CompactLogManager.Logger.In(this, "CustomInactivityMessageNotNeeded");

            bool result = false;

            switch (_currentModule)
            {
                case Module.Main:
                    switch (_currentMainSubmodule)
                    {
                        case MainSubmodule.Scan:
                            result = true;
                            break;
                    }
                    break;
                case Module.Job:
                    switch (_currentJobSubmodule)
                    {
                        // These four are the same submodules for which
                        // `MustNotGoOnMenuWhenInactivity` answers true.
                        case JobSubmodule.JobDone:
                        case JobSubmodule.WaitingReason:
                        case JobSubmodule.TankingUp:
                        case JobSubmodule.CancelPlannedJob:
                            result = false;
                            break;
                        default:
                            result = true;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns true for the four Job submodules listed, for the Options and Messages modules,
        /// and for Main's Menu, Stops and Tools. Any case not matched falls back to whether the
        /// starting-screen panel is in the foreground. For example, Main/Scan gives the panel's
        /// foreground state.
        /// </summary>
        public bool MustNotGoOnMenuWhenInactivity()
        {
            CompactLogManager.Logger.In(this, "MustNotGoOnMenuWhenInactivity");

            bool result = false;

            switch (_currentModule)
            {
                case Module.Job:
                    switch (_currentJobSubmodule)
                    {
                        case JobSubmodule.JobDone:
                        case JobSubmodule.WaitingReason:
                        case JobSubmodule.TankingUp:
                        case JobSubmodule.CancelPlannedJob:
                            result = true;
                            break;
                    }
                    break;
                case Module.Options:
                case Module.Messages:
                    result = true;
                    break;
                case Module.Main:
                    switch (_currentMainSubmodule)
                    {
                        case MainSubmodule.Menu:
                        case MainSubmodule.Stops:
                        case MainSubmodule.Tools:
                            result = true;
                            break;
                    }
                    break;
            }

            if (!result)
            {
                result = Utility.ControlIsInForeground(pnStartingScreen);
            }
            return result;
        }

        #endregion Basic Job treatments

        #region undefined
        // undefined screen

        public System.Windows.Forms.Label GetLabelUndefinedReason()
        {
            CompactLogManager.Logger.In(this, "GetLabelUndefinedReason");
            return lUndefined;
        }

        /// <summary>
        /// These getters hand out the form's own controls, so items or scrolling set by the caller
        /// appear directly on this screen.
        /// </summary>
        public OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxUndefinedReason()
        {
            return lbUndefinedReason;
        }

        public System.Windows.Forms.VScrollBar GetVScrollBarUndefinedReason()
        {
            CompactLogManager.Logger.In(this, "GetVScrollBarUndefinedReason");
            return vsUndefinedReason;
        }

        /// <summary>
        /// For a suspended LOAD or UNLOAD, two entries come first: waiting, then resuming the
        /// activity. Their phases are appended to `_nextPhases` in the same order. Then one entry
        /// per stopped job type follows, using the key UNDEFINED_ plus the type string. Neither
        /// list is cleared here. For example, a suspended LOAD on empty lists gives 2 + 10 = 12
        /// items, and `_nextPhases` holds WAITLOADUNLOAD then LOAD.
        /// </summary>
        public void AddStoppedUndefinedReasons()
        {
            CompactLogManager.Logger.In(this, "AddStoppedUndefinedReasons");

            switch (LastSuspendedJobType)
            {
                case Job.JobType.LOAD:
                    // Each item text is the translation with one leading space.
                    lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_WAITLOAD"));
                    lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_LOAD_LOAD"));
                    _nextPhases.Add(Phase.PhaseType.WAITLOADUNLOAD);
                    _nextPhases.Add(Phase.PhaseType.LOAD);
                    break;
                case Job.JobType.UNLOAD:
                    lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_WAITUNLOAD"));
                    lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_UNLOAD_UNLOAD"));
                    _nextPhases.Add(Phase.PhaseType.WAITLOADUNLOAD);
                    _nextPhases.Add(Phase.PhaseType.UNLOAD);
                    break;
            }

            foreach (Job.JobType jobType in _stoppedJobs)
            {
                lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_" + Job.TypeToString(jobType)));
            }

            CompactLogManager.Logger.Out(this, "AddStoppedUndefinedReasons");
        }

        /// <summary>
        /// With a suspended job, the list gets one resume entry when that job is LOAD, UNLOAD or
        /// DRIVETOQG, then the driving types other than those three. Without one, it gets every
        /// driving type. Unlike the stopped version, nothing is added to `_nextPhases`. For
        /// example, a suspended UNLOAD gives DRIVE_UNLOAD and OTHER. No suspended job gives LOAD,
        /// UNLOAD, DRIVETOQG and OTHER.
        /// </summary>
        public void AddDrivingUndefinedReasons(bool hasSuspendedJob)
        {
            CompactLogManager.Logger.In(this, "AddDrivingUndefinedReasons");

            if (hasSuspendedJob)
            {
                switch (Job.ToType(LastSuspendedJob.Type))
                {
                    case Job.JobType.LOAD:
                        lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_DRIVE_LOAD"));
                        break;
                    case Job.JobType.UNLOAD:
                        lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_DRIVE_UNLOAD"));
                        break;
                    case Job.JobType.DRIVETOQG:
                        lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_DRIVE_TOQG"));
                        break;
                }

                // The three types are skipped here because they only appear as the resume entry. A
                // suspended job of any other type therefore adds no resume entry, and OTHER is the
                // only item left from the driving list.
                foreach (Job.JobType jobType in _drivingJobs)
                {
                    switch (jobType)
                    {
                        case Job.JobType.LOAD:
                        case Job.JobType.UNLOAD:
                        case Job.JobType.DRIVETOQG:
                            break;
                        default:
                            lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_" + Job.TypeToString(jobType)));
                            break;
                    }
                }
            }
            else
            {
                foreach (Job.JobType jobType in _drivingJobs)
                {
                    lbUndefinedReason.Items.Add(" " + this.Translate("UNDEFINED_" + Job.TypeToString(jobType)));
                }
            }
        }

        // to start from undefined (UPN <=> user pressed "next" in undefined)
        private Phase.PhaseType GetPhaseTypeToStartFromUndefined(Job.JobType jobType)
        {
            // NONE is the default. LOAD and UNLOAD keep it but raise `_undefinedToDefined`. Each
            // other listed type maps to the phase of the same name. A type absent from the switch,
            // such as a warehouse type, returns NONE without touching the flag.
            Phase.PhaseType result = Phase.PhaseType.NONE;

            switch (jobType)
            {
                case Job.JobType.LOAD:
                case Job.JobType.UNLOAD:
                    // small hack here to display jobs
                    _undefinedToDefined = true;
                    break;

                case Job.JobType.TANKUP:
                    result = Phase.PhaseType.TANKUP;
                    break;
                case Job.JobType.REST:
                    result = Phase.PhaseType.REST;
                    break;
                case Job.JobType.SLEEP:
                    result = Phase.PhaseType.SLEEP;
                    break;
                case Job.JobType.WAIT:
                    result = Phase.PhaseType.WAIT;
                    break;
                case Job.JobType.DRIVETOQG:
                    result = Phase.PhaseType.DRIVETOQG;
                    break;
                case Job.JobType.LOADQG:
                    result = Phase.PhaseType.LOADQG;
                    break;
                case Job.JobType.GARAGEQG:
                    result = Phase.PhaseType.GARAGEQG;
                    break;
                case Job.JobType.COUPLING:
                    result = Phase.PhaseType.COUPLING;
                    break;
                case Job.JobType.UNCOUPLING:
                    result = Phase.PhaseType.UNCOUPLING;
                    break;
                case Job.JobType.OTHER:
                    result = Phase.PhaseType.OTHER;
                    break;
                case Job.JobType.POLICECUSTOMS:
                    result = Phase.PhaseType.POLICECUSTOMS;
                    break;
                case Job.JobType.CHECKLIST:
                    result = Phase.PhaseType.CHECKLIST;
                    break;
            }
            return result;
        }
        #endregion undefined

        #region planning
        public System.Windows.Forms.Panel GetPanelPlanning()
        {
            CompactLogManager.Logger.In(this, "GetPanelPlanning");
            return pnPlanning;
        }

        public OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxPlanning()
        {
            return lbPlanning;
        }

        public System.Windows.Forms.VScrollBar GetVScrollBarPlanning()
        {
            CompactLogManager.Logger.In(this, "GetVScrollBarPlanning");
            return vsPlanning;
        }

        /// <summary>
        /// Refreshes the planning date, the login line and the instruction buttons each time the
        /// planning list is initialised.
        /// </summary>
        public void OnInitPlanningList()
        {
            CompactLogManager.Logger.In(this, "OnInitPlanningList");

            tbPlanningDate.Text = GetPlanningDate();

            lLoginInfo.Text = GetCurrentLoginInfo();

            DisplayPlanningInstructionButtons();
            CompactLogManager.Logger.Out(this, "OnInitPlanningList");
        }

        public string GetPlanningInstructions()
        {
            CompactLogManager.Logger.In(this, "GetPlanningInstructions");
            // `string.Replace` is ordinal and case-sensitive, so only the exact "<BR />" spelling
            // becomes a CRLF line break.
            return DbMobile.GetPlanningInstructions().Replace("<BR />", "\r\n");
        }

        /// <summary>
        /// Builds one text from the instructions of every planned job, each prefixed by "Job" and
        /// its customer id. Jobs with empty instruction text are skipped. For example, ids 7 and 9
        /// with texts X and Y give "Job 7", a blank line, X, then "Job 9", a blank line, Y. Any
        /// exception, such as a failed cast to `Job`, is logged, and the text built up to that
        /// point is returned.
        /// </summary>
        public string GetGlobalInstructions()
        {
            CompactLogManager.Logger.In(this, "GetGlobalInstructions");

            string globalInstructions = string.Empty;

            try
            {
                // Holding the collection's `SyncRoot` keeps other code that takes the same lock
                // from changing the planned jobs while they are enumerated.
                using (ThreadLock.Lock(PlannedJobs.SyncRoot))
                {
                    foreach (JobBase j in PlannedJobs)
                    {
                        Job job = (Job)j;

                        if (job.InstructionText != string.Empty)
                        {
                            if (globalInstructions != string.Empty)
                            {
                                globalInstructions += "\r\n";
                            }
                            globalInstructions += "Job " + job.CustomerId + "\r\n\r\n" + job.InstructionText;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error("GetGlobalInstructions() : " + ex.ToString());
            }

            return globalInstructions;
        }

        // planning wrong order
        public void InitCustomPlanningWrongOrder()
        {
            CompactLogManager.Logger.In(this, "InitCustomPlanningWrongOrder");

            // On a fresh entry the keyboard button starts disabled until an element needing a
            // description is picked. Coming back keeps its current state.
            if (!_isBack)
            {
                PlanningWrongOrderModule.BPlanningWrongOrderDescriptionKeyboard.Enabled = false;
            }
            CompactLogManager.Logger.Out(this, "InitCustomPlanningWrongOrder");
        }

        public void OnCustomPlanningWrongOrderClick()
        {
            CompactLogManager.Logger.In(this, "OnCustomPlanningWrongOrderClick");

            // The description keyboard is enabled exactly when the selected wrong-order element
            // requires a description.
            PlanningWrongOrderModule.BPlanningWrongOrderDescriptionKeyboard.Enabled =
                PlanningWrongOrderModule.SelectedPlanningWrongOrderElt.NeedDescription;
        }

        // details planning
        public void InitCustomDetailsPlanning()
        {
            CompactLogManager.Logger.In(this, "InitCustomDetailsPlanning");

            // Colour and details are set only on a fresh entry, so coming back keeps them.
            // UNLOADING_WAREHOUSE takes the activity panel's colour only when that activity is
            // enabled. Any other job type keeps whatever colour the panel already had.
            if (!_isBack)
            {
                switch (Job.ToType(SelectedJob.Type))
                {
                    case Job.JobType.LOAD:
                        pnDetailsPlanning.BackColor = System.Drawing.Color.LightSalmon;
                        break;
                    case Job.JobType.UNLOAD:
                        pnDetailsPlanning.BackColor = System.Drawing.Color.DarkSeaGreen;
                        break;
                    case Job.JobType.LOADING_WAREHOUSE:
                        pnDetailsPlanning.BackColor = System.Drawing.Color.LightBlue;
                        break;
                    case Job.JobType.UNLOADING_WAREHOUSE:
                        if (JobMgr.Config.UnloadingWarehouseEnabled)
                        {
                            pnDetailsPlanning.BackColor = UnloadingWarehouseActivityPanel.BackColor;
                        }
                        break;
                }

                ManageJobDetails(JobSubmodule.DetailsPlanning);
            }

            // Button visibility is recomputed on every entry, including back navigation. Cancel
            // needs a login and the config flag, while forward needs only a login.
            pbDetailsPlanningCancelJob.Visible = IsLogged && JobMgrConfig.CanCancelJobInPlanning;
            pbDetailsPlanningFwd.Visible = IsLogged;
        }

        /// <summary>
        /// These explicit interface implementations can be called only through an `IMainForm`
        /// reference.
        /// </summary>
        System.Windows.Forms.PictureBox IMainForm.GetDetailsPlanningFwdButton()
        {
            return pbDetailsPlanningFwd;
        }

        System.Windows.Forms.PictureBox IMainForm.GetDetailsPlanningCancelJobButton()
        {
            return pbDetailsPlanningCancelJob;
        }

        System.Windows.Forms.PictureBox IMainForm.GetDetailsPlanningInstructionsButton()
        {
            return pbDetailsPlanningInstruction;
        }
        #endregion planning

        #region cancel planned jobs

        public OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxCancelPlannedJob()
        {
            return lbCancelPlannedJob;
        }

        public System.Windows.Forms.VScrollBar GetVScrollBarCancelPlannedJob()
        {
            CompactLogManager.Logger.In(this, "GetVScrollBarCancelPlannedJob");
            return vsCancelPlannedJob;
        }

        public System.Windows.Forms.TextBox GetTextBoxCancelPlannedJobDescription()
        {
            CompactLogManager.Logger.In(this, "GetTextBoxCancelPlannedJobDescription");
            return tbCancelPlannedJobDescription;
        }
        #endregion cancel planned jobs

        #region cancel driving

        public OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxCancelDriving()
        {
            return lbCancelDrivingReason;
        }

        public System.Windows.Forms.VScrollBar GetVScrollBarCancelDriving()
        {
            CompactLogManager.Logger.In(this, "GetVScrollBarCancelDriving");
            return vsCancelDrivingReason;
        }

        public System.Windows.Forms.TextBox GetTextBoxCancelDrivingOther()
        {
            CompactLogManager.Logger.In(this, "GetTextBoxCancelDrivingOther");
            return tbCancelDrivingOther;
        }

        /// <summary>
        /// Unlike the problem screen, this screen resets its timer and disables the keyboard on
        /// every entry, whether or not the user came back.
        /// </summary>
        public void InitCustomCancelDriving()
        {
            CompactLogManager.Logger.In(this, "InitCustomCancelDriving");

            SetResetTime(lCancelDrivingTimer);
            
            bCancelDrivingOtherKeyb.Enabled = false;

            CompactLogManager.Logger.Out(this, "InitCustomCancelDriving");
        }

        public void OnCustomCancelDrivingClick()
        {
            CompactLogManager.Logger.In(this, "OnCustomCancelDrivingClick");

            // Enables the free-text keyboard only when the selected cancel reason needs a
            // description.
            bCancelDrivingOtherKeyb.Enabled =
                _selectedCancelDrivingElt.NeedDescription;
        }
        #endregion cancel driving

        #region report problem
        public OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxProblem()
        {
            return lbProblem;
        }

        public System.Windows.Forms.VScrollBar GetVScrollBarProblem()
        {
            CompactLogManager.Logger.In(this, "GetVScrollBarProblem");
            return vsProblem;
        }

        public System.Windows.Forms.TextBox GetTextBoxProblem()
        {
            CompactLogManager.Logger.In(this, "GetTextBoxProblem");
            return tbProblem;
        }

        public System.Windows.Forms.Label GetLabelProblem()
        {
            CompactLogManager.Logger.In(this, "GetLabelProblem");
            return lProblem;
        }

        public void InitCustomProblem()
        {
            CompactLogManager.Logger.In(this, "InitCustomProblem");

            // Coming back keeps the keyboard state chosen earlier. A fresh entry waits for a
            // problem that needs a description.
            if (!_isBack)
            {
                btnProblemKeyboard.Enabled = false;
            }

            // Records Problem as the last waiting-phase submodule, as `OnActivityProblem` does,
            // whenever this screen is entered.
            LastWaitingPhaseJobSubmodule = JobSubmodule.Problem;

            CompactLogManager.Logger.Out(this, "InitCustomProblem");
        }

        public void OnCustomProblemClick()
        {
            CompactLogManager.Logger.In(this, "OnCustomProblemClick");

            btnProblemKeyboard.Enabled = _selectedProblemElt.NeedDescription;
        }
        #endregion report problem

        #region loads

        public bool IsLoadJob(JobBase job)
        {
            CompactLogManager.Logger.In(this, "IsLoadJob");
            // The type string is converted with `Job.ToType`. Only plain LOAD counts, so
            // LOADING_WAREHOUSE jobs give false.
            return Job.ToType(job.Type) == Job.JobType.LOAD;
        }

        public void LaunchLoadJob()
        {
            CompactLogManager.Logger.In(this, "LaunchLoadJob");
            // A load job always starts through the main-menu launch at its DRIVE phase.
            LaunchJobMainMenu(Job.JobType.LOAD, Phase.PhaseType.DRIVE);
            CompactLogManager.Logger.Out(this, "LaunchLoadJob");
        }

        // load
        public void InitCustomLoadingDrivePhase()
        {
            CompactLogManager.Logger.In(this, "InitCustomLoadingDrivePhase");

            // The phase timer restarts only on a fresh entry, so returning here keeps the running
            // time.
            if (!_isBack)
            {
                SetResetTime(lLoadingPh1Timer);
            }

            // `_loadingPh1DetailsSet` is passed by reference so the helper can record that the
            // details have been written.
            ManageDrivingDetails(wbLoadingPh1,
                ref _loadingPh1DetailsSet);

            // The automatic message is handled on every entry, including back navigation.
            ManageAutomaticMessage(JobSubmodule.LoadingPh1);

            CompactLogManager.Logger.Out(this, "InitCustomLoadingDrivePhase");
        }

        /// <summary>
        /// Writes the job details into the driving view on a fresh entry, or on a return when they
        /// were never written, then marks them as set. For example, a return with the flag already
        /// true leaves the view's content unchanged.
        /// </summary>
        private void ManageDrivingDetails(JavascriptApi wbDriving, ref bool detailsSet)
        {
            if (!_isBack
                || !detailsSet)
            {
                SetJobDetailText(wbDriving, true);
                detailsSet = true;
            }
        }

        public void InitCustomLoadingWaitPhase()
        {
            CompactLogManager.Logger.In(this, "InitCustomLoadingWaitPhase");

            if (!_isBack)
            {
                SetResetTime(lLoadingPh2Timer);
            }

            // Unlike the driving phase, the job details here are refreshed on every entry.
            ManageJobDetails(JobSubmodule.LoadingPh2);

            // Records the loading wait phase as the last waiting-phase submodule on each entry.
            LastWaitingPhaseJobSubmodule = JobSubmodule.LoadingPh2;

            ManageAutomaticMessage(JobSubmodule.LoadingPh2);

            CompactLogManager.Logger.Out(this, "InitCustomLoadingWaitPhase");
        }

        public void InitCustomLoadingActivityPhase()
        {
            CompactLogManager.Logger.In(this, "InitCustomLoadingActivityPhase");

            // Details are loaded only on a fresh entry. The automatic message below is handled
            // every time.
            if (!_isBack)
            {
                // détails loading
                ManageJobDetails(JobSubmodule.LoadingPh3);
            }

            ManageAutomaticMessage(JobSubmodule.LoadingPh3);
        }
        #endregion loads

        #region warehouse

        /// <summary>
        /// Stays null unless `SetupCustomModules` finds both the job manager and the loading
        /// warehouse enabled.
        /// </summary>
        private LoadingWarehouseActivityModule _loadingWarehouseActivity;

        /// <summary>
        /// Creates the loading warehouse activity module only when both conditions hold. Otherwise
        /// nothing is created and the field keeps its current value.
        /// </summary>
        public void SetupCustomModules()
        {
            CompactLogManager.Logger.In(this, "SetupCustomModules");

            // The base sets up the unloading warehouse activity; the loading one is the project's,
            // in the colour of its planning details.
            if (JobMgrEnabled && JobMgrConfig.LoadingWarehouseEnabled)
            {
                _loadingWarehouseActivity = new LoadingWarehouseActivityModule(this, System.Drawing.Color.LightBlue);
            }
        }

        /// <summary>
        /// Acts on the exit reason of the loading warehouse activity's module. BACK aborts the
        /// phase activity and FWD completes it. Any other reason leaves the phase unchanged.
        /// </summary>
        public override void ExitLoadingWarehouseActivity()
        {
            CompactLogManager.Logger.In(this, "ExitLoadingWarehouseActivity");

            switch (_loadingWarehouseActivity.Module.ExitReason)
            {
                case ActivityOverviewModule.ExitReasonEnum.BACK:
                    AbortPhaseActivity();
                    break;
                case ActivityOverviewModule.ExitReasonEnum.FWD:
                    PhaseActivityDone();
                    break;
            }
        }
        #endregion warehouse
    }
}
