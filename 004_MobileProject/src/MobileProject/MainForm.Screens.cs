/*
 * Holds the form's navigation. InitModules, InitMainSubmodules and InitJobSubmodules build panel
 * arrays indexed by the enum values, and the DoInit methods run a screen's init by its enum.
 * GetPhaseJobSubmodule maps the current job's phase to its screen. The Back, Forward, Navigate and
 * Details commands act on _currentModule and _currentJobSubmodule. _initJobSubmodule tells the ADR
 * and refund hooks which screen's controls to use while an init runs. The rest exposes controls to
 * the base logic, runs the per-screen init hooks, and groups jobs and planned trips.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactJobManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using JobLib;
using OpenNETCF.Windows.Forms;
using ServiceLocation.Services;
using StopType = CompactModuleManager.StopModule.StopType;

namespace MobileProject
{
    /// <summary>
    /// IMainForm members: modules and screens, commands, and the hooks the base calls through
    /// _this.
    /// </summary>
    public partial class MainForm
    {
        #region modules and submodules
        /// <summary>
        /// The setter writes to the persistence manager, under the key "_lastJobSubmodule", only
        /// when the value changes. For example, LoadingPh1 (5) to LoadingPh2 (6) writes 6, and
        /// setting 6 again writes nothing.
        /// </summary>
        private JobSubmodule LastJobSubmodule
        {
            get { return (JobSubmodule)_lastJobSubmodule; }
            set
            {
                if ((int)value != _lastJobSubmodule)
                {
                    _lastJobSubmodule = (int)value;
                    _pm.SetPersistedValue(_lastJobSubmodule, "_lastJobSubmodule");
                }
            }
        }

        /// <summary>
        /// Every main screen helper comes through here: the main module is made current first, then
        /// its submodule.
        /// </summary>
        private void SwitchMain(MainSubmodule mainSubmodule)
        {
            SwitchModule(Module.Main);
            SwitchMainSubmodule(mainSubmodule);
        }

        private void SwitchJob(JobSubmodule jobSubmodule)
        {
            SwitchModule(Module.Job);
            SwitchJobSubmodule(jobSubmodule);
        }

        /// <summary>
        /// True only when the job module is shown and its submodule matches. On the options module,
        /// IsOnProblemScreen is false whatever job submodule was last current.
        /// </summary>
        private bool IsOnJobScreen(JobSubmodule jobSubmodule)
        {
            return _currentModule == Module.Job && _currentJobSubmodule == jobSubmodule;
        }

        public System.Windows.Forms.Panel GetMainPanel() { return pnMain; }
        public System.Windows.Forms.Panel GetJobPanel() { return pnJob; }

        public void InitModules()
        {
            // Index order follows Module: Main 0, Messages 1, Options 2, Job 3.
            _modules = new System.Windows.Forms.Panel[] { pnMain, GetMessagePanel(), pnOptions, pnJob };
        }

        public void InitMainSubmodules()
        {
            // Indexed by MainSubmodule. None, Tools and Scan have no panel, and Login and
            // VehicleKm have one only when IsProduct.
            _mainSubmodules = new System.Windows.Forms.Panel[] { null, pnMenu, pnStops, null, null, pnWaitClockSynch,
                IsProduct ? LoginPanel : null, IsProduct ? VehicleKmPanel : null };
            // Runs over Login and VehicleKm (indexes 6 and 7) only. It skips null entries and
            // gives a container only to panels not yet initialised.
            for (int i = (int)MainSubmodule.Login; i < _mainSubmodules.Length; i++)
            {
                if (_mainSubmodules[i] != null && !_mainSubmodules[i].Initialized)
                    _mainSubmodules[i].Container = MainSubmoduleContainer;
            }
        }

        public void InitJobSubmodules()
        {
            // Sized to the 41 JobSubmodule values, but only indexes 0 to 16, None to LoadCapacity,
            // are filled. The remaining entries stay null.
            _jobSubmodules = new System.Windows.Forms.Panel[Enum.GetValues(typeof(JobSubmodule)).Length];
            new System.Windows.Forms.Panel[] { null, pnPlanning, pnDetailsPlanning, pnCancelPlannedJob, pnUndefined,
                pnLoadingPh1, pnLoadingPh2, pnLoadingPh3, pnUnloadingPh1, pnUnloadingPh2, pnUnloadingPh3,
                pnCancelDriving, pnProblem, pnWaitingReason, pnTankingUp, pnJobDone, pnLoadCapacity }.CopyTo(_jobSubmodules, 0);
        }

        public void InitSubmodules()
        {
            // The module manager exists now: the panels of the base and of the job modules get
            // their containers.
            InitMainFormBasePanels(PanelContainer, PanelContainer, JobSubmoduleContainer, MainSubmoduleContainer);
        }

        public void SetDefaultSubmodule()
        {
            SwitchMainSubmodule(MainSubmodule.Menu);
        }

        public void SetDefaultModule()
        {
            // Main is already the current module, so it is initialised here.
            DoInitModule(Module.Main);
            SwitchModule(Module.Main);
        }

        /// <summary>
        /// The object is cast to Module; a value outside the four cases initialises nothing.
        /// </summary>
        public void DoInitModule(object module)
        {
            switch ((Module)module)
            {
                case Module.Main:
                    InitModuleMain();
                    break;
                case Module.Messages:
                    InitModuleMessages();
                    break;
                case Module.Options:
                    // The options screen sets its title, then refreshes the system time and the
                    // last ping.
                    SetTitle("TitleOptions");
                    InitCustomOptions();
                    break;
                case Module.Job:
                    InitModuleJob();
                    break;
            }
        }

        /// <summary>
        /// Stops runs InitStops before rebuilding the stop buttons. Login and VehicleKm hand the
        /// init to their own panel with _isBack. Menu and WaitClockSynch have their own init, and
        /// the other values initialise nothing.
        /// </summary>
        public void DoInitMainSubmodule(object mainSubmodule)
        {
            switch ((MainSubmodule)mainSubmodule)
            {
                case MainSubmodule.Menu:
                    InitMenu();
                    break;
                case MainSubmodule.Stops:
                    InitStops();
                    InitStopsPanel();
                    break;
                case MainSubmodule.WaitClockSynch:
                    InitWaitForClockSynch();
                    break;
                case MainSubmodule.Login:
                case MainSubmodule.VehicleKm:
                    GetMainSubmodule(mainSubmodule).Init(_isBack);
                    break;
            }
        }

        /// <summary>
        /// One button per stopped job; it starts that stop.
        /// </summary>
        private void InitStopsPanel()
        {
            var buttons = new List<Xamarin.Forms.View>();
            // The content is replaced on every init, so buttons never pile up. Each button keeps
            // its own job type and starts that stop at the phase GetPhaseTypeToStartFromUndefined
            // gives, with "AlreadyInterrupted" as message key. The text is the translation of
            // "UNDEFINED_" plus the type's string.
            foreach (Job.JobType jobType in _stoppedJobs)
            {
                var button = new System.Windows.Forms.Button { Text = Translate("UNDEFINED_" + Job.TypeToString(jobType)) };
                button.Click += (s, e) => StartStopsJob(jobType, GetPhaseTypeToStartFromUndefined(jobType), "AlreadyInterrupted");
                buttons.Add(button);
            }
            pnStops.Content = Stack(buttons.ToArray());
        }

        public void DoInitJobSubmodule(object jobSubmodule)
        {
            // Set before the init runs, so ShowADR, ShowRefund and OnShowADROrRefund called during
            // it reach the controls of the screen being built. _currentJobSubmodule still holds
            // the previous screen at that point.
            _initJobSubmodule = (JobSubmodule)jobSubmodule;
            switch (_initJobSubmodule)
            {
                case JobSubmodule.Planning: InitPlanning(); break;
                case JobSubmodule.DetailsPlanning: InitDetailsPlanning(); break;
                case JobSubmodule.CancelPlannedJob: InitCancelPlannedJob(); break;
                case JobSubmodule.Undefined: InitUndefined(); break;
                case JobSubmodule.LoadingPh1: InitLoadingDrivePhase(); break;
                case JobSubmodule.LoadingPh2: InitLoadingWaitPhase(); break;
                case JobSubmodule.LoadingPh3: InitLoadingActivityPhase(); break;
                case JobSubmodule.UnloadingPh1: InitUnloadingDrivePhase(); break;
                case JobSubmodule.UnloadingPh2: InitUnloadingWaitPhase(); break;
                case JobSubmodule.UnloadingPh3: InitUnloadingActivityPhase(); break;
                case JobSubmodule.CancelDriving: InitCancelDriving(); break;
                case JobSubmodule.Problem: InitProblem(); break;
                case JobSubmodule.WaitingReason: InitWaitingReason(); break;
                case JobSubmodule.TankingUp: InitTankingUp(); break;
                case JobSubmodule.JobDone: InitJobDone(); break;
                case JobSubmodule.LoadCapacity: InitLoadCapacity(); break;
                case JobSubmodule.PartialAnomaly: InitPartialAnomaly(); break;
                case JobSubmodule.Amount: InitAmount(); break;
                case JobSubmodule.Payment: InitPayment(); break;
                case JobSubmodule.FreePayment: InitCustomFreePayment(); break;
                // The remaining screens are initialised by InitJobModule: ParcelAnomaly, the stop
                // screens, Breakdown, CheckList, EntityId, PlanningWrongOrder, the signatures and
                // the warehouse activities.
                default: InitJobModule(jobSubmodule); break;
            }
        }

        /// <summary>
        /// Screens opened from another screen of the job; the others start a new back history.
        /// </summary>
        private static bool IsJobSubScreen(JobSubmodule js)
        {
            // LoadCapacity..FreePayment covers LoadCapacity, PartialAnomaly, ParcelAnomaly,
            // Amount, Payment and FreePayment. For example, Problem keeps the back history, while
            // LoadingPh3 starts a new one.
            return js == JobSubmodule.DetailsPlanning || js == JobSubmodule.CancelPlannedJob || js == JobSubmodule.PlanningWrongOrder
                || js == JobSubmodule.CancelDriving || js == JobSubmodule.Problem || js == JobSubmodule.JobDone
                || (js >= JobSubmodule.LoadCapacity && js <= JobSubmodule.FreePayment)
                || js == JobSubmodule.Signature || js == JobSubmodule.SignatureDetails;
        }

        public bool MustClearPreviousJobSubmoduleList(object jobSubmodule)
        {
            return !IsJobSubScreen((JobSubmodule)jobSubmodule);
        }

        /// <summary>
        /// Every job screen is recorded in the back history.
        /// </summary>
        public bool MustNotAddInPreviousJobSubmoduleList(object jobSubmodule)
        {
            return false;
        }

        public bool MustClearPreviousMainSubmoduleList(object mainSubmodule)
        {
            // The menu is the root of the main module, so reaching it empties its history.
            return (MainSubmodule)mainSubmodule == MainSubmodule.Menu;
        }

        public bool MustNotAddInPreviousMainSubmoduleList(object mainSubmodule)
        {
            // Login and the clock wait are never recorded, so Back never returns to them.
            return (MainSubmodule)mainSubmodule == MainSubmodule.Login || (MainSubmodule)mainSubmodule == MainSubmodule.WaitClockSynch;
        }

        public void SetMainSubmoduleFocus()
        {
            // Touch screens: no control takes the focus.
            CompactLogManager.Logger.In();
        }

        /// <summary>
        /// The job screen of the current phase; without one, the bad state screen or the menu.
        /// </summary>
        public void GoToJobSubmodule()
        {
            // For example, a current LOAD phase gives LoadingPh3. With no job or no phase the
            // result is None, and the bad state check decides between the undefined screen and the
            // menu.
            JobSubmodule js = GetPhaseJobSubmodule();
            if (js != JobSubmodule.None)
            {
                SwitchJob(js);
            }
            else if (BadState)
            {
                GoToBadStateScreen();
            }
            else
            {
                GoToMenu();
            }
        }

        private JobSubmodule GetPhaseJobSubmodule()
        {
            if (CurrentJobBase == null || CurrentJobBase.CurrentPhase == null)
                return JobSubmodule.None;

            // The load flag only chooses between the loading and unloading screens of the DRIVE
            // and WAITLOADUNLOAD phases.
            bool load = IsLoadJob(CurrentJobBase);
            switch (CurrentPhaseType)
            {
                case Phase.PhaseType.DRIVE: return load ? JobSubmodule.LoadingPh1 : JobSubmodule.UnloadingPh1;
                // a problem of the activity sends the driver back to this phase on the problem screen (OnActivityProblem)
                case Phase.PhaseType.WAITLOADUNLOAD: return LastWaitingPhaseJobSubmodule == JobSubmodule.Problem ? JobSubmodule.Problem
                    : load ? JobSubmodule.LoadingPh2 : JobSubmodule.UnloadingPh2;
                case Phase.PhaseType.LOAD: return JobSubmodule.LoadingPh3;
                case Phase.PhaseType.UNLOAD: return JobSubmodule.UnloadingPh3;
                case Phase.PhaseType.LOADING_WAREHOUSE: return JobSubmodule.LoadingWarehouseActivity;
                case Phase.PhaseType.UNLOADING_WAREHOUSE: return JobSubmodule.UnloadingWarehouseActivity;
                case Phase.PhaseType.TANKUP: return JobSubmodule.TankingUp;
                // Waiting only if the last wait screen shown was Waiting; otherwise, first entry
                // included, the reason screen. InitCustomWaiting and InitCustomWaitingReason
                // record it.
                case Phase.PhaseType.WAIT: return LastWaitJobSubmodule == JobSubmodule.Waiting ? JobSubmodule.Waiting : JobSubmodule.WaitingReason;
                case Phase.PhaseType.REST: return JobSubmodule.Resting;
                case Phase.PhaseType.SLEEP: return JobSubmodule.Sleeping;
                case Phase.PhaseType.PRIVATE: return JobSubmodule.Private;
                case Phase.PhaseType.DRIVETOQG: return JobSubmodule.DriveToQG;
                case Phase.PhaseType.LOADQG: return JobSubmodule.LoadingQG;
                case Phase.PhaseType.GARAGEQG: return JobSubmodule.GarageQG;
                case Phase.PhaseType.COUPLING: return JobSubmodule.Coupling;
                case Phase.PhaseType.UNCOUPLING: return JobSubmodule.Uncoupling;
                case Phase.PhaseType.OTHER: return JobSubmodule.Other;
                case Phase.PhaseType.POLICECUSTOMS: return JobSubmodule.PoliceCustoms;
                case Phase.PhaseType.BREAKDOWN: return JobSubmodule.Breakdown;
                // with an entity to check, it is identified first (OnStopDone hands it on to the check list)
                case Phase.PhaseType.CHECKLIST: return CurrentCheckListJobSubmoduleBase != null ? (JobSubmodule)CurrentCheckListJobSubmoduleBase
                    : JobMgrConfig.CheckListEntityEnabled ? JobSubmodule.EntityId : JobSubmodule.CheckList;
                // Any other phase type gives None, which GoToJobSubmodule turns into the bad state
                // screen or the menu.
                default: return JobSubmodule.None;
            }
        }

        // Submodules of the job modules.
        public override object GetWaitingJobSubmodule() { return JobSubmodule.Waiting; }
        public override object GetRestingJobSubmodule() { return JobSubmodule.Resting; }
        public override object GetPrivateJobSubmodule() { return JobSubmodule.Private; }
        public override object GetSleepingJobSubmodule() { return JobSubmodule.Sleeping; }
        public override object GetDriveToQGJobSubmodule() { return JobSubmodule.DriveToQG; }
        public override object GetLoadingQGJobSubmodule() { return JobSubmodule.LoadingQG; }
        public override object GetGarageQGJobSubmodule() { return JobSubmodule.GarageQG; }
        public override object GetCouplingJobSubmodule() { return JobSubmodule.Coupling; }
        public override object GetUncouplingJobSubmodule() { return JobSubmodule.Uncoupling; }
        public override object GetOtherJobSubmodule() { return JobSubmodule.Other; }
        public override object GetPoliceCustomsJobSubmodule() { return JobSubmodule.PoliceCustoms; }
        public override object GetCheckListJobSubmodule() { return JobSubmodule.CheckList; }
        public override object GetEntityIdJobSubmodule() { return JobSubmodule.EntityId; }
        public override object GetPlanningWrongOrderJobSubmodule() { return JobSubmodule.PlanningWrongOrder; }
        public override object GetSignatureJobSubmodule() { return JobSubmodule.Signature; }
        protected override object GetSignatureDetailsJobSubmodule() { return JobSubmodule.SignatureDetails; }
        public override object GetLoadingWarehouseActivitySubmodule() { return JobSubmodule.LoadingWarehouseActivity; }
        protected override object GetUnloadingWarehouseActivitySubmodule() { return JobSubmodule.UnloadingWarehouseActivity; }
        public override object GetLoginSubmodule() { return MainSubmodule.Login; }
        public override object GetVehicleKmSubmodule() { return MainSubmodule.VehicleKm; }
        #endregion

        #region screens
        /// <summary>
        /// Shows or hides the menu button only; the current screen does not change.
        /// </summary>
        public void ShowMenu() { btnMenu.Visible = true; }
        public void HideMenu() { btnMenu.Visible = false; }

        public void GoToMenu() { SwitchMain(MainSubmodule.Menu); }
        /// <summary>
        /// Only the module changes; the job submodule stays whatever it was.
        /// </summary>
        public void GoToJob() { SwitchModule(Module.Job); }
        public void GoToStopsScreen() { SwitchMain(MainSubmodule.Stops); }
        public void GoToScanPreparationScreen() { SwitchMain(MainSubmodule.Scan); }
        public void GoToVehicleKmScreen() { SwitchMain(MainSubmodule.VehicleKm); }
        public void WaitClockSynch() { SwitchMain(MainSubmodule.WaitClockSynch); }

        /// <summary>
        /// The starting screen; its button opens the login.
        /// </summary>
        public void GoToLoginScreen() { ShowPanel(pnStartingScreen); }

        public void GoToBadStateScreen() { SwitchJob(JobSubmodule.Undefined); }
        public void GoToPlanningScreen() { SwitchJob(JobSubmodule.Planning); }
        public void GoToDetailsPlanningScreen() { SwitchJob(JobSubmodule.DetailsPlanning); }
        public void GoToCancelPlannedJobScreen() { SwitchJob(JobSubmodule.CancelPlannedJob); }
        public void GoToPlanningWrongOrderScreen() { SwitchJob(JobSubmodule.PlanningWrongOrder); }
        /// <summary>
        /// Any job that is not a load job gets the unloading drive screen.
        /// </summary>
        public void GoToDrivingScreen() { SwitchJob(IsLoadJob(CurrentJobBase) ? JobSubmodule.LoadingPh1 : JobSubmodule.UnloadingPh1); }
        public void GoToLoadingWaitingScreen() { SwitchJob(JobSubmodule.LoadingPh2); }
        public void GoToLoadingActivityScreen() { SwitchJob(JobSubmodule.LoadingPh3); }
        public void GoToUnloadingWaitingScreen() { SwitchJob(JobSubmodule.UnloadingPh2); }
        public void GoToUnloadingActivityScreen() { SwitchJob(JobSubmodule.UnloadingPh3); }
        public void GoToCancelDrivingScreen() { SwitchJob(JobSubmodule.CancelDriving); }
        public void GoToProblemScreen() { SwitchJob(JobSubmodule.Problem); }
        public void GoToWaitingReasonScreen() { SwitchJob(JobSubmodule.WaitingReason); }
        public void GoToWaitingScreen() { SwitchJob(JobSubmodule.Waiting); }
        public void GoToJobDoneScreen() { SwitchJob(JobSubmodule.JobDone); }
        public void GoToSignatureScreen() { SwitchJob(JobSubmodule.Signature); }
        public void GoToSignatureDetailsScreen() { SwitchJob(JobSubmodule.SignatureDetails); }
        public void GoToLoadCapacityScreen() { SwitchJob(JobSubmodule.LoadCapacity); }
        public void GoToPartialAnomalyScreen() { SwitchJob(JobSubmodule.PartialAnomaly); }
        public void GoToAmountScreen() { SwitchJob(JobSubmodule.Amount); }
        public void GoToFreePaymentScreen() { SwitchJob(JobSubmodule.FreePayment); }

        public void GoToPaymentScreen(bool mustForceInit)
        {
            // Leaving the current submodule makes the switch below initialise the screen again.
            if (mustForceInit)
            {
                _currentJobSubmodule = JobSubmodule.None;
            }
            SwitchJob(JobSubmodule.Payment);
        }

        /// <summary>
        /// Back to the activity screen of the current job, after or instead of one of its sub
        /// screens; jobs without an activity screen go back to their current phase. Forward from
        /// the load capacity, the phase ends. A warehouse job's activity screen is its only one:
        /// done there, the job is finished.
        /// </summary>
        public void GoToRightPhaseActivityScreen(Command cmd)
        {
            // The load capacity test comes first, so Forward from that screen finishes the phase
            // even for load and unload jobs. For example, Back from Problem on an unload job goes
            // to UnloadingPh3. Back on a warehouse job goes through GetPhaseJobSubmodule, which
            // gives its warehouse activity screen.
            if (cmd == Command.FORWARD && IsOnJobScreen(JobSubmodule.LoadCapacity))
                FinishPhase(false, true);
            else if (IsLoadJob(CurrentJobBase))
                SwitchJob(JobSubmodule.LoadingPh3);
            else if (IsUnloadJob(CurrentJobBase))
                SwitchJob(JobSubmodule.UnloadingPh3);
            else if (cmd == Command.FORWARD && (CurrentJobType == Job.JobType.LOADING_WAREHOUSE || CurrentJobType == Job.JobType.UNLOADING_WAREHOUSE))
                FinishPhase(false, true);
            else
                GoToJobSubmodule();
        }

        public bool IsOnPlanningScreen() { return IsOnJobScreen(JobSubmodule.Planning); }
        public bool IsOnProblemScreen() { return IsOnJobScreen(JobSubmodule.Problem); }
        public bool IsOnBadStateScreen() { return IsOnJobScreen(JobSubmodule.Undefined); }
        public bool IsOnWaitingReasonScreen() { return IsOnJobScreen(JobSubmodule.WaitingReason); }
        public bool IsOnCancelDrivingScreen() { return IsOnJobScreen(JobSubmodule.CancelDriving); }
        public bool IsOnCancelPlannedJobScreen() { return IsOnJobScreen(JobSubmodule.CancelPlannedJob); }
        public bool IsOnTankingUpScreen() { return IsOnJobScreen(JobSubmodule.TankingUp); }
        public bool IsOnPartialAnomalyScreen() { return IsOnJobScreen(JobSubmodule.PartialAnomaly); }
        public bool IsOnParcelAnomalyScreen() { return IsOnJobScreen(JobSubmodule.ParcelAnomaly); }
        public bool IsOnPlanningWrongOrderScreen() { return IsOnJobScreen(JobSubmodule.PlanningWrongOrder); }
        public bool IsOnJobDoneScreen() { return IsOnJobScreen(JobSubmodule.JobDone); }
        #endregion

        #region commands
        public void OnBackCommand()
        {
            CompactLogManager.Logger.In();
            // Outside the job module, Back returns through the main history from main screens
            // other than the menu. From the menu, messages or options it goes to the job screen.
            if (_currentModule != Module.Job)
            {
                if (_currentModule == Module.Main && _currentMainSubmodule != MainSubmodule.Menu)
                    ComeBackMainModule();
                else
                    GoToJobScreen();
                return;
            }
            // The drive screens abort the drive, the wait and activity screens abort the activity,
            // and screens not listed go back through the job history.
            switch (_currentJobSubmodule)
            {
                case JobSubmodule.Planning: AbortPlanning(); break;
                case JobSubmodule.DetailsPlanning: AbortDetailsPlanning(); break;
                case JobSubmodule.LoadingPh1:
                case JobSubmodule.UnloadingPh1: AbortPhaseDrive(); break;
                case JobSubmodule.LoadingPh2:
                case JobSubmodule.UnloadingPh2:
                case JobSubmodule.LoadingPh3:
                case JobSubmodule.UnloadingPh3: AbortPhaseActivity(); break;
                case JobSubmodule.Problem: AbortProblem(); break;
                case JobSubmodule.CancelDriving: AbortCancelDriving(); break;
                case JobSubmodule.WaitingReason:
                case JobSubmodule.TankingUp: AbortStops(); break;
                case JobSubmodule.JobDone:
                    // On the job done screen, a stop job returns to its phase screen, while other
                    // jobs abort the activity sub screen.
                    if (IsStopsJob(CurrentJobBase.Type))
                        GoToJobSubmodule();
                    else
                        AbortPhaseActivitySubScreen();
                    break;
                case JobSubmodule.LoadCapacity: AbortLoadCapacity(); break;
                default: ComeBackJobModule(); break;
            }
        }

        public void OnForwardCommand()
        {
            CompactLogManager.Logger.In();
            // Outside the job module the switch sees None and plays the error sound.
            switch (_currentModule == Module.Job ? _currentJobSubmodule : JobSubmodule.None)
            {
                case JobSubmodule.DetailsPlanning: DetailsPlanningDone(); break;
                case JobSubmodule.CancelPlannedJob: CancelPlannedJobDone(); break;
                case JobSubmodule.Undefined: UndefinedDone(); break;
                case JobSubmodule.LoadingPh1:
                // The drive screens call ToNextPhase without arguments; the wait screens pass
                // false.
                case JobSubmodule.UnloadingPh1: ToNextPhase(); break;
                case JobSubmodule.LoadingPh2:
                case JobSubmodule.UnloadingPh2: ToNextPhase(false); break;
                case JobSubmodule.LoadingPh3:
                case JobSubmodule.UnloadingPh3:
                    // the load capacity is asked first when the config asks for it
                    if (_currentJobSubmodule == JobSubmodule.LoadingPh3 ? JobMgrConfig.LoadCapactityAtLoadingEnabled : JobMgrConfig.LoadCapactityAtUnloadingEnabled)
                        GoToLoadCapacityScreen();
                    else
                        FinishPhase(false, true);
                    break;
                case JobSubmodule.CancelDriving: CancelDrivingDone(); break;
                case JobSubmodule.Problem: ProblemDone(); break;
                case JobSubmodule.WaitingReason: WaitingReasonDone(); break;
                case JobSubmodule.TankingUp: TankingUpDone(); break;
                case JobSubmodule.JobDone: JobDoneDone(); break;
                case JobSubmodule.LoadCapacity: LoadCapacityDone(); break;
                case JobSubmodule.PartialAnomaly: PartialAnomalyDone(); break;
                // Screens with no forward action here play the error sound, for example Planning
                // or the stop screens.
                default: PlaySound(SoundManager.Sound.Error); break;
            }
        }

        public void OnNavigateCommand()
        {
            // Navigation runs only from the two drive screens, where the GPS icon is, or on the
            // options module.
            if (IsOnJobScreen(JobSubmodule.LoadingPh1) || IsOnJobScreen(JobSubmodule.UnloadingPh1))
                NavigateToJobAddress();
            else if (_currentModule == Module.Options)
                OnOptionsNavigateCommand();
            else
                PlaySound(SoundManager.Sound.Error);
        }

        public void OnDetailsCommand()
        {
            // DetailsPlanning, or the range LoadingPh1..UnloadingPh3 (5 to 10) that holds the six
            // phase screens.
            if (_currentModule == Module.Job && (_currentJobSubmodule == JobSubmodule.DetailsPlanning
                || (_currentJobSubmodule >= JobSubmodule.LoadingPh1 && _currentJobSubmodule <= JobSubmodule.UnloadingPh3)))
                JobContentClick();
            else
                PlaySound(SoundManager.Sound.Error);
        }

        // These commands do nothing on the screens of this form.
        public void OnSelectCommand(string currentScannedCode) { PlaySound(SoundManager.Sound.Error); }
        public void OnSearchCommand() { PlaySound(SoundManager.Sound.Error); }
        public void OnPhotoCanceledCommand() { PlaySound(SoundManager.Sound.Error); }
        public void OnBtnLeftCommand() { PlaySound(SoundManager.Sound.Error); }
        #endregion

        #region controls
        /// <summary>
        /// The base logic reaches the controls declared in MainForm.Layout.cs only through these
        /// getters.
        /// </summary>
        public System.Windows.Forms.Panel GetPanelLoadCapactity() { return pnLoadCapacity; }
        public ListBox2Derived GetListBoxPartialAnomaly() { return lbPartialAnomaly; }
        public VScrollBar GetVScrollBarPartialAnomaly() { return vsPartialAnomaly; }
        public TextBox GetTextBoxPartialNbParcel() { return tbPartialNbParcel; }
        public TextBox GetTextBoxPartialDescription() { return tbPartialDescription; }
        public ListBox2Derived GetListBoxParcelAnomaly() { return lbParcelAnomaly; }
        public VScrollBar GetVScrollBarParcelAnomaly() { return vsParcelAnomaly; }
        public ListBox2Derived GetListBoxMethodsToPay() { return lbMethodsToPay; }
        public VScrollBar GetVScrollBarMethodsToPay() { return vsMethodsToPay; }
        public System.Windows.Forms.ComboBox GetComboBoxCurrency() { return cbCurrency; }
        public TextBox GetTextBoxPaymentAmount() { return tbPaymentAmount; }
        public TextBox GetTextBoxPaymentAmountDue() { return tbPaymentAmountDue; }
        public System.Windows.Forms.Label GetLabelJobDone() { return lJobDone; }
        public ListBox2Derived GetListBoxWaitingReason() { return lbWaitingReason; }
        public VScrollBar GetVScrollBarWaitingReason() { return vsWaitingReason; }
        public TextBox GetTextBoxWaitingReasonOther() { return tbWaitingReasonOther; }
        public System.Windows.Forms.Button GetButtonWaitingReasonKeyboard() { return bWaitingReasonKeyb; }
        public ListBox2Derived GetListBoxTankingUpOrganization() { return lbTankingUpOrganization; }
        public VScrollBar GetVScrollBarTankingUpOrganization() { return vsTankingUpOrganization; }
        public TextBox GetTextBoxTankUpKm() { return tbTankUpKm; }
        public TextBox GetTextBoxTankUpLiters() { return tbTankUpLiters; }
        public TextBox GetTextBoxTankUpOrganisation() { return tbTankUpOrganisation; }
        public System.Windows.Forms.Label GetLabelTankUpKm() { return lTankUpKm; }
        public System.Windows.Forms.Label GetLabelTankUpLiters() { return lTankUpLiters; }
        public System.Windows.Forms.Button GetButtonTankUpKmKeyb() { return bTankUpKmKeyb; }
        public System.Windows.Forms.Button GetButtonTankUpLitersKeyb() { return bTankUpLitersKeyb; }
        public System.Windows.Forms.Button GetButtonTankUpOrganisationKeyb() { return bTankUpOrganisationKeyb; }
        public PictureBox GetPictureBoxUnloadingGps() { return pbUnloadingPh1Gps; }
        public PictureBox GetPictureBoxLoadingGps() { return pbLoadingPh1Gps; }

        public void SetButtonAccess(bool canAccess)
        {
            // The three menu buttons follow canAccess, while login and logoff follow IsLogged
            // whatever canAccess is.
            btnMenuPlanning.Visible = canAccess;
            btnMenuCurrentTask.Visible = canAccess;
            btnMenuStop.Visible = canAccess;
            // Login and logoff share one place on the options screen.
            bLogoff.Visible = IsLogged;
            bLogin.Visible = !IsLogged;
        }

        public void InitTools()
        {
            // The check list button needs both the job manager and its check list config. The
            // picture button follows its own flag.
            btnMenuCheckList.Visible = JobMgrEnabled && JobMgrConfig.CheckListEnabled;
            bMenuPicture.Visible = _pictureMenuButtonEnabled;
        }

        public void InitCustomOptions()
        {
            // Set only when the options module is initialised, so it shows the time of entry and
            // is not refreshed.
            lSystemTime.Text = TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("dd/MM/yyyy HH:mm");
            lLastPing.Text = LastPing;
        }

        // The load capacity screen has no value buttons on this form.
        public void LoadCapacitySetDefaultColor() { CompactLogManager.Logger.In(); }
        public void LoadCapacitySetSelectedColor() { CompactLogManager.Logger.In(); }

        public void OnShowADROrRefund(bool shown, bool onDetailsPlanning)
        {
            // onDetailsPlanning wins; otherwise the screen whose init is running decides. For
            // example, the init of LoadingPh2 uses tbLoadingPh2Content, and any other screen does
            // nothing.
            switch (onDetailsPlanning ? JobSubmodule.DetailsPlanning : _initJobSubmodule)
            {
                case JobSubmodule.DetailsPlanning: OnShowADROrRefund(shown, tbDetailsPlanningContent, pbDetailsPlanningContentComplete, onDetailsPlanning); break;
                case JobSubmodule.LoadingPh1: OnShowADROrRefund(shown, tbLoadingPh1Content, pbLoadingPh1ContentComplete, onDetailsPlanning); break;
                case JobSubmodule.LoadingPh2: OnShowADROrRefund(shown, tbLoadingPh2Content, pbLoadingPh2ContentComplete, onDetailsPlanning); break;
                case JobSubmodule.UnloadingPh1: OnShowADROrRefund(shown, tbUnloadingPh1Content, pbUnloadingPh1ContentComplete, onDetailsPlanning); break;
                case JobSubmodule.UnloadingPh2: OnShowADROrRefund(shown, tbUnloadingPh2Content, pbUnloadingPh2ContentComplete, onDetailsPlanning); break;
            }
        }

        public void ShowADR(bool shown, bool onDetailsPlanning)
        {
            switch (onDetailsPlanning ? JobSubmodule.DetailsPlanning : _initJobSubmodule)
            {
                case JobSubmodule.DetailsPlanning: ShowADR(shown, pnDetailsPlanningADR); break;
                case JobSubmodule.LoadingPh1: ShowADR(shown, pnLoadingPh1ADR); break;
                case JobSubmodule.LoadingPh2: ShowADR(shown, pnLoadingPh2ADR); break;
                case JobSubmodule.UnloadingPh1: ShowADR(shown, pnUnloadingPh1ADR); break;
                case JobSubmodule.UnloadingPh2: ShowADR(shown, pnUnloadingPh2ADR); break;
            }
        }

        public void ShowRefund(bool shown, bool onDetailsPlanning)
        {
            // Only the details planning and the two unloading screens have refund controls; on
            // other screens nothing happens.
            switch (onDetailsPlanning ? JobSubmodule.DetailsPlanning : _initJobSubmodule)
            {
                case JobSubmodule.DetailsPlanning: ShowRefund(shown, pnDetailsPlanningRefund, lDetailsPlanningRefund, onDetailsPlanning); break;
                case JobSubmodule.UnloadingPh1: ShowRefund(shown, pnUnloadingPh1Refund, lUnloadingPh1Refund, onDetailsPlanning); break;
                case JobSubmodule.UnloadingPh2: ShowRefund(shown, pnUnloadingPh2Refund, lUnloadingPh2Refund, onDetailsPlanning); break;
            }
        }
        #endregion

        #region job screens hooks
        public void InitCustomUnloadingDrivePhase()
        {
            // The timer is reset only on a fresh entry, not on coming back. The details flag makes
            // ManageDrivingDetails aware of what it has already done.
            if (!_isBack)
            {
                SetResetTime(lUnloadingPh1Timer);
            }
            ManageDrivingDetails(wbUnloadingPh1, ref _unloadingPh1DetailsSet);
            ManageAutomaticMessage(JobSubmodule.UnloadingPh1);
        }

        public void InitCustomUnloadingWaitPhase()
        {
            if (!_isBack)
            {
                SetResetTime(lUnloadingPh2Timer);
            }
            ManageJobDetails(JobSubmodule.UnloadingPh2);
            // Recording UnloadingPh2 replaces a remembered Problem, so GetPhaseJobSubmodule
            // returns the wait screen after it.
            LastWaitingPhaseJobSubmodule = JobSubmodule.UnloadingPh2;
            ManageAutomaticMessage(JobSubmodule.UnloadingPh2);
        }

        public void InitCustomUnloadingActivityPhase()
        {
            if (!_isBack)
            {
                // The details are loaded only on a fresh entry; coming back keeps the content
                // already shown.
                ManageJobDetails(JobSubmodule.UnloadingPh3);
            }
            ManageAutomaticMessage(JobSubmodule.UnloadingPh3);
        }

        /// <summary>
        /// Remembers which screen of the wait job was shown, for GoToJobSubmodule.
        /// </summary>
        public void InitCustomWaitingReason() { LastWaitJobSubmodule = JobSubmodule.WaitingReason; }
        public void InitCustomWaiting() { LastWaitJobSubmodule = JobSubmodule.Waiting; }

        // Project hooks with nothing to add on this form.
        public void OnCustomWaitingReasonClick() { CompactLogManager.Logger.In(); }
        public void InitCustomTankingUp() { CompactLogManager.Logger.In(); }
        public void OnCustomTankingUpClick() { CompactLogManager.Logger.In(); }
        public void InitCustomAmount() { CompactLogManager.Logger.In(); }
        public void InitCustomPayment() { CompactLogManager.Logger.In(); }
        public void InitCustomFreePayment() { CompactLogManager.Logger.In(); }
        public void InitCustomResting() { CompactLogManager.Logger.In(); }
        public void InitCustomPrivate() { CompactLogManager.Logger.In(); }
        public void InitCustomSleeping() { CompactLogManager.Logger.In(); }
        public void InitCustomDriveToQG() { CompactLogManager.Logger.In(); }
        public void InitCustomLoadingQG() { CompactLogManager.Logger.In(); }
        public void InitCustomGarageQG() { CompactLogManager.Logger.In(); }
        public void InitCustomCoupling() { CompactLogManager.Logger.In(); }
        public void InitCustomUncoupling() { CompactLogManager.Logger.In(); }
        public void InitCustomOther() { CompactLogManager.Logger.In(); }
        public void InitCustomPoliceCustoms() { CompactLogManager.Logger.In(); }
        public void InitCustomCheckList(bool isBack) { CompactLogManager.Logger.In(); }
        public void OnCustomCheckListDone() { CompactLogManager.Logger.In(); }
        /// <summary>
        /// Only logs the version the database was updated from.
        /// </summary>
        public void DBUpdated(string previousVersion) { CompactLogManager.Logger.Debug("DBUpdated from " + previousVersion); }

        /// <summary>
        /// The true argument makes any call a compile error.
        /// </summary>
        [Obsolete("SetCurrentInformation() is obsolete. Use JobInfo to store information on a job instead", true)]
        public void SetCurrentInformation() { }

        public void ShowConfirmIfDebug(string message)
        {
            // Shown only when local debugging is on; otherwise nothing happens.
            if (_debugLocalEnabled)
            {
                ShowConfirmMsg(message, false, SoundManager.Sound.Error);
            }
        }

        private void ManageJobDetails(JobSubmodule js)
        {
            // DetailsPlanning shows the selected job in the planning view; other screens show the
            // current job. Values not matched, UnloadingPh3 included, fall to wbUnloadingPh3.
            bool planning = js == JobSubmodule.DetailsPlanning;
            SetJobDetailText(planning ? wbPlanningDetails : js == JobSubmodule.LoadingPh2 ? wbLoadingPh2 : js == JobSubmodule.UnloadingPh2 ? wbUnloadingPh2
                : js == JobSubmodule.LoadingPh3 ? wbLoadingPh3 : wbUnloadingPh3, !planning);
        }

        /// <summary>
        /// Shows the job details of the current or of the selected job in the web view.
        /// </summary>
        private void SetJobDetailText(JavascriptApi wb, bool currentJob)
        {
            // GetJobDetails must run first: it fills _selectedJobContentText, which the next line
            // writes into the web view.
            GetJobDetails(currentJob ? CurrentJobBase : SelectedJobBase);
            SetDocumentText(wb, _selectedJobContentText, _jobDetailsHeadBuilder.GetHeadFragment(), null);
        }

        /// <summary>
        /// Shows the instruction the job gives for the start of this phase, once per entry.
        /// </summary>
        private void ManageAutomaticMessage(JobSubmodule js)
        {
            // Coming back to a screen does not show its instruction again.
            if (_isBack)
                return;

            // The drive screens take the drive text, the wait screens the wait text, and any other
            // screen the activity text. A null or empty text shows nothing.
            string text = js == JobSubmodule.LoadingPh1 || js == JobSubmodule.UnloadingPh1 ? CurrentJobBase.InstructionTextAtStartDrivePhase
                : js == JobSubmodule.LoadingPh2 || js == JobSubmodule.UnloadingPh2 ? CurrentJobBase.InstructionTextAtStartWaitPhase
                : CurrentJobBase.InstructionTextAtStartActivityPhase;
            if (!string.IsNullOrEmpty(text))
            {
                ShowConfirmText("JobInstructions", text, SoundManager.Sound.NOTIFY);
            }
        }
        #endregion

        #region jobs
        public string GetJobSynchroName() { return _jobSynchroNameConst; }
        public string GetJobObjectName() { return _jobObjectNameConst; }

        /// <summary>
        /// The job's type string is converted through Job.ToType before comparing.
        /// </summary>
        public bool IsUnloadJob(JobBase job) { return Job.ToType(job.Type) == Job.JobType.UNLOAD; }
        public bool IsWaitJob(JobBase job) { return Job.ToType(job.Type) == Job.JobType.WAIT; }

        public void LaunchUnloadJob()
        {
            // An unload job always starts at the drive phase.
            LaunchJobMainMenu(Job.JobType.UNLOAD, Phase.PhaseType.DRIVE);
        }

        /// <summary>
        /// A planned warehouse job starts at its phase, the activity; other planned jobs are not
        /// launched from the planning.
        /// </summary>
        protected override void LaunchCustomJob()
        {
            // Other job types launch nothing here.
            Job.JobType jobType = Job.ToType(SelectedJobBase.Type);
            if (jobType == Job.JobType.LOADING_WAREHOUSE)
                LaunchJobMainMenu(jobType, Phase.PhaseType.LOADING_WAREHOUSE);
            else if (jobType == Job.JobType.UNLOADING_WAREHOUSE)
                LaunchJobMainMenu(jobType, Phase.PhaseType.UNLOADING_WAREHOUSE);
        }

        public void LaunchCheckList(bool showSuspendMsg)
        {
            LaunchJobMainMenu(Job.JobType.CHECKLIST, Phase.PhaseType.CHECKLIST, showSuspendMsg);
        }

        /// <summary>
        /// Unplanned jobs are looked up by the string form of the job type.
        /// </summary>
        public JobBase GetCustomUnplannedLoadJob() { return DbMobile.GetUnplannedJob(Job.TypeToString(Job.JobType.LOAD)); }
        public JobBase GetCustomUnplannedUnloadJob() { return DbMobile.GetUnplannedJob(Job.TypeToString(Job.JobType.UNLOAD)); }

        public StopType GetCurrentStopType()
        {
            // Only stop job types map to a stop type; any other, for example LOAD, gives NONE.
            switch (CurrentJobType)
            {
                case Job.JobType.WAIT: return StopType.WAITING;
                case Job.JobType.REST: return StopType.RESTING;
                case Job.JobType.PRIVATE: return StopType.PRIVATE;
                case Job.JobType.SLEEP: return StopType.SLEEPING;
                case Job.JobType.LOADQG: return StopType.LOADINGQG;
                case Job.JobType.GARAGEQG: return StopType.GARAGEQG;
                case Job.JobType.COUPLING: return StopType.COUPLING;
                case Job.JobType.UNCOUPLING: return StopType.UNCOUPLING;
                case Job.JobType.POLICECUSTOMS: return StopType.POLICECUSTOMS;
                case Job.JobType.BREAKDOWN: return StopType.BREAKDOWN;
                case Job.JobType.CHECKLIST: return StopType.CHECKLIST;
                case Job.JobType.DRIVETOQG: return StopType.DRIVETOQG;
                case Job.JobType.OTHER: return StopType.OTHER;
                default: return StopType.NONE;
            }
        }

        /// <summary>
        /// REST and SLEEP count as resting, but only SLEEP is sleeping mode.
        /// </summary>
        private bool IsResting(Job.JobType jobType) { return jobType == Job.JobType.REST || jobType == Job.JobType.SLEEP; }
        private bool IsSleepingMode(Job.JobType jobType) { return jobType == Job.JobType.SLEEP; }

        /// <summary>
        /// Every job but the loads, unloads and the undefined job.
        /// </summary>
        private bool IsStopsJob(Job.JobType jobType)
        {
            // NONE and the two warehouse types are excluded too, so for example WAIT or CHECKLIST
            // is a stop.
            switch (jobType)
            {
                case Job.JobType.NONE:
                case Job.JobType.UNDEFINED:
                case Job.JobType.LOAD:
                case Job.JobType.UNLOAD:
                case Job.JobType.LOADING_WAREHOUSE:
                case Job.JobType.UNLOADING_WAREHOUSE:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// A stop cannot interrupt another stop.
        /// </summary>
        private bool CanStartStopsJob(Job.JobType currentJobType) { return !IsStopsJob(currentJobType); }

        /// <summary>
        /// Matches enum member names exactly: "DRIVE" is defined, "drive" is not.
        /// </summary>
        public bool PhaseTypeIsDefined(string phaseTypeStr) { return Enum.IsDefined(typeof(Phase.PhaseType), phaseTypeStr); }

        public void SetLastJobSubmodule(bool firstPhase)
        {
            bool load = IsLoadJob(CurrentJobBase);
            // For example, an unload job that is not in its first phase gives UnloadingPh2. The
            // setter persists it only if it changed.
            LastJobSubmodule = firstPhase ? (load ? JobSubmodule.LoadingPh1 : JobSubmodule.UnloadingPh1) : (load ? JobSubmodule.LoadingPh2 : JobSubmodule.UnloadingPh2);
        }

        /// <summary>
        /// A planned job in a phase where the vehicle stands still.
        /// </summary>
        public bool IsPlannedStoppedPhase()
        {
            // The null checks come before the GPS state lookup, which needs the current phase.
            return CurrentJobBase != null && CurrentJobBase.IsPlanned && CurrentJobBase.CurrentPhase != null
                && Phase.GetGpsState(CurrentJobBase.CurrentPhase.Type) == CompactPositionManager.PositionMgr.PositionState.Off;
        }

        public double GetTotalRefund() { return CurrentJobBase.TotalRefund; }

        /// <summary>
        /// A new wrapper on each call.
        /// </summary>
        public CustomJobState GetCustomJobState(JobBase job) { return new ProjectJobState(job); }

        // Signature, partial anomalies and payments of an aborted sub screen are dropped; no
        // confirmation is asked.
        public void ClearAbortedPhaseActivityInfo()
        {
            ClearSignatureInfo();
            ClearPartialAnomaliesInfo();
            if (JobMgrConfig.PaymentEnabled)
            {
                ClearPaymentInfo();
            }
        }

        public string GetAbortedPhaseActivityConfirmationKey() { return string.Empty; }

        public bool IsNextJobToExecute(JobBase job)
        {
            // The first planned job neither executed nor cancelled decides, by reference. For
            // example, with A executed and B pending, only B returns true. If every planned job is
            // done or cancelled, the result is false.
            foreach (JobBase plannedJob in PlannedJobs)
            {
                if (!plannedJob.Executed && !plannedJob.Cancelled)
                    return plannedJob == job;
            }
            return false;
        }

        /// <summary>
        /// All jobs grouped by their planning (trip) code, in planning order.
        /// </summary>
        private List<Trip> GetTripsByCode()
        {
            var trips = new List<Trip>();
            // Trips are kept in the order their code first appears, and each job is looked up
            // among the trips already built. For example, A (T1, executed), B (T1) and C (T2) give
            // T1 with two jobs and one executed, and T2 with one job and none executed.
            foreach (JobBase job in DbMobile.GetJobs(true))
            {
                Trip trip = trips.Find(t => t.Code == job.PlanningCustomerId);
                if (trip == null)
                {
                    trip = new Trip { Code = job.PlanningCustomerId };
                    trips.Add(trip);
                }
                trip.Jobs.Add(job);
                if (job.Executed)
                    trip.ExecutedCount++;
            }
            return trips;
        }

        /// <summary>
        /// The trip that is started and not finished.
        /// </summary>
        private Trip GetCurrentTrip(List<Trip> trips)
        {
            // With the trips of that example, T1 (1 of 2 executed) is current and T2 (none) is
            // not. A fully executed trip never matches, and only the first match is returned.
            return trips.Find(t => t.ExecutedCount > 0 && t.ExecutedCount < t.Jobs.Count);
        }

        /// <summary>
        /// The planned job that follows in the trip.
        /// </summary>
        private JobBase GetNextJob(Trip trip)
        {
            // The first job of the trip neither executed nor cancelled is matched by Id, so the
            // PlannedJobs instance is returned. The result is null if the trip has no such job or
            // PlannedJobs lacks it.
            JobBase next = trip.Jobs.Find(j => !j.Executed && !j.Cancelled);
            if (next != null)
            {
                foreach (JobBase plannedJob in PlannedJobs)
                {
                    if (plannedJob.Id == next.Id)
                        return plannedJob;
                }
            }
            return null;
        }
        #endregion

        #region planning and options helpers
        private string GetPlanningDate()
        {
            return TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("dd/MM/yyyy");
        }

        private string GetCurrentLoginInfo()
        {
            // Driver only gives "D", both give "D - V", a vehicle alone gives " - V", and neither
            // gives an empty string.
            return (_selectedDriver != null ? _selectedDriver.Name : string.Empty)
                + (_selectedVehicle != null ? " - " + _selectedVehicle.Name : string.Empty);
        }

        private void DisplayPlanningInstructionButtons()
        {
            // The instruction button shows only when the planning has instruction text.
            pbPlanningInstruction.Visible = !string.IsNullOrEmpty(GetPlanningInstructions());
        }

        private void SwitchNightMode()
        {
            // Green means on and red means off after the toggle.
            NightMode = !NightMode;
            bNightMode.BackColor = NightMode ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            PlaySound(SoundManager.Sound.ClickSound);
        }

        private void GpsClick()
        {
            // Switches the sending of the GPS data on or off.
            GPSData = !GPSData;
            PlaySound(SoundManager.Sound.ClickSound);
        }

        /// <summary>
        /// Dials with an empty number; StartSms opens "sms:" with no recipient.
        /// </summary>
        private void PhoneClick() { ((IPhoneManager)this).DialNumber(string.Empty); }
        private void StartSms() { ((IUrlOpener)this).Open("sms:"); }
        /// <summary>
        /// Both panels open at the module's left and top.
        /// </summary>
        private void ShowGPSDebugPanel() { ShowPanel(pnGPSDebug, _MODULE_LEFT, _MODULE_TOP); }
        private void ShowDbbPhoneSettings() { ShowPanel(pnPhoneSettings, _MODULE_LEFT, _MODULE_TOP); }
        #endregion
    }
}
