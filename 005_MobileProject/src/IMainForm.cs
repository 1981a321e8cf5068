/*
 * Defines the contract a mobile main form fulfils so shared code can drive it without knowing the
 * concrete form. It covers screen navigation, switching modules and submodules, exposing each
 * screen's WinForms and OpenNETCF controls, naming sync objects and message categories, reacting
 * to user commands, and per-job-type hooks. Modules, submodules, job types and phase types cross
 * the interface as Object, and matching methods return their System.Type, so the implementer alone
 * fixes their concrete types. Getters hand out live controls rather than copies of their values,
 * so callers act directly on the form's UI.
 */
using System;
using CompactJobManager;
using CompactModuleManager;

namespace MobileProject
{
	public interface IMainForm
	{
		void InitializeCustomComponent();

		void SetupCustomModules();
		
		
		
		void InitTools();
		
		/// <summary>
		/// One flag toggles access to the form's buttons; which buttons it affects is left to the
		/// implementer.
		/// </summary>
		void SetButtonAccess(bool canAccess);
		
		int GetSendInMaxQuick();
		
		int GetSendInMaxSlow();

		/// <summary>
		/// Message categories and groups come in name strings plus a one-byte group code, grouped
		/// by concern: job events, login and logoff, load capacity and parking. Misspelled names
		/// such as "Capactity" are part of the contract and must match in implementers.
		/// </summary>
		string GetJobDoneCategoryName();
		
		string GetJobStatusChangedCategoryName();

		string GetLoginCategoryName();
		
		string GetLogoffCategoryName();
		
		string GetLoginMgtGroupName();
		
		byte GetLoginMgtGroupCode();

		string GetLoadCapactityCategoryName();

		string GetLoadCapactityGroupName();

		byte GetLoadCapactityGroupCode();

		string GetParkingCategoryName();

		string GetParkingGroupName();

		byte GetParkingGroupCode();

		/// <summary>
		/// The caller gets back only Object, so it can learn the real module type only through this
		/// Type.
		/// </summary>
		Type GetModuleType();
		
		/// <summary>
		/// Module comparison and selection take Object; an argument of another type than
		/// GetModuleType returns is outside what the signatures constrain.
		/// </summary>
		bool ModuleEqualsToCurrent(Object m);
		
		void SetCurrentModule(Object module);
		
		void DoInitModule(Object module);

		void InitModules();

		void InitSubmodules();
		
		void SetDefaultSubmodule();

		void SetDefaultModule();
		
		void ShowMenu();

		void HideMenu();

		void GoToBadStateScreen();
		
		void GoToLoginScreen();
		
		void GoToVehicleKmScreen();

		void GoToPlanningScreen();
		
		void GoToDetailsPlanningScreen();	
	
		/// <summary>
		/// The flag lets a caller ask for the message screen to be initialised again even when it
		/// is already set up.
		/// </summary>
		void GoToMessageScreen(bool forceInit);
		
		void GoToOptionsScreen();
		
		void GoToSignatureScreen();

		void GoToSignatureDetailsScreen();

		void GoToJobDoneScreen();
		
		void GoToCancelDrivingScreen();
		
		void GoToProblemScreen();

		void GoToDrivingScreen();
		
		void GoToWaitingReasonScreen();
		
		void GoToWaitingScreen();
		
		void GoToStopsScreen();
		
		void GoToCancelPlannedJobScreen();

		
		
		void GoToMenu();

		void GoToJob();

		void GoToScanPreparationScreen();
		
		void GoToLoadCapacityScreen();
		
		void GoToLoadingWaitingScreen();
		
		void GoToLoadingActivityScreen();
		
		void GoToUnloadingWaitingScreen();
		
		void GoToUnloadingActivityScreen();
		
		void GoToPartialAnomalyScreen();
		
		void GoToAmountScreen();
		
		/// <summary>
		/// Same force-initialisation choice as the message screen, under a different parameter
		/// name.
		/// </summary>
		void GoToPaymentScreen(bool mustForceInit);
		
		/// <summary>
		/// The target screen depends on the command value, a type nested in MainFormBase, rather
		/// than being fixed by the method name.
		/// </summary>
		void GoToRightPhaseActivityScreen(MainFormBase.Command cmd);
		
		void GoToPlanningWrongOrderScreen();
		
		void GoToFreePaymentScreen();
		
		/// <summary>
		/// Screen-state queries; each reports whether its screen is the one shown now.
		/// </summary>
		bool IsOnPlanningScreen();
		
		bool IsOnMainScreen();
		
		bool IsOnOptionScreen();
		
		bool IsOnMessageScreen();
		
		bool IsOnProblemScreen();
		
		bool IsOnBadStateScreen();
		
		bool IsOnWaitingReasonScreen();
		
		bool IsOnCancelDrivingScreen();
		
		bool IsOnCancelPlannedJobScreen();
		
		bool IsOnTankingUpScreen();

		bool IsOnPartialAnomalyScreen();

		bool IsOnParcelAnomalyScreen();
		
		bool IsOnPlanningWrongOrderScreen();
		
		bool IsOnJobDoneScreen();
		
		

		/// <summary>
		/// Main submodules are shown in this panel. The two predicates let the implementer decide,
		/// per submodule, whether the previous-submodule list is cleared or the submodule is left
		/// out of it.
		/// </summary>
		System.Windows.Forms.Panel GetMainPanel();
		
		bool MustClearPreviousMainSubmoduleList(Object mainSubmodule);
		
		bool MustNotAddInPreviousMainSubmoduleList(Object mainSubmodule);
		
		Type GetMainSubmoduleType();
		
		void InitMainSubmodules();
		
		void DoInitMainSubmodule(Object mainSubmodule);
		
		Object GetCurrentMainSubmodule();
		
		bool MainSubmoduleEqualsToCurrent(Object m);
		
		void SetMainSubmodule(Object mainSubmodule);
		
		void SetMainSubmoduleFocus();
		
		
		/// <summary>
		/// Job submodules mirror the main-submodule members, but have their own panel and
		/// previous-submodule predicates.
		/// </summary>
		System.Windows.Forms.Panel GetJobPanel();
		
		bool MustClearPreviousJobSubmoduleList(Object jobSubmodule);
		
		bool MustNotAddInPreviousJobSubmoduleList(Object jobSubmodule);
		
		Type GetJobSubmoduleType();
		
		void InitJobSubmodules();
			
		void DoInitJobSubmodule(Object jobSubmodule);
		
		Object GetCurrentJobSubmodule();
		
		/// <summary>
		/// Returns the current job submodule as an int, beside the Object form from
		/// GetCurrentJobSubmodule, for callers that need a number.
		/// </summary>
		int GetCurrentJobSubmoduleAsInt();

		bool JobSubmoduleEqualsToCurrent(Object m);
		
		void GoToJobSubmodule();
		
		void SetJobSubmodule(Object jobSubmodule);
		
		void ResetJobSubmodule();
		

		
		
		
		
		
		
		

		/// <summary>
		/// Buttons on the planning details screen are PictureBox controls, not Button.
		/// </summary>
		System.Windows.Forms.PictureBox GetDetailsPlanningFwdButton();
		
		System.Windows.Forms.PictureBox GetDetailsPlanningCancelJobButton();
		
		System.Windows.Forms.PictureBox GetDetailsPlanningInstructionsButton();
		
		DbHelperFwk GetDbMobile();

		/// <summary>
		/// Receives the previous database version as a string so the implementer can react to a
		/// change from that version.
		/// </summary>
		void DBUpdated(string previousVersion);
		
		void WaitClockSynch();

		void InitCustomOptions();

		/// <summary>
		/// Controls of the options screen, returned so shared code can fill or wire them.
		/// </summary>
		System.Windows.Forms.Label GetLabelVersion();
		
		System.Windows.Forms.Label GetLabelProjectName();
		
		System.Windows.Forms.ComboBox GetComboBoxLanguage();

		System.Windows.Forms.Label GetWelrodexAddressLabel();

		System.Windows.Forms.Label GetWelrodexWebSiteLabel();

		System.Windows.Forms.Label GetWelrodexContactLabel();

		System.Windows.Forms.Label GetWelrodexPhoneLabel();

		System.Windows.Forms.Label GetLabelSerial();

		System.Windows.Forms.Label GetLabelDeviceName();
		
		System.Windows.Forms.Label GetLabelLastPing();

		System.Windows.Forms.Label GetLabelSystemTime();
		
		System.Windows.Forms.Label GetLabelApn();

		System.Windows.Forms.ComboBox GetComboBoxApn();

		System.Windows.Forms.Button GetButtonGps();

		System.Windows.Forms.Button GetButtonPhone();

		System.Windows.Forms.Button GetButtonPhoneSettings();

		System.Windows.Forms.Button GetButtonSms();

		System.Windows.Forms.Button GetButtonLinkDbb();

		System.Windows.Forms.Label GetLabelLinkDbb();

		System.Windows.Forms.Button GetButtonRestart();

		System.Windows.Forms.Button GetButtonLogOff();

        System.Windows.Forms.Button GetButtonSwitchNavigator();

        System.Windows.Forms.Button GetButtonNightMode();

        System.Windows.Forms.Label GetLabelBatteryLevel();

		/// <summary>
		/// The battery gauge is the OpenNETCF ProgressBar2, not the standard WinForms progress bar.
		/// </summary>
		OpenNETCF.Windows.Forms.ProgressBar2 GetProgressBarBatteryLevel();

		System.Windows.Forms.Button GetButtonResetNavigatorSettings();

		System.Windows.Forms.Button GetButtonMenu();
		
		
		
		/// <summary>
		/// Name strings for the job object and for each synchronised data set; they must match the
		/// names used wherever sync objects are looked up.
		/// </summary>
		string GetJobObjectName();

        string GetJobSynchroName();

		string GetProjectSyncName();

		string GetTAndTMessengerSyncName();

		string GetCustomMessengerSyncName();

		string GetTAndTParameterSyncName();

		string GetParameterSyncName();

		string GetTranslationSyncName();

		string GetTAndTLoginSyncName();

		string GetTAndTGeofencingSyncName();

		string GetTAndTInfoTraficSyncName();

		
	

		/// <summary>
		/// Handlers for user commands; only selection receives data, the code currently scanned.
		/// </summary>
		void OnNavigateCommand();

		void OnSelectCommand(string currentScannedCode);

		void OnSearchCommand();

		void OnDetailsCommand();

		void OnBackCommand();

		void OnForwardCommand();

		void OnPhotoCanceledCommand();
		
		void OnBtnLeftCommand();
		
		void OnStopCommand();
		
		void OnProblemCommand();
		
		

		/// <summary>
		/// The flag reports whether jobs were recovered.
		/// </summary>
		void JobsRecovered(bool recovered);
		
		void OnNoSuspendedJobRecovered();

		void OnActivityProblem();

		void OnAbortPhaseActivity();
		
		void OnAbortProblem();

		/// <summary>
		/// The finished job's final state comes as a CompactJobManager.JobState.
		/// </summary>
		void EndJob(CompactJobManager.JobState finishedJobState);
		
		bool CustomLaunchStopsJobMainMenu(string jobTypeStr, string phaseTypeStr);
		
		/// <summary>
		/// Overload with an extra flag on whether to go to the job submodule; the shorter overload
		/// leaves that choice to the implementer.
		/// </summary>
		bool CustomLaunchStopsJobMainMenu(bool goToJobSubmodule, string jobTypeStr, string phaseTypeStr);

		void InitDrivingJobs();

		void InitStoppedJobs();

		/// <summary>
		/// Both elapsed time and clock time arrive already formatted as strings.
		/// </summary>
		void SetTime(string elapsed, string time);

		/// <summary>
		/// Two hooks the implementer uses to customise how inactivity is handled: skipping the
		/// message and not returning to the menu.
		/// </summary>
		bool CustomInactivityMessageNotNeeded();
		
		bool MustNotGoOnMenuWhenInactivity();
		
		
		
		/// <summary>
		/// Undefined-reason screen: list, scrollbar and label, filled by separate stopped and
		/// driving variants.
		/// </summary>
		System.Windows.Forms.Label GetLabelUndefinedReason();
		
		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxUndefinedReason();
		
		System.Windows.Forms.VScrollBar GetVScrollBarUndefinedReason();
		
		void AddStoppedUndefinedReasons();
		
		/// <summary>
		/// The driving variant is told whether a suspended job exists, so it can offer different
		/// reasons in that case.
		/// </summary>
		void AddDrivingUndefinedReasons(bool hasSuspendedJob);
		
		/// <summary>
		/// Maps a job type string to the phase type string a job started from this screen begins
		/// in.
		/// </summary>
		string GetPhaseTypeStrToStartFromUndefined(string jobTypeStr);
		
		
		

		/// <summary>
		/// Planning screen controls, followed by hooks for the list, instructions, wrong-order
		/// screen and details screen.
		/// </summary>
		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxPlanning();
		
		System.Windows.Forms.VScrollBar GetVScrollBarPlanning();
		
		System.Windows.Forms.Panel GetPanelPlanning();
		
		void OnInitPlanningList();

		string GetPlanningInstructions();
		
		string GetGlobalInstructions();
		
		void InitCustomPlanningWrongOrder();
		
		void OnCustomPlanningWrongOrderClick();
		
		void InitCustomDetailsPlanning();
		
		
		

		/// <summary>
		/// The cancel-planned-job, cancel-driving, problem and waiting-reason screens each expose
		/// an OpenNETCF list, a scrollbar and a text box; most also have an InitCustom and an
		/// OnCustom...Click hook pair.
		/// </summary>
		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxCancelPlannedJob();
		
		System.Windows.Forms.VScrollBar GetVScrollBarCancelPlannedJob();
		
		System.Windows.Forms.TextBox GetTextBoxCancelPlannedJobDescription();



		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxCancelDriving();
		
		System.Windows.Forms.VScrollBar GetVScrollBarCancelDriving();
		
		System.Windows.Forms.TextBox GetTextBoxCancelDrivingOther();
		
		void InitCustomCancelDriving();
		
		void OnCustomCancelDrivingClick();



		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxProblem();
		
		System.Windows.Forms.VScrollBar GetVScrollBarProblem();
		
		System.Windows.Forms.TextBox GetTextBoxProblem();
		
		System.Windows.Forms.Label GetLabelProblem();
		
		void InitCustomProblem();
		
		void OnCustomProblemClick();
		
		

		/// <summary>
		/// Load jobs get a predicate, a launcher and one init hook per phase (drive, wait,
		/// activity); unload jobs below follow the same shape.
		/// </summary>
		bool IsLoadJob(CompactJobManager.JobBase job);

		void LaunchLoadJob();
		

		void InitCustomLoadingDrivePhase();

		void InitCustomLoadingWaitPhase();
		
		

		void InitCustomLoadingActivityPhase();
	
		
		

		bool IsUnloadJob(CompactJobManager.JobBase job);

		void LaunchUnloadJob();
		

		void InitCustomUnloadingDrivePhase();
		
		void InitCustomUnloadingWaitPhase();
		
		

		void InitCustomUnloadingActivityPhase();
		
		
		

		System.Windows.Forms.Panel GetPanelLoadCapactity();
		
		/// <summary>
		/// Two calls switch the load-capacity screen between its default and selected colours.
		/// </summary>
		void LoadCapacitySetDefaultColor();
		
		void LoadCapacitySetSelectedColor();
		
		
		

		/// <summary>
		/// Partial anomaly takes a parcel count and a description as free text boxes; parcel
		/// anomaly only has a list.
		/// </summary>
		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxPartialAnomaly();
		
		System.Windows.Forms.VScrollBar GetVScrollBarPartialAnomaly();
		
		System.Windows.Forms.TextBox GetTextBoxPartialNbParcel();
		
		System.Windows.Forms.TextBox GetTextBoxPartialDescription();

		
		

		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxParcelAnomaly();

		System.Windows.Forms.VScrollBar GetVScrollBarParcelAnomaly();



		void InitCustomAmount();
		
		
		

		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxMethodsToPay();
		
		System.Windows.Forms.VScrollBar GetVScrollBarMethodsToPay();

		System.Windows.Forms.ComboBox GetComboBoxCurrency();

		System.Windows.Forms.TextBox GetTextBoxPaymentAmount();

		System.Windows.Forms.TextBox GetTextBoxPaymentAmountDue();

		void InitCustomPayment();

		void InitCustomFreePayment();

		/// <summary>
		/// All three take the same pair: whether to show, and whether the details planning screen
		/// is the one involved.
		/// </summary>
		void OnShowADROrRefund(bool shown, bool onDetailsPlanning);

		void ShowADR(bool shown, bool onDetailsPlanning);

		void ShowRefund(bool shown, bool onDetailsPlanning);

		void InitCustomPackaging();



		System.Windows.Forms.Label GetLabelJobDone();



		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxWaitingReason();
		
		System.Windows.Forms.VScrollBar GetVScrollBarWaitingReason();
		
		System.Windows.Forms.TextBox GetTextBoxWaitingReasonOther();
		
		System.Windows.Forms.Button GetButtonWaitingReasonKeyboard();
		
		void InitCustomWaitingReason();
		
		void OnCustomWaitingReasonClick();

		
		

		void InitCustomWaiting();
		
		/// <summary>
		/// Jobs are tested here as JobBase objects, while stops and checklist jobs below are tested
		/// by type string.
		/// </summary>
		bool IsWaitJob(CompactJobManager.JobBase job);
		
		void InitCustomResting();

		bool IsResting();

		OpenNETCF.Windows.Forms.ListBox2Derived GetListBoxTankingUpOrganization();
		
		System.Windows.Forms.VScrollBar GetVScrollBarTankingUpOrganization();
		
		System.Windows.Forms.TextBox GetTextBoxTankUpKm();
		
		System.Windows.Forms.TextBox GetTextBoxTankUpLiters();
		
		System.Windows.Forms.TextBox GetTextBoxTankUpOrganisation();
		
		System.Windows.Forms.Label GetLabelTankUpKm();
		
		System.Windows.Forms.Label GetLabelTankUpLiters();

		System.Windows.Forms.Button GetButtonTankUpKmKeyb();
		
		System.Windows.Forms.Button GetButtonTankUpLitersKeyb();
		
		System.Windows.Forms.Button GetButtonTankUpOrganisationKeyb();
		
		void InitCustomTankingUp();
		
		void OnCustomTankingUpClick();

		
		

		void InitCustomPrivate();



		void InitCustomSleeping();
		
		
		
		/// <summary>
		/// Sleeping mode is decided from a job type string alone.
		/// </summary>
		bool IsSleepingMode(string jobTypeStr);
		
		
		

		void InitCustomDriveToQG();
		
		void InitCustomLoadingQG();
		
		void InitCustomGarageQG();
		

		
		void InitCustomCoupling();
		
		void InitCustomUncoupling();
		

		
		void InitCustomOther();



		void InitCustomPoliceCustoms();



		/// <summary>
		/// The flag controls whether a suspend message is shown when the checklist is launched.
		/// </summary>
		void LaunchCheckList(bool showSuspendMsg);
		
		/// <summary>
		/// Tells the checklist init whether it is reached by going back.
		/// </summary>
		void InitCustomCheckList(bool isBack);	

		System.Windows.Forms.PictureBox GetPictureBoxUnloadingGps();

		System.Windows.Forms.PictureBox GetPictureBoxLoadingGps();


		
		
		/// <summary>
		/// StopType is nested in CompactModuleManager.StopModule.
		/// </summary>
		CompactModuleManager.StopModule.StopType GetCurrentStopType();
		
		
		
		bool IsStopsJob(string jobTypeStr);

		bool IsCheckListJob(string jobTypeStr);

		/// <summary>
		/// Decides from the current job's type string whether a stops job may start.
		/// </summary>
		bool CanStartStopsJob(string currentJobTypeStr);



		/// <summary>
		/// The implementer builds and returns the job used for unplanned loads and unloads.
		/// </summary>
		CompactJobManager.JobBase GetCustomUnplannedLoadJob();

		CompactJobManager.JobBase GetCustomUnplannedUnloadJob();



		/// <summary>
		/// State of an aborted phase activity is cleared here; the confirmation key is read from
		/// the matching getter.
		/// </summary>
		void ClearAbortedPhaseActivityInfo();

		string GetAbortedPhaseActivityConfirmationKey();

		/// <summary>
		/// With the error flag set to true, any call through this interface is a compile-time
		/// error, yet implementers must still define the method.
		/// </summary>
		[Obsolete("SetCurrentInformation() is obsolete. Use JobInfo to store information on a job instead", true)]
		void SetCurrentInformation();



		/// <summary>
		/// Phase and job types are handled as Object plus their Type, with string conversion and a
		/// check that a phase type string is defined.
		/// </summary>
		bool PhaseTypeIsDefined(string phaseTypeStr);
		
		Type GetPhaseType();

		string	PhaseTypeToString(Object phaseType);
		
		Type GetJobType();
		
		string	JobTypeToString(Object jobType);

		/// <summary>
		/// The flag says whether the job is in its first phase when the last job submodule is set.
		/// </summary>
		void SetLastJobSubmodule(bool firstPhase);

		bool IsPlannedStoppedPhase();

		double GetTotalRefund();



		/// <summary>
		/// Returns the job's custom state, separate from the JobState passed to EndJob.
		/// </summary>
		CompactJobManager.CustomJobState GetCustomJobState(CompactJobManager.JobBase job);



		bool LastWaitingPhaseJobSubmoduleIsProblem();
		
		bool IsNextJobToExecute(CompactJobManager.JobBase job);
		
		
		
		
		/// <summary>
		/// Shows a confirmation with the message; the name ties it to debug runs, and when it shows
		/// is up to the implementer.
		/// </summary>
		void ShowConfirmIfDebug(string message);

		void OnCustomCheckListDone();
	}
}
