/*
 * Declares the screen enums and builds the Xamarin content of the form's panels. The numeric order
 * of Module, MainSubmodule and JobSubmodule is load-bearing: the panel arrays and several range
 * checks in MainForm.Screens.cs index or compare by these values. RegisterServices puts the form
 * into the service locator as control container and persistent storage. SetupPanelsLayout then
 * builds each screen from the helpers below, Stack and the drive, wait and activity phase views.
 * It also gives every panel one of three containers: the static module container, the main
 * submodule container or the job submodule container.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactPersistenceManager.Attributes;
using CompactStyles;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using JobLib;
using OpenNETCF.Windows.Forms;
using ServiceLocation;
using ServiceLocation.Services;
using XPFAndroidModules;
using XPFAndroidModules.ControlAdapters;
using Xamarin.Forms;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using View = Xamarin.Forms.View;

namespace MobileProject
{
    /// <summary>
    /// Order matches the panels MainForm puts in _modules.
    /// </summary>
    public enum Module { Main, Messages, Options, Job }

    /// <summary>
    /// Order matches the panels MainForm puts in _mainSubmodules.
    /// </summary>
    public enum MainSubmodule { None, Menu, Stops, Tools, Scan, WaitClockSynch, Login, VehicleKm }

    /// <summary>
    /// The screens up to LoadCapacity have their panel in _jobSubmodules at the same index; the
    /// screens after it are shown by their module (stops, check list, signature, ...).
    /// </summary>
    public enum JobSubmodule
    {
        /// <summary>
        /// LoadCapacity has the value 16, the last index InitJobSubmodules fills. IsJobSubScreen
        /// tests LoadCapacity..FreePayment (16 to 21) and OnDetailsCommand tests
        /// LoadingPh1..UnloadingPh3 (5 to 10) as ranges. Inserting or moving a value shifts these
        /// ranges and the panel indexes.
        /// </summary>
        None, Planning, DetailsPlanning, CancelPlannedJob, Undefined,
        LoadingPh1, LoadingPh2, LoadingPh3, UnloadingPh1, UnloadingPh2, UnloadingPh3,
        CancelDriving, Problem, WaitingReason, TankingUp, JobDone,
        LoadCapacity, PartialAnomaly, ParcelAnomaly, Amount, Payment, FreePayment,
        Waiting, Resting, Private, Sleeping, DriveToQG, LoadingQG, GarageQG, Coupling, Uncoupling, Other,
        PoliceCustoms, Breakdown, CheckList, EntityId, PlanningWrongOrder, Signature, SignatureDetails,
        LoadingWarehouseActivity, UnloadingWarehouseActivity
    }

    public partial class MainForm
    {
        [PersistentField]
        public Job _currentJobToPersist;
        [PersistentField]
        public Job _lastSuspendedJobToPersist;

        /// <summary>
        /// The Back, Forward, Navigate and Details commands treat the job submodule as current only
        /// while this is Module.Job.
        /// </summary>
        public Module _currentModule = Module.Main;

        /// <summary>
        /// The job submodule whose Init is running: it becomes current only after its Init.
        /// </summary>
        private JobSubmodule _initJobSubmodule = JobSubmodule.None;

        /// <summary>
        /// Passed by reference to ManageDrivingDetails from the drive phase init hooks;
        /// InitCustomUnloadingDrivePhase uses the unloading flag.
        /// </summary>
        private bool _loadingPh1DetailsSet;
        private bool _unloadingPh1DetailsSet;

        private const int _numberCharactersToDisplay = 30;

        #region category and sync names
        private const int _sendInMaxSlowConst = 60;
        private const string _jobDoneCategoryNameConst = "JobDone";
        private const string _jobStatusChangedCategoryNameConst = "JobStatusChanged";
        private const string _loginCategoryNameConst = "Login_V5";
        private const string _logoffCategoryNameConst = "LogOff_V3";
        private const string _loginMgtGroupNameConst = "LoginMgt";
        private const string _parkingCategoryNameConst = "Parking";
        private const string _parkingGrpNameConst = "Parking";
        private const string _projectSyncNameConst = "project";
        private const string _tAndTMessengerSyncNameConst = "messenger";
        private const string _customMessengerSyncNameConst = "CustomMessenger";
        private const string _tAndTParameterSyncNameConst = "parameter";
        private const string _parameterSyncNameConst = "Parameter";
        private const string _translationSyncNameConst = "translation";
        private const string _tAndTLoginSyncNameConst = "login";
        private const string _tAndTGeofencingSyncNameConst = "geofencing";
        private const string _tAndTInfoTraficSyncNameConst = "TAndTInfoTrafic";
        /// <summary>
        /// Returned by GetJobSynchroName; its text is the same as _projectSyncNameConst.
        /// </summary>
        private const string _jobSynchroNameConst = "project";
        private const string _jobObjectNameConst = "job";
        #endregion

        #region controls not built by InitializeComponent
        private System.Windows.Forms.Panel pnPlanning;
        private ListBox2Derived lbCancelPlannedJob;
        private PictureBox pbPlanningBack;

        // Job details web views of the planning and phase screens.
        private JavascriptApi wbPlanningDetails, wbLoadingPh1, wbLoadingPh2, wbLoadingPh3, wbUnloadingPh1, wbUnloadingPh2, wbUnloadingPh3;

        /// <summary>
        /// Created by field initializers, so these panels exist before SetupPanelsLayout sets their
        /// content and container.
        /// </summary>
        private readonly System.Windows.Forms.Panel pnLoadingPh3 = new System.Windows.Forms.Panel(), pnUnloadingPh3 = new System.Windows.Forms.Panel(),
            pnWaitingReason = new System.Windows.Forms.Panel(), pnTankingUp = new System.Windows.Forms.Panel(),
            pnJobDone = new System.Windows.Forms.Panel(), pnStops = new System.Windows.Forms.Panel();
        /// <summary>
        /// Only declared here: SetupPanelsLayout creates these list boxes, since their constructor
        /// takes the form and a field initializer cannot refer to this.
        /// </summary>
        private ListBox2Derived lbWaitingReason, lbTankingUpOrganization;
        private readonly VScrollBar vsWaitingReason = new VScrollBar(), vsTankingUpOrganization = new VScrollBar();
        private readonly TextBox tbWaitingReasonOther = new TextBox(), tbTankUpKm = new TextBox(), tbTankUpLiters = new TextBox(), tbTankUpOrganisation = new TextBox();
        private readonly Label lWaitingReason = new Label { Name = "lWaitingReason" }, lWaitingReasonOther = new Label { Name = "lWaitingReasonOther" },
            lTankingUp = new Label { Name = "lTankingUp" }, lTankUpKm = new Label { Name = "lTankUpKm" }, lTankUpLiters = new Label { Name = "lTankUpLiters" },
            lTankUpOrganisation = new Label { Name = "lTankUpOrganisation" }, lJobDone = new Label { Name = "lJobDone" };
        private readonly Button bWaitingReasonKeyb = new Button(), bTankUpKmKeyb = new Button(), bTankUpLitersKeyb = new Button(), bTankUpOrganisationKeyb = new Button();

        private readonly System.Windows.Forms.Panel pnLoadCapacity = new System.Windows.Forms.Panel();
        // Controls of the partial and parcel anomaly and payment screens, which this form does not
        // lay out: the base logic still fills and reads them.
        private ListBox2Derived lbPartialAnomaly, lbParcelAnomaly, lbMethodsToPay;
        private readonly VScrollBar vsPartialAnomaly = new VScrollBar(), vsParcelAnomaly = new VScrollBar(), vsMethodsToPay = new VScrollBar();
        private readonly TextBox tbPartialNbParcel = new TextBox(), tbPartialDescription = new TextBox(), tbPaymentAmount = new TextBox(), tbPaymentAmountDue = new TextBox();
        private readonly System.Windows.Forms.ComboBox cbCurrency = new System.Windows.Forms.ComboBox();
        #endregion

        #region IControlContainer, IPersistentStorage, IBreakdownUser
        /// <summary>
        /// The container of the title page (TitleContentPage creates it when it comes first).
        /// </summary>
        public static ControlContainer ModuleContainer { get; set; }

        /// <summary>
        /// Each form instance owns its two submodule containers, unlike the static ModuleContainer.
        /// </summary>
        private readonly ControlContainer _jobSubmoduleContainer = new ControlContainer();
        private readonly ControlContainer _mainSubmoduleContainer = new ControlContainer();

        /// <summary>
        /// Full screen panels share the module container, the one the title page shows.
        /// </summary>
        public ControlContainer PanelContainer
        {
            // Created lazily. If the title page already set ModuleContainer, that instance is
            // reused, so full screen panels and the title page share one container.
            get { return ModuleContainer ?? (ModuleContainer = new ControlContainer()); }
        }

        /// <summary>
        /// Callers reaching the form through IControlContainer get the same lazily created static
        /// container as PanelContainer.
        /// </summary>
        ControlContainer IControlContainer.ModuleContainer
        {
            get { return PanelContainer; }
        }

        public ControlContainer JobSubmoduleContainer
        {
            get { return _jobSubmoduleContainer; }
        }

        public ControlContainer MainSubmoduleContainer
        {
            get { return _mainSubmoduleContainer; }
        }

        /// <summary>
        /// Key and value storage behind ServiceLocator.PersistentStorage: reads and writes go
        /// straight to DbMobile's persistent values.
        /// </summary>
        public string this[string key]
        {
            get { return DbMobile.GetPersistentValue(key); }
            set { DbMobile.SetPersistentValue(key, value); }
        }

        protected override void RegisterServices()
        {
            // Runs first in the base constructor: the licence panels read the panel container.
            ServiceLocator.ControlContainer = this;
            // Registered after the control container, in the same base constructor call.
            ServiceLocator.PersistentStorage = this;
        }

        /// <summary>
        /// Returned boxed, as the base handles screens as object.
        /// </summary>
        public object GetBreakdownJobSubmodule()
        {
            return JobSubmodule.Breakdown;
        }

        /// <summary>
        /// Only logs the entry; the breakdown screen has no custom init on this form.
        /// </summary>
        public void OnCustomInitBreakDown(bool isBack)
        {
            CompactLogManager.Logger.In();
        }
        #endregion

        #region layout
        /// <summary>
        /// Creates a WebBrowser with the given name and wraps it in a JavascriptApi through a
        /// WebBrowserAdapter. The API goes into the caller's field through ref, and the browser is
        /// returned as the view to lay out. Each call replaces the field, so the field always
        /// drives the browser of the latest layout.
        /// </summary>
        private View InitJsApi(ref JavascriptApi js, string name)
        {
            var wb = new System.Windows.Forms.WebBrowser { Name = name, BackgroundColor = Colors.DefaultBackground };
            js = new JavascriptApi(new WebBrowserAdapter(wb), name);
            return wb;
        }

        /// <summary>
        /// Puts the views in a StackLayout with padding and spacing of 5, inside a ScrollView so
        /// long lists scroll. With no views the result is an empty scroll view, for example the
        /// stops screen when no stop is stopped.
        /// </summary>
        private static View Stack(params View[] views)
        {
            var stack = new StackLayout { Padding = 5, Spacing = 5 };
            foreach (View view in views)
            {
                stack.Children.Add(view);
            }
            return new ScrollView { Content = stack };
        }

        /// <summary>
        /// Each call makes a new control, so screens that share pbBack_Click or pbFwd_Click each
        /// get their own box.
        /// </summary>
        private static PictureBox NewPictureBox(EventHandler click)
        {
            var pb = new PictureBox();
            pb.Click += click;
            return pb;
        }

        /// <summary>
        /// Places the web view in a timed view with the timer labels, then in a classic view with
        /// the title. The toolbar holds cancel (red), navigate, a null slot, stop and forward.
        /// </summary>
        private View DrivePhaseView(ref JavascriptApi wb, string name, Label title, Label timer, Label time, PictureBox cancel, PictureBox gps, PictureBox stop, PictureBox fwd)
        {
            return ViewHelper.GetClassicView(ViewHelper.GetTimedView(InitJsApi(ref wb, name), timer, time), title,
                new ToolbarIcon(ToolbarIcons.Cancel, "tbiCancel", Colors.ToolbarRedIcon, cancel),
                new ToolbarIcon(ToolbarIcons.Globe, "tbiNavigate", Colors.ToolbarGreyIcon, gps), null,
                new ToolbarIcon(ToolbarIcons.Stop, "tbiStop", Colors.ToolbarGreyIcon, stop), ViewHelper.MakeFwdBtn(fwd));
        }

        /// <summary>
        /// Same timed web view as the drive screens. The toolbar holds back, a null slot,
        /// instructions, a null slot and forward.
        /// </summary>
        private View WaitPhaseView(ref JavascriptApi wb, string name, Label title, Label timer, Label time, PictureBox back, PictureBox instruction, PictureBox fwd)
        {
            return ViewHelper.GetClassicView(ViewHelper.GetTimedView(InitJsApi(ref wb, name), timer, time), title, ViewHelper.MakeBackBtn(back), null,
                new ToolbarIcon(ToolbarIcons.Instruction, "tbiInstructions", Colors.ToolbarGreyIcon, instruction), null, ViewHelper.MakeFwdBtn(fwd));
        }

        /// <summary>
        /// No title and no timer. Back and forward use the form's shared pbBack_Click and
        /// pbFwd_Click, and only the red problem icon differs per screen.
        /// </summary>
        private View ActivityPhaseView(ref JavascriptApi wb, string name, EventHandler problem)
        {
            return ViewHelper.GetClassicView(InitJsApi(ref wb, name), null, ViewHelper.MakeBackBtn(NewPictureBox(pbBack_Click)), null,
                new ToolbarIcon(ToolbarIcons.Info, "tbiProblem", Colors.ToolbarRedIcon, NewPictureBox(problem)), null, ViewHelper.MakeFwdBtn(NewPictureBox(pbFwd_Click)));
        }

        /// <summary>
        /// Gives the panels of InitializeComponent their Xamarin content and container, and builds
        /// the screens that the designer has no panel for.
        /// </summary>
        private void SetupPanelsLayout()
        {
            // The remaining controls of these screens exist since construction; these list boxes
            // are made here because they need the form.
            lbWaitingReason = new ListBox2Derived(this);
            lbTankingUpOrganization = new ListBox2Derived(this);
            lbPartialAnomaly = new ListBox2Derived(this);
            lbParcelAnomaly = new ListBox2Derived(this);
            lbMethodsToPay = new ListBox2Derived(this);
            // Clicking an item runs the screen's choice logic; the items are painted by the
            // DrawItem handlers.
            lbWaitingReason.Click += (s, e) => WaitingReasonClick();
            lbWaitingReason.DrawItem += OnWaitingReasonDrawItem;
            lbTankingUpOrganization.Click += (s, e) => TankingUpClick();
            lbTankingUpOrganization.DrawItem += OnTankingUpDrawItem;
            // Each keyboard button opens the on-screen keyboard for its own text box, with the
            // translated label as prompt. Km and liters are number-only with a number default; the
            // other two accept letters and numbers.
            bWaitingReasonKeyb.Click += (s, e) => ControlHelper.ShowKeyboard(tbWaitingReasonOther, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("lWaitingReasonOther"));
            bTankUpKmKeyb.Click += (s, e) => ControlHelper.ShowKeyboard(tbTankUpKm, KeyboardForm.KeyboardType.NUMBER_ONLY, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("lTankUpKm"));
            bTankUpLitersKeyb.Click += (s, e) => ControlHelper.ShowKeyboard(tbTankUpLiters, KeyboardForm.KeyboardType.NUMBER_ONLY, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("lTankUpLiters"));
            bTankUpOrganisationKeyb.Click += (s, e) => ControlHelper.ShowKeyboard(tbTankUpOrganisation, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("lTankUpOrganisation"));

            // The module panels show a submodule container, so switching submodules changes what
            // appears inside pnMain or pnJob.
            pnMain.Content = MainSubmoduleContainer;
            pnJob.Content = JobSubmoduleContainer;
            // The order of the arguments is the top-to-bottom order of the options screen.
            pnOptions.Content = Stack(lWelrodexSoft, lVersionOptions, lSerial, lDeviceName, lSystemTime, lLastPing, lBattLevel, pbarBatteryLife,
                lLanguage, cbLanguage, lApn, cbApn, lLinkDbb, bLogin, bLogoff, bGPS, bScan, bNightMode, bPhoneSettings, bLinkDbb,
                bSwitchNavigator, bRestart, bClose, pbDebug, pbGPSDebug, lWelrodexAddress);
            pnMenu.Content = ViewHelper.GetClassicView(Stack(btnMenuStop, btnMenuCheckList, bMenuLoad, bMenuUnload, bMenuDriveToQG,
                bMenuPicture, bMenuPictureUpload, bMenuWifi, bMenuTools, bSMS, bPhone), null, ViewHelper.MakeBackBtn(pbMenuBack), null);
            pnWaitClockSynch.Content = lWaitClockSynch;
            pnStartingScreen.Content = Stack(pbStartingScreenLogo, bStartingScreenLogin, lStartingScreenLogin2, lStartingScreenLogin1,
                lStartingScreenLogin3, lStartingScreenLogin4);

            // The bad state screen shows the timed reason list and only a forward button.
            pnUndefined.Content = ViewHelper.GetClassicView(ViewHelper.GetTimedView(Stack(lUndefined, lbUndefinedReason), lUndefinedTimer, lUndefinedTime),
                lUndefinedChooseTask, null, ViewHelper.MakeFwdBtn(pbUndefinedFwd));
            // A new empty label fills the label slot of the other text, and both timer slots are
            // null.
            pnProblem.Content = ViewHelper.GetListView(lbProblem, lProblem, new Label(), null, null, btnProblemKeyboard, tbProblem, pbProblemBack, pbProblemFwd);
            pnCancelDriving.Content = ViewHelper.GetListView(lbCancelDrivingReason, lCancelDrivingReason, lCancelDrivingOther, lCancelDrivingTimer,
                lCancelDrivingTime, bCancelDrivingOtherKeyb, tbCancelDrivingOther, pbCancelDrivingBack, pbCancelDrivingFwd);
            // The loading and unloading drive screens have the same layout; each fills its own
            // JavascriptApi field.
            pnLoadingPh1.Content = DrivePhaseView(ref wbLoadingPh1, "wbLoadingPh1", lLoadingPh1DrivingTo, lLoadingPh1Timer, lLoadingPh1Time,
                pbLoadingPh1CancelJob, pbLoadingPh1Gps, pbLoadingPh1Stop, pbLoadingPh1Fwd);
            pnUnloadingPh1.Content = DrivePhaseView(ref wbUnloadingPh1, "wbUnloadingPh1", lUnloadingPh1DrivingTo, lUnloadingPh1Timer, lUnloadingPh1Time,
                pbUnloadingPh1CancelJob, pbUnloadingPh1Gps, pbUnloadingPh1Stop, pbUnloadingPh1Fwd);
            pnLoadingPh2.Content = WaitPhaseView(ref wbLoadingPh2, "wbLoadingPh2", lLoadingPh2Waiting, lLoadingPh2Timer, lLoadingPh2Time,
                pbLoadingPh2Back, pbWaitingLoadInstruction, pbLoadingPh2Fwd);
            pnUnloadingPh2.Content = WaitPhaseView(ref wbUnloadingPh2, "wbUnloadingPh2", lUnloadingPh2Waiting, lUnloadingPh2Timer, lUnloadingPh2Time,
                pbUnloadingPh2Back, pbWaitingUnloadInstruction, pbUnloadingPh2Fwd);
            // The two activity screens differ only in their problem handler.
            pnLoadingPh3.Content = ActivityPhaseView(ref wbLoadingPh3, "wbLoadingPh3", (s, e) => OnLoadingProblemClick());
            pnUnloadingPh3.Content = ActivityPhaseView(ref wbUnloadingPh3, "wbUnloadingPh3", (s, e) => OnUnloadingProblemClick());
            // The screens from here on have no designer panel and use new picture boxes with the
            // shared back and forward handlers.
            pnWaitingReason.Content = ViewHelper.GetListView(lbWaitingReason, lWaitingReason, lWaitingReasonOther, null, null, bWaitingReasonKeyb,
                tbWaitingReasonOther, NewPictureBox(pbBack_Click), NewPictureBox(pbFwd_Click));
            // Tanking up stacks the organisation list and then three label, keyboard button and
            // text box rows: organisation, km and liters.
            pnTankingUp.Content = ViewHelper.GetClassicView(Stack(lbTankingUpOrganization, Utility.InitFieldPanel(lTankUpOrganisation, bTankUpOrganisationKeyb, tbTankUpOrganisation),
                Utility.InitFieldPanel(lTankUpKm, bTankUpKmKeyb, tbTankUpKm), Utility.InitFieldPanel(lTankUpLiters, bTankUpLitersKeyb, tbTankUpLiters)),
                lTankingUp, ViewHelper.MakeBackBtn(NewPictureBox(pbBack_Click)), ViewHelper.MakeFwdBtn(NewPictureBox(pbFwd_Click)));
            pnJobDone.Content = ViewHelper.GetClassicView(lJobDone, null, ViewHelper.MakeBackBtn(NewPictureBox(pbBack_Click)), ViewHelper.MakeFwdBtn(NewPictureBox(pbFwd_Click)));
            // one button per load capacity (percent) the driver can choose
            var capacities = new List<View>();
            // The loop variable is fresh in each iteration, so every lambda keeps its own value.
            // For example the 50 button shows "50%" and calls SelectLoadCapactity(50).
            foreach (int capacity in new[] { 0, 25, 50, 75, 100 })
            {
                var button = new Button { Text = capacity + "%" };
                button.Click += (s, e) => SelectLoadCapactity(capacity);
                capacities.Add(button);
            }
            pnLoadCapacity.Content = ViewHelper.GetClassicView(Stack(capacities.ToArray()), null, ViewHelper.MakeBackBtn(NewPictureBox(pbBack_Click)), ViewHelper.MakeFwdBtn(NewPictureBox(pbFwd_Click)));

            // The containers must match where each panel is shown: full screen panels go on the
            // module container, menu, stops and clock wait on the main one, and the job screens on
            // the job one.
            foreach (var panel in new[] { pnMain, pnOptions, pnJob, pnStartingScreen })
            {
                panel.Container = PanelContainer;
            }
            foreach (var panel in new[] { pnMenu, pnStops, pnWaitClockSynch })
            {
                panel.Container = MainSubmoduleContainer;
            }
            foreach (var panel in new[] { pnUndefined, pnProblem, pnCancelDriving, pnLoadingPh1, pnLoadingPh2, pnLoadingPh3, pnUnloadingPh1,
                pnUnloadingPh2, pnUnloadingPh3, pnWaitingReason, pnTankingUp, pnJobDone, pnLoadCapacity })
            {
                panel.Container = JobSubmoduleContainer;
            }
        }
        #endregion
    }
}
