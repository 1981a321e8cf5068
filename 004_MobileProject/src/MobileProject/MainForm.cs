/*
 * Declares the main form's controls and builds them in one pass. Each screen is a 240x294 panel,
 * and the panels are parked at separate offsets on a 2400x1000 borderless, maximized client area.
 * Job screens sit inside pnJob and the menu and clock-wait screens inside pnMain. The options
 * screen, the starting screen and a 26-pixel strip of icons plus the Menu button sit directly on
 * the form. Control events are wired to the form's own handlers.
 */
using System.Windows.Forms;
using ServiceLocation.Services;
using CompactModuleManager;

namespace MobileProject
{

    public partial class MainForm : MainFormBase, IBreakdownUser, IMainForm, IPersistentStorage, IControlContainer
    {

        /// <summary>
        /// Three 30x30 images shared by lbPlanning and lbCancelPlannedJob, so an image index means
        /// the same picture in both lists.
        /// </summary>
        private ImageList imgPlanning;
        /// <summary>
        /// Holds the ten job screens in two rows, at y 0 and y 294, with x offsets such as 0, 240,
        /// 480 and 720 inside a 2313x588 area.
        /// </summary>
        private Panel pnJob;
        private Panel pnUndefined;
        private Label lUndefinedChooseTask;
        private Label lUndefinedTime;
        private Label lUndefined;
        private Label lUndefinedTimer;
        private Panel pnUnloadingPh1;
        private Panel pnProblem;
        private Label lProblem;
        private Button btnProblemKeyboard;
        private PictureBox pbProblemFwd;
        private Panel pnUnloadingPh1ADR;
        private Label lUnloadingPh1ADR;
        private Panel pnUnloadingPh1Refund;
        private Label lUnloadingPh1Refund;
        private TextBox tbUnloadingPh1Sender;
        private TextBox tbUnloadingPh1Content;
        private TextBox tbUnloadingPh1Address;
        private PictureBox pbUnloadingPh1Back;
        private PictureBox pbUnloadingPh1Fwd;
        /// <summary>
        /// pbUnloadingPh1CancelJob and pbUnloadingPh1Gps share the point (63,252). When both are
        /// visible, the cancel box, added to the panel first, is in front and takes the tap; the
        /// loading phase 1 pair is placed the same way.
        /// </summary>
        private PictureBox pbUnloadingPh1CancelJob;
        private PictureBox pbUnloadingPh1Gps;
        private PictureBox pbUnloadingPh1Stop;
        private Label lUnloadingPh1Time;
        private Label lUnloadingPh1DrivingTo;
        private Label lUnloadingPh1Timer;
        private VScrollBar vsProblem;
        /// <summary>
        /// The other reason scroll bars use the literal Maximum 91, while this one takes its
        /// Maximum from _numberCharactersToDisplay.
        /// </summary>
        private VScrollBar vsUndefinedReason;
        /// <summary>
        /// Rows of 30 pixels in a 120-pixel box show 4 reasons at once; the scroll bar beside it
        /// shares its top at y 129.
        /// </summary>
        private OpenNETCF.Windows.Forms.ListBox2Derived lbUndefinedReason;
        private OpenNETCF.Windows.Forms.ListBox2Derived lbProblem;
        private TextBox tbProblem;
        /// <summary>
        /// All ten Sender and Content complete boxes load the resource key
        /// pbDetailsPlanningSenderComplete.Image, so changing that one resource changes every one
        /// of them.
        /// </summary>
        private PictureBox pbUnloadingPh1ContentComplete;
        private PictureBox pbUnloadingPh1SenderComplete;
        private PictureBox pbUndefinedFwd;
        private PictureBox pbProblemBack;
        private Panel pnCancelPlannedJob;
        private Label lCancelPlannedJobReason;
        private PictureBox pbCancelPlannedJobFwd;
        private Panel pnDetailsPlanning;
        private PictureBox pbDetailsPlanningSenderComplete;
        private TextBox tbDetailsPlanningSender;
        private PictureBox pbCancelPlannedJobBack;
        private VScrollBar vsCancelPlannedJob;
        private Label lCancelPlannedJobDescription;
        private PictureBox pbDetailsPlanningInstruction;
        private TextBox tbDetailsPlanningContent;
        private TextBox tbDetailsPlanningAddress;
        private PictureBox pbDetailsPlanningFwd;
        private PictureBox pbDetailsPlanningBack;
        private PictureBox pbDetailsPlanningCancelJob;
        private PictureBox pbDetailsPlanningContentComplete;
        private Panel pnDetailsPlanningRefund;
        private Label lDetailsPlanningRefund;
        private Panel pnDetailsPlanningADR;
        private Label lDetailsPlanningADR;
        private Panel pnLoadingPh2;
        private Panel pnLoadingPh2ADR;
        private Label lLoadingPh2ADR;
        private PictureBox pbWaitingLoadInstruction;
        private TextBox tbLoadingPh2Sender;
        private TextBox tbLoadingPh2Content;
        private TextBox tbLoadingPh2Address;
        private Label lLoadingPh2Timer;
        private Label lLoadingPh2Time;
        private Label lLoadingPh2Waiting;
        private PictureBox pbLoadingPh2Fwd;
        private PictureBox pbLoadingPh2Back;
        private PictureBox pbLoadingPh2ContentComplete;
        private PictureBox pbLoadingPh2SenderComplete;
        private Panel pnLoadingPh1;
        private PictureBox pbLoadingPh1ContentComplete;
        private PictureBox pbLoadingPh1SenderComplete;
        private Panel pnLoadingPh1ADR;
        private Label lLoadingPh1ADR;
        private TextBox tbLoadingPh1Sender;
        private TextBox tbLoadingPh1Content;
        private TextBox tbLoadingPh1Address;
        private PictureBox pbLoadingPh1Stop;
        private Label lLoadingPh1Time;
        private Label lLoadingPh1DrivingTo;
        private Label lLoadingPh1Timer;
        private PictureBox pbLoadingPh1Fwd;
        private PictureBox pbLoadingPh1CancelJob;
        private PictureBox pbLoadingPh1Gps;
        private PictureBox pbLoadingPh1Back;
        private PictureBox pbPlanningClock;
        private Panel pnUnloadingPh2;
        private PictureBox pbUnloadingPh2ContentComplete;
        private PictureBox pbUnloadingPh2SenderComplete;
        private Panel pnUnloadingPh2Refund;
        private Label lUnloadingPh2Refund;
        private Panel pnUnloadingPh2ADR;
        private Label lUnloadingPh2ADR;
        private PictureBox pbWaitingUnloadInstruction;
        private TextBox tbUnloadingPh2Sender;
        private TextBox tbUnloadingPh2Content;
        private TextBox tbUnloadingPh2Address;
        private Label lUnloadingPh2Timer;
        private Label lUnloadingPh2Time;
        private Label lUnloadingPh2Waiting;
        private PictureBox pbUnloadingPh2Fwd;
        private PictureBox pbUnloadingPh2Back;
        private Panel pnCancelDriving;
        private VScrollBar vsCancelDrivingReason;
        private OpenNETCF.Windows.Forms.ListBox2Derived lbCancelDrivingReason;
        private Button bCancelDrivingOtherKeyb;
        private Label lCancelDrivingOther;
        private TextBox tbCancelDrivingOther;
        private Label lCancelDrivingTime;
        private Label lCancelDrivingReason;
        private Label lCancelDrivingTimer;
        private PictureBox pbCancelDrivingFwd;
        private PictureBox pbCancelDrivingBack;
        private TextBox tbPlanningDate;
        private Button bCancelPlannedJobKeyb;
        private TextBox tbCancelPlannedJobDescription;
        private VScrollBar vsPlanning;
        /// <summary>
        /// Rows of 35 pixels in a 210-pixel box show 6 entries at a time; items are painted by
        /// lbPlanning_DrawItem.
        /// </summary>
        private OpenNETCF.Windows.Forms.ListBox2Derived lbPlanning;
        private PictureBox pbPlanningInstruction;
        private Panel pnOptions;
        private Button bScan;
        private Button bNightMode;
        private Button bClose;
        private Label lLastPing;
        private Button bPhoneSettings;
        private PictureBox pbGPSDebug;
        private Button bLinkDbb;
        private Label lLinkDbb;
        private Button bSwitchNavigator;
        /// <summary>
        /// Log OFF and Log IN fill the same 77x28 spot at (69,215); with both visible, bLogoff is
        /// in front because it is added to pnOptions first.
        /// </summary>
        private Button bLogoff;
        private Button bLogin;
        private Panel pnWelrodexSoft;
        private Label lWelrodexSoft;
        private PictureBox pbDebug;
        private Label lWelrodexAddress;
        private Button bGPS;
        private Label lSystemTime;
        private Label lSerial;
        private Label lDeviceName;
        private Label lBattLevel;
        private Label lVersionOptions;
        private Button bRestart;
        private ComboBox cbLanguage;
        private Label lLanguage;
        private ComboBox cbApn;
        private Label lApn;
        /// <summary>
        /// Runs from 0 to 100 and shows its value as a percentage; it starts at 75, with Step 5.
        /// </summary>
        private OpenNETCF.Windows.Forms.ProgressBar2 pbarBatteryLife;
        private ImageList imgMain;
        private ImageList imgOptions;
        private ImageList imgMessages;
        private Button bSendMessage;
        private ImageList imgTelephony;
        private PictureBox pbMain;
        private PictureBox pbMessages;
        private PictureBox pbOptions;
        private PictureBox pbJob;
        private ImageList imgJob;
        private Panel pnMain;
        private Panel pnWaitClockSynch;
        private Label lWaitClockSynch;
        private Panel pnMenu;
        private Button bMenuUnload;
        private Button bMenuLoad;
        private Button bSMS;
        private Button bPhone;
        /// <summary>
        /// bPhone, bMenuPicture, bMenuPictureUpload, bMenuWifi and bMenuTools all sit at (2,236),
        /// and only bPhone starts visible. bMenuTools is 236 wide, so when shown it also covers
        /// bSMS.
        /// </summary>
        private Button bMenuPicture;
        private Button bMenuPictureUpload;
        private Button bMenuWifi;
        private Button bMenuTools;
        private Button bMenuDriveToQG;
        private PictureBox pbMenuBack;
        private Button btnMenuStop;
        private Button btnMenuOptions;
        private Button btnMenuMessaging;
        private Button btnMenuCurrentTask;
        private Button btnMenuPlanning;
        /// <summary>
        /// Only Click and Name are set, and the Name is btnStopsCheckList rather than the field
        /// name, so a lookup by name needs that string. The button keeps its default size and
        /// position in pnMenu.
        /// </summary>
        private Button btnMenuCheckList;
        /// <summary>
        /// Sits on the form at (159,0) over the same strip as pbJob, pbMessages and pbOptions. It
        /// is added before them, so it is drawn in front.
        /// </summary>
        private Button btnMenu;
        private Panel pnStartingScreen;
        private Label lStartingScreenLogin4;
        private Label lStartingScreenLogin3;
        private Label lStartingScreenLogin2;
        private Label lStartingScreenLogin1;
        private PictureBox pbStartingScreenLogo;
        private Button bStartingScreenLogin;
        /// <summary>
        /// Sized for 16x16 images, but no images are added to it here.
        /// </summary>
        private ImageList ilJobInfos;

        /// <summary>
        /// Creates every control first, so later property blocks can reference any of them. It then
        /// suspends layout on each container, sets properties and adds children, and finally
        /// resumes layout with false, so no immediate layout pass runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pbPlanningClock = new System.Windows.Forms.PictureBox();
            this.pbDetailsPlanningSenderComplete = new System.Windows.Forms.PictureBox();
            this.pbUnloadingPh1SenderComplete = new System.Windows.Forms.PictureBox();
            this.pbUnloadingPh2SenderComplete = new System.Windows.Forms.PictureBox();
            this.pbLoadingPh1SenderComplete = new System.Windows.Forms.PictureBox();
            this.pbLoadingPh2SenderComplete = new System.Windows.Forms.PictureBox();
            this.pnPlanning = new System.Windows.Forms.Panel();
            this.tbPlanningDate = new System.Windows.Forms.TextBox();
            this.pbPlanningInstruction = new System.Windows.Forms.PictureBox();
            this.pbPlanningBack = new System.Windows.Forms.PictureBox();
            this.vsPlanning = new System.Windows.Forms.VScrollBar();
            this.lbPlanning = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
            this.imgPlanning = new System.Windows.Forms.ImageList();
            this.pnJob = new System.Windows.Forms.Panel();
            this.pnUndefined = new System.Windows.Forms.Panel();
            this.lUndefinedChooseTask = new System.Windows.Forms.Label();
            this.pbUndefinedFwd = new System.Windows.Forms.PictureBox();
            this.vsUndefinedReason = new System.Windows.Forms.VScrollBar();
            this.lUndefinedTime = new System.Windows.Forms.Label();
            this.lUndefined = new System.Windows.Forms.Label();
            this.lUndefinedTimer = new System.Windows.Forms.Label();
            this.lbUndefinedReason = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
            this.pnUnloadingPh1 = new System.Windows.Forms.Panel();
            this.pbUnloadingPh1ContentComplete = new System.Windows.Forms.PictureBox();
            this.pnUnloadingPh1Refund = new System.Windows.Forms.Panel();
            this.lUnloadingPh1Refund = new System.Windows.Forms.Label();
            this.pnUnloadingPh1ADR = new System.Windows.Forms.Panel();
            this.lUnloadingPh1ADR = new System.Windows.Forms.Label();
            this.tbUnloadingPh1Sender = new System.Windows.Forms.TextBox();
            this.tbUnloadingPh1Content = new System.Windows.Forms.TextBox();
            this.tbUnloadingPh1Address = new System.Windows.Forms.TextBox();
            this.pbUnloadingPh1Stop = new System.Windows.Forms.PictureBox();
            this.lUnloadingPh1Time = new System.Windows.Forms.Label();
            this.lUnloadingPh1DrivingTo = new System.Windows.Forms.Label();
            this.lUnloadingPh1Timer = new System.Windows.Forms.Label();
            this.pbUnloadingPh1Fwd = new System.Windows.Forms.PictureBox();
            this.pbUnloadingPh1CancelJob = new System.Windows.Forms.PictureBox();
            this.pbUnloadingPh1Gps = new System.Windows.Forms.PictureBox();
            this.pbUnloadingPh1Back = new System.Windows.Forms.PictureBox();
            this.pnProblem = new System.Windows.Forms.Panel();
            this.lProblem = new System.Windows.Forms.Label();
            this.btnProblemKeyboard = new System.Windows.Forms.Button();
            this.tbProblem = new System.Windows.Forms.TextBox();
            this.pbProblemFwd = new System.Windows.Forms.PictureBox();
            this.vsProblem = new System.Windows.Forms.VScrollBar();
            this.lbProblem = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
            this.pbProblemBack = new System.Windows.Forms.PictureBox();
            this.pnCancelPlannedJob = new System.Windows.Forms.Panel();
            this.lCancelPlannedJobReason = new System.Windows.Forms.Label();
            this.bCancelPlannedJobKeyb = new System.Windows.Forms.Button();
            this.lCancelPlannedJobDescription = new System.Windows.Forms.Label();
            this.tbCancelPlannedJobDescription = new System.Windows.Forms.TextBox();
            this.pbCancelPlannedJobBack = new System.Windows.Forms.PictureBox();
            this.pbCancelPlannedJobFwd = new System.Windows.Forms.PictureBox();
            this.vsCancelPlannedJob = new System.Windows.Forms.VScrollBar();
            this.lbCancelPlannedJob = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
            this.pnDetailsPlanning = new System.Windows.Forms.Panel();
            this.pbDetailsPlanningContentComplete = new System.Windows.Forms.PictureBox();
            this.tbDetailsPlanningSender = new System.Windows.Forms.TextBox();
            this.pnDetailsPlanningRefund = new System.Windows.Forms.Panel();
            this.lDetailsPlanningRefund = new System.Windows.Forms.Label();
            this.pnDetailsPlanningADR = new System.Windows.Forms.Panel();
            this.lDetailsPlanningADR = new System.Windows.Forms.Label();
            this.pbDetailsPlanningInstruction = new System.Windows.Forms.PictureBox();
            this.pbDetailsPlanningCancelJob = new System.Windows.Forms.PictureBox();
            this.tbDetailsPlanningContent = new System.Windows.Forms.TextBox();
            this.tbDetailsPlanningAddress = new System.Windows.Forms.TextBox();
            this.pbDetailsPlanningFwd = new System.Windows.Forms.PictureBox();
            this.pbDetailsPlanningBack = new System.Windows.Forms.PictureBox();
            this.pnLoadingPh2 = new System.Windows.Forms.Panel();
            this.pbLoadingPh2ContentComplete = new System.Windows.Forms.PictureBox();
            this.pnLoadingPh2ADR = new System.Windows.Forms.Panel();
            this.lLoadingPh2ADR = new System.Windows.Forms.Label();
            this.pbWaitingLoadInstruction = new System.Windows.Forms.PictureBox();
            this.tbLoadingPh2Sender = new System.Windows.Forms.TextBox();
            this.tbLoadingPh2Content = new System.Windows.Forms.TextBox();
            this.tbLoadingPh2Address = new System.Windows.Forms.TextBox();
            this.lLoadingPh2Timer = new System.Windows.Forms.Label();
            this.lLoadingPh2Time = new System.Windows.Forms.Label();
            this.lLoadingPh2Waiting = new System.Windows.Forms.Label();
            this.pbLoadingPh2Fwd = new System.Windows.Forms.PictureBox();
            this.pbLoadingPh2Back = new System.Windows.Forms.PictureBox();
            this.pnLoadingPh1 = new System.Windows.Forms.Panel();
            this.pbLoadingPh1ContentComplete = new System.Windows.Forms.PictureBox();
            this.pnLoadingPh1ADR = new System.Windows.Forms.Panel();
            this.lLoadingPh1ADR = new System.Windows.Forms.Label();
            this.tbLoadingPh1Sender = new System.Windows.Forms.TextBox();
            this.tbLoadingPh1Content = new System.Windows.Forms.TextBox();
            this.tbLoadingPh1Address = new System.Windows.Forms.TextBox();
            this.pbLoadingPh1Stop = new System.Windows.Forms.PictureBox();
            this.lLoadingPh1Time = new System.Windows.Forms.Label();
            this.lLoadingPh1DrivingTo = new System.Windows.Forms.Label();
            this.lLoadingPh1Timer = new System.Windows.Forms.Label();
            this.pbLoadingPh1Fwd = new System.Windows.Forms.PictureBox();
            this.pbLoadingPh1CancelJob = new System.Windows.Forms.PictureBox();
            this.pbLoadingPh1Gps = new System.Windows.Forms.PictureBox();
            this.pbLoadingPh1Back = new System.Windows.Forms.PictureBox();
            this.pnUnloadingPh2 = new System.Windows.Forms.Panel();
            this.pbUnloadingPh2ContentComplete = new System.Windows.Forms.PictureBox();
            this.pnUnloadingPh2Refund = new System.Windows.Forms.Panel();
            this.lUnloadingPh2Refund = new System.Windows.Forms.Label();
            this.pnUnloadingPh2ADR = new System.Windows.Forms.Panel();
            this.lUnloadingPh2ADR = new System.Windows.Forms.Label();
            this.pbWaitingUnloadInstruction = new System.Windows.Forms.PictureBox();
            this.tbUnloadingPh2Sender = new System.Windows.Forms.TextBox();
            this.tbUnloadingPh2Content = new System.Windows.Forms.TextBox();
            this.tbUnloadingPh2Address = new System.Windows.Forms.TextBox();
            this.lUnloadingPh2Timer = new System.Windows.Forms.Label();
            this.lUnloadingPh2Time = new System.Windows.Forms.Label();
            this.lUnloadingPh2Waiting = new System.Windows.Forms.Label();
            this.pbUnloadingPh2Fwd = new System.Windows.Forms.PictureBox();
            this.pbUnloadingPh2Back = new System.Windows.Forms.PictureBox();
            this.pnCancelDriving = new System.Windows.Forms.Panel();
            this.vsCancelDrivingReason = new System.Windows.Forms.VScrollBar();
            this.lbCancelDrivingReason = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
            this.bCancelDrivingOtherKeyb = new System.Windows.Forms.Button();
            this.lCancelDrivingOther = new System.Windows.Forms.Label();
            this.tbCancelDrivingOther = new System.Windows.Forms.TextBox();
            this.lCancelDrivingTime = new System.Windows.Forms.Label();
            this.lCancelDrivingReason = new System.Windows.Forms.Label();
            this.lCancelDrivingTimer = new System.Windows.Forms.Label();
            this.pbCancelDrivingFwd = new System.Windows.Forms.PictureBox();
            this.pbCancelDrivingBack = new System.Windows.Forms.PictureBox();
            this.pnOptions = new System.Windows.Forms.Panel();
            this.bNightMode = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.lLastPing = new System.Windows.Forms.Label();
            this.bPhoneSettings = new System.Windows.Forms.Button();
            this.pbGPSDebug = new System.Windows.Forms.PictureBox();
            this.bLinkDbb = new System.Windows.Forms.Button();
            this.lLinkDbb = new System.Windows.Forms.Label();
            this.bSwitchNavigator = new System.Windows.Forms.Button();
            this.bLogoff = new System.Windows.Forms.Button();
            this.bLogin = new System.Windows.Forms.Button();
            this.pnWelrodexSoft = new System.Windows.Forms.Panel();
            this.lWelrodexSoft = new System.Windows.Forms.Label();
            this.pbDebug = new System.Windows.Forms.PictureBox();
            this.lWelrodexAddress = new System.Windows.Forms.Label();
            this.bGPS = new System.Windows.Forms.Button();
            this.lSystemTime = new System.Windows.Forms.Label();
            this.lSerial = new System.Windows.Forms.Label();
            this.lDeviceName = new System.Windows.Forms.Label();
            this.lBattLevel = new System.Windows.Forms.Label();
            this.lVersionOptions = new System.Windows.Forms.Label();
            this.bRestart = new System.Windows.Forms.Button();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lLanguage = new System.Windows.Forms.Label();
            this.cbApn = new System.Windows.Forms.ComboBox();
            this.lApn = new System.Windows.Forms.Label();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.imgOptions = new System.Windows.Forms.ImageList();
            this.imgMessages = new System.Windows.Forms.ImageList();
            this.bSendMessage = new System.Windows.Forms.Button();
            this.imgTelephony = new System.Windows.Forms.ImageList();
            this.pbMain = new System.Windows.Forms.PictureBox();
            this.pbMessages = new System.Windows.Forms.PictureBox();
            this.pbOptions = new System.Windows.Forms.PictureBox();
            this.pbJob = new System.Windows.Forms.PictureBox();
            this.imgJob = new System.Windows.Forms.ImageList();
            this.pnMain = new System.Windows.Forms.Panel();
            this.pnWaitClockSynch = new System.Windows.Forms.Panel();
            this.lWaitClockSynch = new System.Windows.Forms.Label();
            this.pnMenu = new System.Windows.Forms.Panel();
            this.bScan = new System.Windows.Forms.Button();
            this.bMenuUnload = new System.Windows.Forms.Button();
            this.bMenuLoad = new System.Windows.Forms.Button();
            this.bSMS = new System.Windows.Forms.Button();
            this.bPhone = new System.Windows.Forms.Button();
            this.bMenuPicture = new System.Windows.Forms.Button();
            this.bMenuPictureUpload = new System.Windows.Forms.Button();
            this.bMenuWifi = new System.Windows.Forms.Button();
            this.bMenuTools = new System.Windows.Forms.Button();
            this.bMenuDriveToQG = new System.Windows.Forms.Button();
            this.pbMenuBack = new System.Windows.Forms.PictureBox();
            this.btnMenuStop = new System.Windows.Forms.Button();
            this.btnMenuOptions = new System.Windows.Forms.Button();
            this.btnMenuMessaging = new System.Windows.Forms.Button();
            this.btnMenuCurrentTask = new System.Windows.Forms.Button();
            this.btnMenuPlanning = new System.Windows.Forms.Button();
            this.btnMenuCheckList = new System.Windows.Forms.Button();
            this.btnMenu = new System.Windows.Forms.Button();
            this.pnStartingScreen = new System.Windows.Forms.Panel();
            this.lStartingScreenLogin4 = new System.Windows.Forms.Label();
            this.lStartingScreenLogin3 = new System.Windows.Forms.Label();
            this.lStartingScreenLogin2 = new System.Windows.Forms.Label();
            this.lStartingScreenLogin1 = new System.Windows.Forms.Label();
            this.pbStartingScreenLogo = new System.Windows.Forms.PictureBox();
            this.bStartingScreenLogin = new System.Windows.Forms.Button();
            this.ilJobInfos = new System.Windows.Forms.ImageList();
            this.pbarBatteryLife = new OpenNETCF.Windows.Forms.ProgressBar2();
            this.pnJob.SuspendLayout();     this.pnPlanning.SuspendLayout();     this.pnUndefined.SuspendLayout();     this.pnUnloadingPh1.SuspendLayout();     this.pnUnloadingPh1Refund.SuspendLayout();     this.pnUnloadingPh1ADR.SuspendLayout();     this.pnProblem.SuspendLayout();     this.pnCancelPlannedJob.SuspendLayout();     this.pnDetailsPlanning.SuspendLayout();     this.pnDetailsPlanningRefund.SuspendLayout();     this.pnDetailsPlanningADR.SuspendLayout();     this.pnLoadingPh2.SuspendLayout();     this.pnLoadingPh2ADR.SuspendLayout();     this.pnLoadingPh1.SuspendLayout();     this.pnLoadingPh1ADR.SuspendLayout();     this.pnUnloadingPh2.SuspendLayout();     this.pnUnloadingPh2Refund.SuspendLayout();     this.pnUnloadingPh2ADR.SuspendLayout();     this.pnCancelDriving.SuspendLayout();     this.pnOptions.SuspendLayout();     this.pnWelrodexSoft.SuspendLayout();     this.pnMain.SuspendLayout();     this.pnWaitClockSynch.SuspendLayout();     this.pnMenu.SuspendLayout();     this.pnStartingScreen.SuspendLayout();     this.SuspendLayout();
            // pbDetailsPlanningSenderComplete
            this.pbDetailsPlanningSenderComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbDetailsPlanningSenderComplete.Location = new System.Drawing.Point(203, 7);
            this.pbDetailsPlanningSenderComplete.Name = "pbDetailsPlanningSenderComplete";
            this.pbDetailsPlanningSenderComplete.Size = new System.Drawing.Size(35, 26);
            this.pbDetailsPlanningSenderComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbDetailsPlanningSenderComplete.Click += new System.EventHandler(this.pbDetailsPlanningSenderComplete_Click);
            // pbUnloadingPh1SenderComplete
            this.pbUnloadingPh1SenderComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbUnloadingPh1SenderComplete.Location = new System.Drawing.Point(203, 55);
            this.pbUnloadingPh1SenderComplete.Name = "pbUnloadingPh1SenderComplete";
            this.pbUnloadingPh1SenderComplete.Size = new System.Drawing.Size(35, 26);
            this.pbUnloadingPh1SenderComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh1SenderComplete.Click += new System.EventHandler(this.pbUnloadingPh1SenderComplete_Click);
            // pbUnloadingPh2SenderComplete
            this.pbUnloadingPh2SenderComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbUnloadingPh2SenderComplete.Location = new System.Drawing.Point(203, 55);
            this.pbUnloadingPh2SenderComplete.Name = "pbUnloadingPh2SenderComplete";
            this.pbUnloadingPh2SenderComplete.Size = new System.Drawing.Size(35, 26);
            this.pbUnloadingPh2SenderComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh2SenderComplete.Click += new System.EventHandler(this.pbUnloadingPh2SenderComplete_Click);
            // pbLoadingPh1SenderComplete
            this.pbLoadingPh1SenderComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbLoadingPh1SenderComplete.Location = new System.Drawing.Point(202, 55);
            this.pbLoadingPh1SenderComplete.Name = "pbLoadingPh1SenderComplete";
            this.pbLoadingPh1SenderComplete.Size = new System.Drawing.Size(35, 26);
            this.pbLoadingPh1SenderComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh1SenderComplete.Click += new System.EventHandler(this.pbLoadingPh1SenderComplete_Click);
            // pbLoadingPh2SenderComplete
            this.pbLoadingPh2SenderComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbLoadingPh2SenderComplete.Location = new System.Drawing.Point(203, 55);
            this.pbLoadingPh2SenderComplete.Name = "pbLoadingPh2SenderComplete";
            this.pbLoadingPh2SenderComplete.Size = new System.Drawing.Size(35, 26);
            this.pbLoadingPh2SenderComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh2SenderComplete.Click += new System.EventHandler(this.pbLoadingPh2SenderComplete_Click);
            // imgPlanning
            this.imgPlanning.ImageSize = new System.Drawing.Size(30, 30);
            this.imgPlanning.Images.Clear();
            this.imgPlanning.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgPlanning.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgPlanning.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            // pnJob
            this.pnJob.BackColor = System.Drawing.Color.White;
            this.pnJob.Controls.Add(this.pnPlanning);
            this.pnJob.Controls.Add(this.pnUndefined);
            this.pnJob.Controls.Add(this.pnUnloadingPh1);
            this.pnJob.Controls.Add(this.pnProblem);
            this.pnJob.Controls.Add(this.pnCancelPlannedJob);
            this.pnJob.Controls.Add(this.pnDetailsPlanning);
            this.pnJob.Controls.Add(this.pnLoadingPh2);
            this.pnJob.Controls.Add(this.pnLoadingPh1);
            this.pnJob.Controls.Add(this.pnUnloadingPh2);
            this.pnJob.Controls.Add(this.pnCancelDriving);
            this.pnJob.Location = new System.Drawing.Point(0, 26);
            this.pnJob.Name = "pnJob";
            this.pnJob.Size = new System.Drawing.Size(2313, 588);
            // pnPlanning
            this.pnPlanning.BackColor = System.Drawing.Color.Silver;
            this.pnPlanning.Controls.Add(this.pbPlanningClock);
            this.pnPlanning.Controls.Add(this.tbPlanningDate);
            this.pnPlanning.Controls.Add(this.pbPlanningInstruction);
            this.pnPlanning.Controls.Add(this.pbPlanningBack);
            this.pnPlanning.Controls.Add(this.vsPlanning);
            this.pnPlanning.Controls.Add(this.lbPlanning);
            this.pnPlanning.Location = new System.Drawing.Point(0, 0);
            this.pnPlanning.Name = "pnPlanning";
            this.pnPlanning.Size = new System.Drawing.Size(240, 294);
            // pbPlanningClock
            this.pbPlanningClock.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningClock.Image")));
            this.pbPlanningClock.Location = new System.Drawing.Point(183, 252);
            this.pbPlanningClock.Name = "pbPlanningClock";
            this.pbPlanningClock.Size = new System.Drawing.Size(55, 40);
            this.pbPlanningClock.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbPlanningClock.Click += new System.EventHandler(this.pbPlanningClock_Click);
            // tbPlanningDate
            this.tbPlanningDate.BackColor = System.Drawing.Color.Silver;
            this.tbPlanningDate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbPlanningDate.Location = new System.Drawing.Point(10, 9);
            this.tbPlanningDate.Name = "tbPlanningDate";
            this.tbPlanningDate.ReadOnly = true;
            this.tbPlanningDate.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbPlanningDate.Size = new System.Drawing.Size(182, 24);
            this.tbPlanningDate.TabIndex = 55;
            this.tbPlanningDate.Tag = "";
            this.tbPlanningDate.Text = "Date : 04-02-08";
            // pbPlanningInstruction
            this.pbPlanningInstruction.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureDetails.Image")));
            this.pbPlanningInstruction.Location = new System.Drawing.Point(92, 252);
            this.pbPlanningInstruction.Name = "pbPlanningInstruction";
            this.pbPlanningInstruction.Size = new System.Drawing.Size(55, 40);
            this.pbPlanningInstruction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbPlanningInstruction.Click += new System.EventHandler(this.pbPlanningInstruction_Click);
            // pbPlanningBack
            this.pbPlanningBack.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbPlanningBack.Location = new System.Drawing.Point(2, 252);
            this.pbPlanningBack.Name = "pbPlanningBack";
            this.pbPlanningBack.Size = new System.Drawing.Size(55, 40);
            this.pbPlanningBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbPlanningBack.Click += new System.EventHandler(this.pbPlanningBack_Click);
            // vsPlanning
            this.vsPlanning.Location = new System.Drawing.Point(206, 37);
            this.vsPlanning.Maximum = 91;
            this.vsPlanning.Name = "vsPlanning";
            this.vsPlanning.Size = new System.Drawing.Size(32, 210);
            this.vsPlanning.TabIndex = 22;
            this.vsPlanning.ValueChanged += new System.EventHandler(this.vsPlanning_ValueChanged);
            // lbPlanning
            this.lbPlanning.EvenItemColor = System.Drawing.Color.White;
            this.lbPlanning.ImageList = this.imgPlanning;
            this.lbPlanning.ItemHeight = 35;
            this.lbPlanning.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbPlanning.Location = new System.Drawing.Point(2, 37);
            this.lbPlanning.Name = "lbPlanning";
            this.lbPlanning.SelectedIndex = -1;
            this.lbPlanning.ShowLines = true;
            this.lbPlanning.ShowScrollbar = true;
            this.lbPlanning.Size = new System.Drawing.Size(236, 210);
            this.lbPlanning.TabIndex = 23;
            this.lbPlanning.Text = "listBoxEx1";
            this.lbPlanning.TopIndex = 0;
            this.lbPlanning.WrapText = false;
            this.lbPlanning.Click += new System.EventHandler(this.lbPlanning_Click);
            this.lbPlanning.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbPlanning_DrawItem);
            // pnUndefined
            this.pnUndefined.BackColor = System.Drawing.Color.LightPink;
            this.pnUndefined.Controls.Add(this.lUndefinedChooseTask);
            this.pnUndefined.Controls.Add(this.pbUndefinedFwd);
            this.pnUndefined.Controls.Add(this.vsUndefinedReason);
            this.pnUndefined.Controls.Add(this.lUndefinedTime);
            this.pnUndefined.Controls.Add(this.lUndefined);
            this.pnUndefined.Controls.Add(this.lUndefinedTimer);
            this.pnUndefined.Controls.Add(this.lbUndefinedReason);
            this.pnUndefined.Location = new System.Drawing.Point(1920, 294);
            this.pnUndefined.Name = "pnUndefined";
            this.pnUndefined.Size = new System.Drawing.Size(240, 294);
            // lUndefinedChooseTask
            this.lUndefinedChooseTask.BackColor = System.Drawing.Color.LightPink;
            this.lUndefinedChooseTask.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lUndefinedChooseTask.Location = new System.Drawing.Point(5, 55);
            this.lUndefinedChooseTask.Name = "lUndefinedChooseTask";
            this.lUndefinedChooseTask.Size = new System.Drawing.Size(225, 70);
            this.lUndefinedChooseTask.Text = "Choose the task you are doing";
            // pbUndefinedFwd
            this.pbUndefinedFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbUndefinedFwd.Location = new System.Drawing.Point(183, 252);
            this.pbUndefinedFwd.Name = "pbUndefinedFwd";
            this.pbUndefinedFwd.Size = new System.Drawing.Size(55, 40);
            this.pbUndefinedFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUndefinedFwd.Click += new System.EventHandler(this.pbUndefinedFwd_Click);
            // vsUndefinedReason
            this.vsUndefinedReason.Location = new System.Drawing.Point(206, 129);
            this.vsUndefinedReason.Maximum = _numberCharactersToDisplay;
            this.vsUndefinedReason.Name = "vsUndefinedReason";
            this.vsUndefinedReason.Size = new System.Drawing.Size(32, 120);
            this.vsUndefinedReason.TabIndex = 29;
            this.vsUndefinedReason.ValueChanged += new System.EventHandler(this.vsUndefinedReason_ValueChanged);
            // lUndefinedTime
            this.lUndefinedTime.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUndefinedTime.Location = new System.Drawing.Point(153, 26);
            this.lUndefinedTime.Name = "lUndefinedTime";
            this.lUndefinedTime.Size = new System.Drawing.Size(75, 28);
            this.lUndefinedTime.Text = "10:06";
            // lUndefined
            this.lUndefined.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUndefined.Location = new System.Drawing.Point(9, 2);
            this.lUndefined.Name = "lUndefined";
            this.lUndefined.Size = new System.Drawing.Size(229, 26);
            this.lUndefined.Text = "Undefined";
            // lUndefinedTimer
            this.lUndefinedTimer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lUndefinedTimer.Location = new System.Drawing.Point(2, 27);
            this.lUndefinedTimer.Name = "lUndefinedTimer";
            this.lUndefinedTimer.Size = new System.Drawing.Size(145, 22);
            this.lUndefinedTimer.Text = "00:00:00";
            this.lUndefinedTimer.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // lbUndefinedReason
            this.lbUndefinedReason.BackgroundImage = null;
            this.lbUndefinedReason.EvenItemColor = System.Drawing.SystemColors.Control;
            this.lbUndefinedReason.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lbUndefinedReason.ItemHeight = 30;
            this.lbUndefinedReason.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbUndefinedReason.Location = new System.Drawing.Point(2, 129);
            this.lbUndefinedReason.Name = "lbUndefinedReason";
            this.lbUndefinedReason.SelectedIndex = -1;
            this.lbUndefinedReason.ShowLines = true;
            this.lbUndefinedReason.ShowScrollbar = true;
            this.lbUndefinedReason.Size = new System.Drawing.Size(236, 120);
            this.lbUndefinedReason.TabIndex = 28;
            this.lbUndefinedReason.TopIndex = 0;
            this.lbUndefinedReason.WrapText = false;
            this.lbUndefinedReason.Click += new System.EventHandler(this.lbUndefinedReason_Click);
            this.lbUndefinedReason.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbUndefinedReason_DrawItem);
            // pnUnloadingPh1
            this.pnUnloadingPh1.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1SenderComplete);
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1ContentComplete);
            this.pnUnloadingPh1.Controls.Add(this.pnUnloadingPh1Refund);
            this.pnUnloadingPh1.Controls.Add(this.pnUnloadingPh1ADR);
            this.pnUnloadingPh1.Controls.Add(this.tbUnloadingPh1Sender);
            this.pnUnloadingPh1.Controls.Add(this.tbUnloadingPh1Content);
            this.pnUnloadingPh1.Controls.Add(this.tbUnloadingPh1Address);
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1Stop);
            this.pnUnloadingPh1.Controls.Add(this.lUnloadingPh1Time);
            this.pnUnloadingPh1.Controls.Add(this.lUnloadingPh1DrivingTo);
            this.pnUnloadingPh1.Controls.Add(this.lUnloadingPh1Timer);
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1Fwd);
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1CancelJob);
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1Gps);
            this.pnUnloadingPh1.Controls.Add(this.pbUnloadingPh1Back);
            this.pnUnloadingPh1.Location = new System.Drawing.Point(550, 294);
            this.pnUnloadingPh1.Name = "pnUnloadingPh1";
            this.pnUnloadingPh1.Size = new System.Drawing.Size(240, 294);
            // pbUnloadingPh1ContentComplete
            this.pbUnloadingPh1ContentComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbUnloadingPh1ContentComplete.Location = new System.Drawing.Point(203, 200);
            this.pbUnloadingPh1ContentComplete.Name = "pbUnloadingPh1ContentComplete";
            this.pbUnloadingPh1ContentComplete.Size = new System.Drawing.Size(35, 26);
            this.pbUnloadingPh1ContentComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh1ContentComplete.Click += new System.EventHandler(this.pbUnloadingPh1ContentComplete_Click);
            // pnUnloadingPh1Refund
            this.pnUnloadingPh1Refund.BackColor = System.Drawing.Color.Red;
            this.pnUnloadingPh1Refund.Controls.Add(this.lUnloadingPh1Refund);
            this.pnUnloadingPh1Refund.Location = new System.Drawing.Point(134, 173);
            this.pnUnloadingPh1Refund.Name = "pnUnloadingPh1Refund";
            this.pnUnloadingPh1Refund.Size = new System.Drawing.Size(104, 24);
            // lUnloadingPh1Refund
            this.lUnloadingPh1Refund.BackColor = System.Drawing.Color.Red;
            this.lUnloadingPh1Refund.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh1Refund.Location = new System.Drawing.Point(0, 0);
            this.lUnloadingPh1Refund.Name = "lUnloadingPh1Refund";
            this.lUnloadingPh1Refund.Size = new System.Drawing.Size(104, 24);
            this.lUnloadingPh1Refund.Text = "Συνοδ.παρ";
            this.lUnloadingPh1Refund.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pnUnloadingPh1ADR
            this.pnUnloadingPh1ADR.BackColor = System.Drawing.Color.Red;
            this.pnUnloadingPh1ADR.Controls.Add(this.lUnloadingPh1ADR);
            this.pnUnloadingPh1ADR.Location = new System.Drawing.Point(1, 173);
            this.pnUnloadingPh1ADR.Name = "pnUnloadingPh1ADR";
            this.pnUnloadingPh1ADR.Size = new System.Drawing.Size(56, 24);
            // lUnloadingPh1ADR
            this.lUnloadingPh1ADR.BackColor = System.Drawing.Color.Red;
            this.lUnloadingPh1ADR.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh1ADR.Location = new System.Drawing.Point(0, 0);
            this.lUnloadingPh1ADR.Name = "lUnloadingPh1ADR";
            this.lUnloadingPh1ADR.Size = new System.Drawing.Size(56, 24);
            this.lUnloadingPh1ADR.Text = "ADR";
            this.lUnloadingPh1ADR.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // tbUnloadingPh1Sender
            this.tbUnloadingPh1Sender.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tbUnloadingPh1Sender.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbUnloadingPh1Sender.Location = new System.Drawing.Point(2, 55);
            this.tbUnloadingPh1Sender.Multiline = true;
            this.tbUnloadingPh1Sender.Name = "tbUnloadingPh1Sender";
            this.tbUnloadingPh1Sender.ReadOnly = true;
            this.tbUnloadingPh1Sender.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbUnloadingPh1Sender.Size = new System.Drawing.Size(197, 35);
            this.tbUnloadingPh1Sender.TabIndex = 75;
            this.tbUnloadingPh1Sender.Tag = "";
            this.tbUnloadingPh1Sender.Text = "Reference";
            // tbUnloadingPh1Content
            this.tbUnloadingPh1Content.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tbUnloadingPh1Content.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbUnloadingPh1Content.Location = new System.Drawing.Point(1, 200);
            this.tbUnloadingPh1Content.Multiline = true;
            this.tbUnloadingPh1Content.Name = "tbUnloadingPh1Content";
            this.tbUnloadingPh1Content.ReadOnly = true;
            this.tbUnloadingPh1Content.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbUnloadingPh1Content.Size = new System.Drawing.Size(198, 50);
            this.tbUnloadingPh1Content.TabIndex = 64;
            this.tbUnloadingPh1Content.Tag = "";
            this.tbUnloadingPh1Content.Text = "CONTENT";
            // tbUnloadingPh1Address
            this.tbUnloadingPh1Address.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tbUnloadingPh1Address.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbUnloadingPh1Address.Location = new System.Drawing.Point(2, 94);
            this.tbUnloadingPh1Address.Multiline = true;
            this.tbUnloadingPh1Address.Name = "tbUnloadingPh1Address";
            this.tbUnloadingPh1Address.ReadOnly = true;
            this.tbUnloadingPh1Address.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbUnloadingPh1Address.Size = new System.Drawing.Size(236, 76);
            this.tbUnloadingPh1Address.TabIndex = 54;
            this.tbUnloadingPh1Address.Text = "ADDRESS";
            // pbUnloadingPh1Stop
            this.pbUnloadingPh1Stop.Image = ((System.Drawing.Image)(resources.GetObject("pbOtherStop.Image")));
            this.pbUnloadingPh1Stop.Location = new System.Drawing.Point(124, 252);
            this.pbUnloadingPh1Stop.Name = "pbUnloadingPh1Stop";
            this.pbUnloadingPh1Stop.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh1Stop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh1Stop.Click += new System.EventHandler(this.pbUnloadingPh1Stop_Click);
            // lUnloadingPh1Time
            this.lUnloadingPh1Time.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh1Time.Location = new System.Drawing.Point(125, 30);
            this.lUnloadingPh1Time.Name = "lUnloadingPh1Time";
            this.lUnloadingPh1Time.Size = new System.Drawing.Size(62, 26);
            this.lUnloadingPh1Time.Text = "10:06";
            // lUnloadingPh1DrivingTo
            this.lUnloadingPh1DrivingTo.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh1DrivingTo.Location = new System.Drawing.Point(2, 2);
            this.lUnloadingPh1DrivingTo.Name = "lUnloadingPh1DrivingTo";
            this.lUnloadingPh1DrivingTo.Size = new System.Drawing.Size(233, 26);
            this.lUnloadingPh1DrivingTo.Text = "1. Driving To";
            // lUnloadingPh1Timer
            this.lUnloadingPh1Timer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh1Timer.Location = new System.Drawing.Point(2, 27);
            this.lUnloadingPh1Timer.Name = "lUnloadingPh1Timer";
            this.lUnloadingPh1Timer.Size = new System.Drawing.Size(124, 22);
            this.lUnloadingPh1Timer.Text = "00:00:00";
            // pbUnloadingPh1Fwd
            this.pbUnloadingPh1Fwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbUnloadingPh1Fwd.Location = new System.Drawing.Point(183, 252);
            this.pbUnloadingPh1Fwd.Name = "pbUnloadingPh1Fwd";
            this.pbUnloadingPh1Fwd.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh1Fwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            // pbUnloadingPh1CancelJob
            this.pbUnloadingPh1CancelJob.Image = ((System.Drawing.Image)(resources.GetObject("pbClearScanAtLoading.Image")));
            this.pbUnloadingPh1CancelJob.Location = new System.Drawing.Point(63, 252);
            this.pbUnloadingPh1CancelJob.Name = "pbUnloadingPh1CancelJob";
            this.pbUnloadingPh1CancelJob.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh1CancelJob.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh1CancelJob.Click += new System.EventHandler(this.pbCancelJob_Click);
            // pbUnloadingPh1Gps
            this.pbUnloadingPh1Gps.Image = ((System.Drawing.Image)(resources.GetObject("pbOtherGps.Image")));
            this.pbUnloadingPh1Gps.Location = new System.Drawing.Point(63, 252);
            this.pbUnloadingPh1Gps.Name = "pbUnloadingPh1Gps";
            this.pbUnloadingPh1Gps.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh1Gps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh1Gps.Click += new System.EventHandler(this.pbUnloadingPh1Gps_Click);
            // pbUnloadingPh1Back
            this.pbUnloadingPh1Back.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbUnloadingPh1Back.Location = new System.Drawing.Point(2, 252);
            this.pbUnloadingPh1Back.Name = "pbUnloadingPh1Back";
            this.pbUnloadingPh1Back.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh1Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            // pnProblem
            this.pnProblem.BackColor = System.Drawing.Color.Red;
            this.pnProblem.Controls.Add(this.lProblem);
            this.pnProblem.Controls.Add(this.btnProblemKeyboard);
            this.pnProblem.Controls.Add(this.tbProblem);
            this.pnProblem.Controls.Add(this.pbProblemFwd);
            this.pnProblem.Controls.Add(this.vsProblem);
            this.pnProblem.Controls.Add(this.lbProblem);
            this.pnProblem.Controls.Add(this.pbProblemBack);
            this.pnProblem.Location = new System.Drawing.Point(1920, 0);
            this.pnProblem.Name = "pnProblem";
            this.pnProblem.Size = new System.Drawing.Size(240, 294);
            // lProblem
            this.lProblem.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lProblem.Location = new System.Drawing.Point(11, 9);
            this.lProblem.Name = "lProblem";
            this.lProblem.Size = new System.Drawing.Size(217, 20);
            this.lProblem.Text = "Reason :";
            // btnProblemKeyboard
            this.btnProblemKeyboard.Location = new System.Drawing.Point(203, 191);
            this.btnProblemKeyboard.Name = "btnProblemKeyboard";
            this.btnProblemKeyboard.Size = new System.Drawing.Size(35, 26);
            this.btnProblemKeyboard.TabIndex = 46;
            this.btnProblemKeyboard.Text = "...";
            this.btnProblemKeyboard.Click += new System.EventHandler(this.btnProblemKeyboard_Click);
            // tbProblem
            this.tbProblem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tbProblem.Location = new System.Drawing.Point(2, 191);
            this.tbProblem.Multiline = true;
            this.tbProblem.Name = "tbProblem";
            this.tbProblem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbProblem.Size = new System.Drawing.Size(200, 60);
            this.tbProblem.TabIndex = 32;
            // pbProblemFwd
            this.pbProblemFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbProblemFwd.Location = new System.Drawing.Point(183, 252);
            this.pbProblemFwd.Name = "pbProblemFwd";
            this.pbProblemFwd.Size = new System.Drawing.Size(55, 40);
            this.pbProblemFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbProblemFwd.Click += new System.EventHandler(this.pbProblemFwd_Click);
            // vsProblem
            this.vsProblem.Location = new System.Drawing.Point(206, 38);
            this.vsProblem.Maximum = 91;
            this.vsProblem.Name = "vsProblem";
            this.vsProblem.Size = new System.Drawing.Size(32, 140);
            this.vsProblem.TabIndex = 22;
            this.vsProblem.ValueChanged += new System.EventHandler(this.vsProblem_ValueChanged);
            // lbProblem
            this.lbProblem.BackColor = System.Drawing.Color.White;
            this.lbProblem.BackgroundImage = null;
            this.lbProblem.EvenItemColor = System.Drawing.Color.Empty;
            this.lbProblem.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lbProblem.ItemHeight = 35;
            this.lbProblem.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbProblem.Location = new System.Drawing.Point(2, 38);
            this.lbProblem.Name = "lbProblem";
            this.lbProblem.SelectedIndex = -1;
            this.lbProblem.ShowLines = true;
            this.lbProblem.ShowScrollbar = true;
            this.lbProblem.Size = new System.Drawing.Size(236, 140);
            this.lbProblem.TabIndex = 23;
            this.lbProblem.Text = "listBoxEx1";
            this.lbProblem.TopIndex = 0;
            this.lbProblem.WrapText = false;
            this.lbProblem.Click += new System.EventHandler(this.lbProblem_Click);
            this.lbProblem.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbProblem_DrawItem);
            // pbProblemBack
            this.pbProblemBack.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbProblemBack.Location = new System.Drawing.Point(2, 252);
            this.pbProblemBack.Name = "pbProblemBack";
            this.pbProblemBack.Size = new System.Drawing.Size(55, 40);
            this.pbProblemBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbProblemBack.Click += new System.EventHandler(this.pbProblemBack_Click);
            // pnCancelPlannedJob
            this.pnCancelPlannedJob.BackColor = System.Drawing.Color.Silver;
            this.pnCancelPlannedJob.Controls.Add(this.lCancelPlannedJobReason);
            this.pnCancelPlannedJob.Controls.Add(this.bCancelPlannedJobKeyb);
            this.pnCancelPlannedJob.Controls.Add(this.lCancelPlannedJobDescription);
            this.pnCancelPlannedJob.Controls.Add(this.tbCancelPlannedJobDescription);
            this.pnCancelPlannedJob.Controls.Add(this.pbCancelPlannedJobBack);
            this.pnCancelPlannedJob.Controls.Add(this.pbCancelPlannedJobFwd);
            this.pnCancelPlannedJob.Controls.Add(this.vsCancelPlannedJob);
            this.pnCancelPlannedJob.Controls.Add(this.lbCancelPlannedJob);
            this.pnCancelPlannedJob.Location = new System.Drawing.Point(2050, 294);
            this.pnCancelPlannedJob.Name = "pnCancelPlannedJob";
            this.pnCancelPlannedJob.Size = new System.Drawing.Size(240, 294);
            // lCancelPlannedJobReason
            this.lCancelPlannedJobReason.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lCancelPlannedJobReason.Location = new System.Drawing.Point(2, 5);
            this.lCancelPlannedJobReason.Name = "lCancelPlannedJobReason";
            this.lCancelPlannedJobReason.Size = new System.Drawing.Size(189, 20);
            this.lCancelPlannedJobReason.Text = "Reason :";
            // bCancelPlannedJobKeyb
            this.bCancelPlannedJobKeyb.Location = new System.Drawing.Point(203, 162);
            this.bCancelPlannedJobKeyb.Name = "bCancelPlannedJobKeyb";
            this.bCancelPlannedJobKeyb.Size = new System.Drawing.Size(35, 26);
            this.bCancelPlannedJobKeyb.TabIndex = 40;
            this.bCancelPlannedJobKeyb.Text = "...";
            this.bCancelPlannedJobKeyb.Click += new System.EventHandler(this.bCancelPlannedJobKeyb_Click);
            // lCancelPlannedJobDescription
            this.lCancelPlannedJobDescription.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lCancelPlannedJobDescription.Location = new System.Drawing.Point(2, 166);
            this.lCancelPlannedJobDescription.Name = "lCancelPlannedJobDescription";
            this.lCancelPlannedJobDescription.Size = new System.Drawing.Size(189, 20);
            this.lCancelPlannedJobDescription.Text = "Description :";
            // tbCancelPlannedJobDescription
            this.tbCancelPlannedJobDescription.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tbCancelPlannedJobDescription.Location = new System.Drawing.Point(2, 190);
            this.tbCancelPlannedJobDescription.Multiline = true;
            this.tbCancelPlannedJobDescription.Name = "tbCancelPlannedJobDescription";
            this.tbCancelPlannedJobDescription.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbCancelPlannedJobDescription.Size = new System.Drawing.Size(236, 59);
            this.tbCancelPlannedJobDescription.TabIndex = 39;
            // pbCancelPlannedJobBack
            this.pbCancelPlannedJobBack.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbCancelPlannedJobBack.Location = new System.Drawing.Point(2, 252);
            this.pbCancelPlannedJobBack.Name = "pbCancelPlannedJobBack";
            this.pbCancelPlannedJobBack.Size = new System.Drawing.Size(55, 40);
            this.pbCancelPlannedJobBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbCancelPlannedJobBack.Click += new System.EventHandler(this.pbCancelPlannedJobBack_Click);
            // pbCancelPlannedJobFwd
            this.pbCancelPlannedJobFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbCancelPlannedJobFwd.Location = new System.Drawing.Point(183, 252);
            this.pbCancelPlannedJobFwd.Name = "pbCancelPlannedJobFwd";
            this.pbCancelPlannedJobFwd.Size = new System.Drawing.Size(55, 40);
            this.pbCancelPlannedJobFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbCancelPlannedJobFwd.Click += new System.EventHandler(this.pbCancelPlannedJobFwd_Click);
            // vsCancelPlannedJob
            this.vsCancelPlannedJob.Location = new System.Drawing.Point(206, 32);
            this.vsCancelPlannedJob.Maximum = 91;
            this.vsCancelPlannedJob.Name = "vsCancelPlannedJob";
            this.vsCancelPlannedJob.Size = new System.Drawing.Size(32, 120);
            this.vsCancelPlannedJob.TabIndex = 22;
            this.vsCancelPlannedJob.ValueChanged += new System.EventHandler(this.vsCancelPlannedJob_ValueChanged);
            // lbCancelPlannedJob
            this.lbCancelPlannedJob.BackgroundImage = null;
            this.lbCancelPlannedJob.EvenItemColor = System.Drawing.Color.White;
            this.lbCancelPlannedJob.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.lbCancelPlannedJob.ImageList = this.imgPlanning;
            this.lbCancelPlannedJob.ItemHeight = 30;
            this.lbCancelPlannedJob.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbCancelPlannedJob.Location = new System.Drawing.Point(2, 32);
            this.lbCancelPlannedJob.Name = "lbCancelPlannedJob";
            this.lbCancelPlannedJob.SelectedIndex = -1;
            this.lbCancelPlannedJob.ShowLines = true;
            this.lbCancelPlannedJob.ShowScrollbar = true;
            this.lbCancelPlannedJob.Size = new System.Drawing.Size(236, 120);
            this.lbCancelPlannedJob.TabIndex = 23;
            this.lbCancelPlannedJob.Text = "listBoxEx1";
            this.lbCancelPlannedJob.TopIndex = 0;
            this.lbCancelPlannedJob.WrapText = false;
            this.lbCancelPlannedJob.Click += new System.EventHandler(this.lbCancelPlannedJob_Click);
            this.lbCancelPlannedJob.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbCancelPlannedJob_DrawItem);
            // pnDetailsPlanning
            this.pnDetailsPlanning.BackColor = System.Drawing.Color.Silver;
            this.pnDetailsPlanning.Controls.Add(this.pbDetailsPlanningSenderComplete);
            this.pnDetailsPlanning.Controls.Add(this.pbDetailsPlanningContentComplete);
            this.pnDetailsPlanning.Controls.Add(this.tbDetailsPlanningSender);
            this.pnDetailsPlanning.Controls.Add(this.pnDetailsPlanningRefund);
            this.pnDetailsPlanning.Controls.Add(this.pnDetailsPlanningADR);
            this.pnDetailsPlanning.Controls.Add(this.pbDetailsPlanningInstruction);
            this.pnDetailsPlanning.Controls.Add(this.pbDetailsPlanningCancelJob);
            this.pnDetailsPlanning.Controls.Add(this.tbDetailsPlanningContent);
            this.pnDetailsPlanning.Controls.Add(this.tbDetailsPlanningAddress);
            this.pnDetailsPlanning.Controls.Add(this.pbDetailsPlanningFwd);
            this.pnDetailsPlanning.Controls.Add(this.pbDetailsPlanningBack);
            this.pnDetailsPlanning.Location = new System.Drawing.Point(240, 0);
            this.pnDetailsPlanning.Name = "pnDetailsPlanning";
            this.pnDetailsPlanning.Size = new System.Drawing.Size(240, 294);
            // pbDetailsPlanningContentComplete
            this.pbDetailsPlanningContentComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbDetailsPlanningContentComplete.Location = new System.Drawing.Point(203, 166);
            this.pbDetailsPlanningContentComplete.Name = "pbDetailsPlanningContentComplete";
            this.pbDetailsPlanningContentComplete.Size = new System.Drawing.Size(35, 26);
            this.pbDetailsPlanningContentComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbDetailsPlanningContentComplete.Click += new System.EventHandler(this.pbDetailsPlanningContentComplete_Click);
            // tbDetailsPlanningSender
            this.tbDetailsPlanningSender.BackColor = System.Drawing.Color.Silver;
            this.tbDetailsPlanningSender.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tbDetailsPlanningSender.Location = new System.Drawing.Point(2, 7);
            this.tbDetailsPlanningSender.Multiline = true;
            this.tbDetailsPlanningSender.Name = "tbDetailsPlanningSender";
            this.tbDetailsPlanningSender.ReadOnly = true;
            this.tbDetailsPlanningSender.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbDetailsPlanningSender.Size = new System.Drawing.Size(197, 49);
            this.tbDetailsPlanningSender.TabIndex = 62;
            this.tbDetailsPlanningSender.Tag = "";
            this.tbDetailsPlanningSender.Text = "Reference";
            // pnDetailsPlanningRefund
            this.pnDetailsPlanningRefund.BackColor = System.Drawing.Color.Red;
            this.pnDetailsPlanningRefund.Controls.Add(this.lDetailsPlanningRefund);
            this.pnDetailsPlanningRefund.Location = new System.Drawing.Point(134, 138);
            this.pnDetailsPlanningRefund.Name = "pnDetailsPlanningRefund";
            this.pnDetailsPlanningRefund.Size = new System.Drawing.Size(104, 24);
            // lDetailsPlanningRefund
            this.lDetailsPlanningRefund.BackColor = System.Drawing.Color.Red;
            this.lDetailsPlanningRefund.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lDetailsPlanningRefund.Location = new System.Drawing.Point(0, 0);
            this.lDetailsPlanningRefund.Name = "lDetailsPlanningRefund";
            this.lDetailsPlanningRefund.Size = new System.Drawing.Size(104, 24);
            this.lDetailsPlanningRefund.Text = "Συνοδ.παρ";
            this.lDetailsPlanningRefund.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pnDetailsPlanningADR
            this.pnDetailsPlanningADR.BackColor = System.Drawing.Color.Red;
            this.pnDetailsPlanningADR.Controls.Add(this.lDetailsPlanningADR);
            this.pnDetailsPlanningADR.Location = new System.Drawing.Point(1, 138);
            this.pnDetailsPlanningADR.Name = "pnDetailsPlanningADR";
            this.pnDetailsPlanningADR.Size = new System.Drawing.Size(56, 24);
            // lDetailsPlanningADR
            this.lDetailsPlanningADR.BackColor = System.Drawing.Color.Red;
            this.lDetailsPlanningADR.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lDetailsPlanningADR.Location = new System.Drawing.Point(0, 0);
            this.lDetailsPlanningADR.Name = "lDetailsPlanningADR";
            this.lDetailsPlanningADR.Size = new System.Drawing.Size(56, 24);
            this.lDetailsPlanningADR.Text = "ADR";
            this.lDetailsPlanningADR.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pbDetailsPlanningInstruction
            this.pbDetailsPlanningInstruction.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureDetails.Image")));
            this.pbDetailsPlanningInstruction.Location = new System.Drawing.Point(124, 252);
            this.pbDetailsPlanningInstruction.Name = "pbDetailsPlanningInstruction";
            this.pbDetailsPlanningInstruction.Size = new System.Drawing.Size(55, 40);
            this.pbDetailsPlanningInstruction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbDetailsPlanningInstruction.Click += new System.EventHandler(this.pbDetailsPlanningInstruction_Click);
            // pbDetailsPlanningCancelJob
            this.pbDetailsPlanningCancelJob.Image = ((System.Drawing.Image)(resources.GetObject("pbClearScanAtLoading.Image")));
            this.pbDetailsPlanningCancelJob.Location = new System.Drawing.Point(63, 252);
            this.pbDetailsPlanningCancelJob.Name = "pbDetailsPlanningCancelJob";
            this.pbDetailsPlanningCancelJob.Size = new System.Drawing.Size(55, 40);
            this.pbDetailsPlanningCancelJob.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbDetailsPlanningCancelJob.Click += new System.EventHandler(this.pbCancelJob_Click);
            // tbDetailsPlanningContent
            this.tbDetailsPlanningContent.BackColor = System.Drawing.Color.Ivory;
            this.tbDetailsPlanningContent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbDetailsPlanningContent.Location = new System.Drawing.Point(1, 166);
            this.tbDetailsPlanningContent.Multiline = true;
            this.tbDetailsPlanningContent.Name = "tbDetailsPlanningContent";
            this.tbDetailsPlanningContent.ReadOnly = true;
            this.tbDetailsPlanningContent.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbDetailsPlanningContent.Size = new System.Drawing.Size(198, 77);
            this.tbDetailsPlanningContent.TabIndex = 43;
            this.tbDetailsPlanningContent.Tag = "";
            this.tbDetailsPlanningContent.Text = "CONTENT";
            // tbDetailsPlanningAddress
            this.tbDetailsPlanningAddress.BackColor = System.Drawing.Color.Ivory;
            this.tbDetailsPlanningAddress.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbDetailsPlanningAddress.Location = new System.Drawing.Point(2, 65);
            this.tbDetailsPlanningAddress.Multiline = true;
            this.tbDetailsPlanningAddress.Name = "tbDetailsPlanningAddress";
            this.tbDetailsPlanningAddress.ReadOnly = true;
            this.tbDetailsPlanningAddress.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbDetailsPlanningAddress.Size = new System.Drawing.Size(236, 67);
            this.tbDetailsPlanningAddress.TabIndex = 33;
            this.tbDetailsPlanningAddress.Tag = "";
            this.tbDetailsPlanningAddress.Text = "ADDRESS";
            // pbDetailsPlanningFwd
            this.pbDetailsPlanningFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbDetailsPlanningFwd.Location = new System.Drawing.Point(183, 252);
            this.pbDetailsPlanningFwd.Name = "pbDetailsPlanningFwd";
            this.pbDetailsPlanningFwd.Size = new System.Drawing.Size(55, 40);
            this.pbDetailsPlanningFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbDetailsPlanningFwd.Click += new System.EventHandler(this.pbDetailsPlanningFwd_Click);
            // pbDetailsPlanningBack
            this.pbDetailsPlanningBack.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbDetailsPlanningBack.Location = new System.Drawing.Point(2, 252);
            this.pbDetailsPlanningBack.Name = "pbDetailsPlanningBack";
            this.pbDetailsPlanningBack.Size = new System.Drawing.Size(55, 40);
            this.pbDetailsPlanningBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbDetailsPlanningBack.Click += new System.EventHandler(this.pbDetailsPlanningBack_Click);
            // pnLoadingPh2
            this.pnLoadingPh2.BackColor = System.Drawing.Color.LightSalmon;
            this.pnLoadingPh2.Controls.Add(this.pbLoadingPh2SenderComplete);
            this.pnLoadingPh2.Controls.Add(this.pbLoadingPh2ContentComplete);
            this.pnLoadingPh2.Controls.Add(this.pnLoadingPh2ADR);
            this.pnLoadingPh2.Controls.Add(this.pbWaitingLoadInstruction);
            this.pnLoadingPh2.Controls.Add(this.tbLoadingPh2Sender);
            this.pnLoadingPh2.Controls.Add(this.tbLoadingPh2Content);
            this.pnLoadingPh2.Controls.Add(this.tbLoadingPh2Address);
            this.pnLoadingPh2.Controls.Add(this.lLoadingPh2Timer);
            this.pnLoadingPh2.Controls.Add(this.lLoadingPh2Time);
            this.pnLoadingPh2.Controls.Add(this.lLoadingPh2Waiting);
            this.pnLoadingPh2.Controls.Add(this.pbLoadingPh2Fwd);
            this.pnLoadingPh2.Controls.Add(this.pbLoadingPh2Back);
            this.pnLoadingPh2.Location = new System.Drawing.Point(720, 0);
            this.pnLoadingPh2.Name = "pnLoadingPh2";
            this.pnLoadingPh2.Size = new System.Drawing.Size(240, 294);
            // pbLoadingPh2ContentComplete
            this.pbLoadingPh2ContentComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbLoadingPh2ContentComplete.Location = new System.Drawing.Point(203, 200);
            this.pbLoadingPh2ContentComplete.Name = "pbLoadingPh2ContentComplete";
            this.pbLoadingPh2ContentComplete.Size = new System.Drawing.Size(35, 26);
            this.pbLoadingPh2ContentComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh2ContentComplete.Click += new System.EventHandler(this.pbLoadingPh2ContentComplete_Click);
            // pnLoadingPh2ADR
            this.pnLoadingPh2ADR.BackColor = System.Drawing.Color.Red;
            this.pnLoadingPh2ADR.Controls.Add(this.lLoadingPh2ADR);
            this.pnLoadingPh2ADR.Location = new System.Drawing.Point(1, 173);
            this.pnLoadingPh2ADR.Name = "pnLoadingPh2ADR";
            this.pnLoadingPh2ADR.Size = new System.Drawing.Size(56, 24);
            // lLoadingPh2ADR
            this.lLoadingPh2ADR.BackColor = System.Drawing.Color.Red;
            this.lLoadingPh2ADR.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh2ADR.Location = new System.Drawing.Point(0, 0);
            this.lLoadingPh2ADR.Name = "lLoadingPh2ADR";
            this.lLoadingPh2ADR.Size = new System.Drawing.Size(56, 24);
            this.lLoadingPh2ADR.Text = "ADR";
            this.lLoadingPh2ADR.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pbWaitingLoadInstruction
            this.pbWaitingLoadInstruction.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureDetails.Image")));
            this.pbWaitingLoadInstruction.Location = new System.Drawing.Point(92, 252);
            this.pbWaitingLoadInstruction.Name = "pbWaitingLoadInstruction";
            this.pbWaitingLoadInstruction.Size = new System.Drawing.Size(55, 40);
            this.pbWaitingLoadInstruction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbWaitingLoadInstruction.Click += new System.EventHandler(this.pbLoadingPh2Instruction_Click);
            // tbLoadingPh2Sender
            this.tbLoadingPh2Sender.BackColor = System.Drawing.Color.LightSalmon;
            this.tbLoadingPh2Sender.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbLoadingPh2Sender.Location = new System.Drawing.Point(2, 55);
            this.tbLoadingPh2Sender.Multiline = true;
            this.tbLoadingPh2Sender.Name = "tbLoadingPh2Sender";
            this.tbLoadingPh2Sender.ReadOnly = true;
            this.tbLoadingPh2Sender.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbLoadingPh2Sender.Size = new System.Drawing.Size(197, 35);
            this.tbLoadingPh2Sender.TabIndex = 90;
            this.tbLoadingPh2Sender.Tag = "";
            this.tbLoadingPh2Sender.Text = "Reference";
            // tbLoadingPh2Content
            this.tbLoadingPh2Content.BackColor = System.Drawing.Color.LightSalmon;
            this.tbLoadingPh2Content.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbLoadingPh2Content.Location = new System.Drawing.Point(1, 200);
            this.tbLoadingPh2Content.Multiline = true;
            this.tbLoadingPh2Content.Name = "tbLoadingPh2Content";
            this.tbLoadingPh2Content.ReadOnly = true;
            this.tbLoadingPh2Content.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbLoadingPh2Content.Size = new System.Drawing.Size(198, 50);
            this.tbLoadingPh2Content.TabIndex = 81;
            this.tbLoadingPh2Content.Tag = "";
            this.tbLoadingPh2Content.Text = "CONTENT";
            // tbLoadingPh2Address
            this.tbLoadingPh2Address.BackColor = System.Drawing.Color.LightSalmon;
            this.tbLoadingPh2Address.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbLoadingPh2Address.Location = new System.Drawing.Point(2, 94);
            this.tbLoadingPh2Address.Multiline = true;
            this.tbLoadingPh2Address.Name = "tbLoadingPh2Address";
            this.tbLoadingPh2Address.ReadOnly = true;
            this.tbLoadingPh2Address.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbLoadingPh2Address.Size = new System.Drawing.Size(236, 76);
            this.tbLoadingPh2Address.TabIndex = 73;
            this.tbLoadingPh2Address.Text = "ADDRESS";
            // lLoadingPh2Timer
            this.lLoadingPh2Timer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh2Timer.Location = new System.Drawing.Point(2, 27);
            this.lLoadingPh2Timer.Name = "lLoadingPh2Timer";
            this.lLoadingPh2Timer.Size = new System.Drawing.Size(124, 22);
            this.lLoadingPh2Timer.Text = "00:00:00";
            // lLoadingPh2Time
            this.lLoadingPh2Time.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh2Time.Location = new System.Drawing.Point(125, 30);
            this.lLoadingPh2Time.Name = "lLoadingPh2Time";
            this.lLoadingPh2Time.Size = new System.Drawing.Size(62, 26);
            this.lLoadingPh2Time.Text = "10:06";
            // lLoadingPh2Waiting
            this.lLoadingPh2Waiting.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh2Waiting.Location = new System.Drawing.Point(2, 2);
            this.lLoadingPh2Waiting.Name = "lLoadingPh2Waiting";
            this.lLoadingPh2Waiting.Size = new System.Drawing.Size(233, 26);
            this.lLoadingPh2Waiting.Text = "2. Waiting";
            // pbLoadingPh2Fwd
            this.pbLoadingPh2Fwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbLoadingPh2Fwd.Location = new System.Drawing.Point(183, 252);
            this.pbLoadingPh2Fwd.Name = "pbLoadingPh2Fwd";
            this.pbLoadingPh2Fwd.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh2Fwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh2Fwd.Click += new System.EventHandler(this.pbLoadingPh2Fwd_Click);
            // pbLoadingPh2Back
            this.pbLoadingPh2Back.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbLoadingPh2Back.Location = new System.Drawing.Point(2, 252);
            this.pbLoadingPh2Back.Name = "pbLoadingPh2Back";
            this.pbLoadingPh2Back.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh2Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh2Back.Click += new System.EventHandler(this.pbLoadingPh2Back_Click);
            // pnLoadingPh1
            this.pnLoadingPh1.BackColor = System.Drawing.Color.LightSalmon;
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1SenderComplete);
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1ContentComplete);
            this.pnLoadingPh1.Controls.Add(this.pnLoadingPh1ADR);
            this.pnLoadingPh1.Controls.Add(this.tbLoadingPh1Sender);
            this.pnLoadingPh1.Controls.Add(this.tbLoadingPh1Content);
            this.pnLoadingPh1.Controls.Add(this.tbLoadingPh1Address);
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1Stop);
            this.pnLoadingPh1.Controls.Add(this.lLoadingPh1Time);
            this.pnLoadingPh1.Controls.Add(this.lLoadingPh1DrivingTo);
            this.pnLoadingPh1.Controls.Add(this.lLoadingPh1Timer);
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1Fwd);
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1CancelJob);
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1Gps);
            this.pnLoadingPh1.Controls.Add(this.pbLoadingPh1Back);
            this.pnLoadingPh1.Location = new System.Drawing.Point(480, 0);
            this.pnLoadingPh1.Name = "pnLoadingPh1";
            this.pnLoadingPh1.Size = new System.Drawing.Size(240, 294);
            // pbLoadingPh1ContentComplete
            this.pbLoadingPh1ContentComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbLoadingPh1ContentComplete.Location = new System.Drawing.Point(203, 200);
            this.pbLoadingPh1ContentComplete.Name = "pbLoadingPh1ContentComplete";
            this.pbLoadingPh1ContentComplete.Size = new System.Drawing.Size(35, 26);
            this.pbLoadingPh1ContentComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh1ContentComplete.Click += new System.EventHandler(this.pbLoadingPh1ContentComplete_Click);
            // pnLoadingPh1ADR
            this.pnLoadingPh1ADR.BackColor = System.Drawing.Color.Red;
            this.pnLoadingPh1ADR.Controls.Add(this.lLoadingPh1ADR);
            this.pnLoadingPh1ADR.Location = new System.Drawing.Point(1, 173);
            this.pnLoadingPh1ADR.Name = "pnLoadingPh1ADR";
            this.pnLoadingPh1ADR.Size = new System.Drawing.Size(56, 24);
            // lLoadingPh1ADR
            this.lLoadingPh1ADR.BackColor = System.Drawing.Color.Red;
            this.lLoadingPh1ADR.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh1ADR.Location = new System.Drawing.Point(0, 0);
            this.lLoadingPh1ADR.Name = "lLoadingPh1ADR";
            this.lLoadingPh1ADR.Size = new System.Drawing.Size(56, 24);
            this.lLoadingPh1ADR.Text = "ADR";
            this.lLoadingPh1ADR.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // tbLoadingPh1Sender
            this.tbLoadingPh1Sender.BackColor = System.Drawing.Color.LightSalmon;
            this.tbLoadingPh1Sender.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tbLoadingPh1Sender.Location = new System.Drawing.Point(2, 55);
            this.tbLoadingPh1Sender.Multiline = true;
            this.tbLoadingPh1Sender.Name = "tbLoadingPh1Sender";
            this.tbLoadingPh1Sender.ReadOnly = true;
            this.tbLoadingPh1Sender.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbLoadingPh1Sender.Size = new System.Drawing.Size(197, 35);
            this.tbLoadingPh1Sender.TabIndex = 53;
            this.tbLoadingPh1Sender.Tag = "";
            this.tbLoadingPh1Sender.Text = "Reference";
            // tbLoadingPh1Content
            this.tbLoadingPh1Content.BackColor = System.Drawing.Color.LightSalmon;
            this.tbLoadingPh1Content.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbLoadingPh1Content.Location = new System.Drawing.Point(1, 200);
            this.tbLoadingPh1Content.Multiline = true;
            this.tbLoadingPh1Content.Name = "tbLoadingPh1Content";
            this.tbLoadingPh1Content.ReadOnly = true;
            this.tbLoadingPh1Content.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbLoadingPh1Content.Size = new System.Drawing.Size(198, 50);
            this.tbLoadingPh1Content.TabIndex = 43;
            this.tbLoadingPh1Content.Tag = "";
            this.tbLoadingPh1Content.Text = "CONTENT";
            // tbLoadingPh1Address
            this.tbLoadingPh1Address.BackColor = System.Drawing.Color.LightSalmon;
            this.tbLoadingPh1Address.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbLoadingPh1Address.Location = new System.Drawing.Point(2, 94);
            this.tbLoadingPh1Address.Multiline = true;
            this.tbLoadingPh1Address.Name = "tbLoadingPh1Address";
            this.tbLoadingPh1Address.ReadOnly = true;
            this.tbLoadingPh1Address.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbLoadingPh1Address.Size = new System.Drawing.Size(236, 76);
            this.tbLoadingPh1Address.TabIndex = 33;
            this.tbLoadingPh1Address.Tag = "";
            this.tbLoadingPh1Address.Text = "ADDRESS";
            // pbLoadingPh1Stop
            this.pbLoadingPh1Stop.Image = ((System.Drawing.Image)(resources.GetObject("pbOtherStop.Image")));
            this.pbLoadingPh1Stop.Location = new System.Drawing.Point(124, 252);
            this.pbLoadingPh1Stop.Name = "pbLoadingPh1Stop";
            this.pbLoadingPh1Stop.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh1Stop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh1Stop.Click += new System.EventHandler(this.pbLoadingPh1Stop_Click);
            // lLoadingPh1Time
            this.lLoadingPh1Time.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh1Time.Location = new System.Drawing.Point(125, 30);
            this.lLoadingPh1Time.Name = "lLoadingPh1Time";
            this.lLoadingPh1Time.Size = new System.Drawing.Size(62, 26);
            this.lLoadingPh1Time.Text = "10:06";
            // lLoadingPh1DrivingTo
            this.lLoadingPh1DrivingTo.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh1DrivingTo.Location = new System.Drawing.Point(2, 2);
            this.lLoadingPh1DrivingTo.Name = "lLoadingPh1DrivingTo";
            this.lLoadingPh1DrivingTo.Size = new System.Drawing.Size(233, 26);
            this.lLoadingPh1DrivingTo.Text = "1. Driving To";
            // lLoadingPh1Timer
            this.lLoadingPh1Timer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lLoadingPh1Timer.Location = new System.Drawing.Point(2, 28);
            this.lLoadingPh1Timer.Name = "lLoadingPh1Timer";
            this.lLoadingPh1Timer.Size = new System.Drawing.Size(124, 22);
            this.lLoadingPh1Timer.Text = "00:00:00";
            // pbLoadingPh1Fwd
            this.pbLoadingPh1Fwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbLoadingPh1Fwd.Location = new System.Drawing.Point(183, 252);
            this.pbLoadingPh1Fwd.Name = "pbLoadingPh1Fwd";
            this.pbLoadingPh1Fwd.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh1Fwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            // pbLoadingPh1CancelJob
            this.pbLoadingPh1CancelJob.Image = ((System.Drawing.Image)(resources.GetObject("pbClearScanAtLoading.Image")));
            this.pbLoadingPh1CancelJob.Location = new System.Drawing.Point(63, 252);
            this.pbLoadingPh1CancelJob.Name = "pbLoadingPh1CancelJob";
            this.pbLoadingPh1CancelJob.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh1CancelJob.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh1CancelJob.Click += new System.EventHandler(this.pbCancelJob_Click);
            // pbLoadingPh1Gps
            this.pbLoadingPh1Gps.Image = ((System.Drawing.Image)(resources.GetObject("pbOtherGps.Image")));
            this.pbLoadingPh1Gps.Location = new System.Drawing.Point(63, 252);
            this.pbLoadingPh1Gps.Name = "pbLoadingPh1Gps";
            this.pbLoadingPh1Gps.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh1Gps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbLoadingPh1Gps.Click += new System.EventHandler(this.pbLoadingPh1Gps_Click);
            // pbLoadingPh1Back
            this.pbLoadingPh1Back.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbLoadingPh1Back.Location = new System.Drawing.Point(2, 252);
            this.pbLoadingPh1Back.Name = "pbLoadingPh1Back";
            this.pbLoadingPh1Back.Size = new System.Drawing.Size(55, 40);
            this.pbLoadingPh1Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            // pnUnloadingPh2
            this.pnUnloadingPh2.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pnUnloadingPh2.Controls.Add(this.pbUnloadingPh2SenderComplete);
            this.pnUnloadingPh2.Controls.Add(this.pbUnloadingPh2ContentComplete);
            this.pnUnloadingPh2.Controls.Add(this.pnUnloadingPh2Refund);
            this.pnUnloadingPh2.Controls.Add(this.pnUnloadingPh2ADR);
            this.pnUnloadingPh2.Controls.Add(this.pbWaitingUnloadInstruction);
            this.pnUnloadingPh2.Controls.Add(this.tbUnloadingPh2Sender);
            this.pnUnloadingPh2.Controls.Add(this.tbUnloadingPh2Content);
            this.pnUnloadingPh2.Controls.Add(this.tbUnloadingPh2Address);
            this.pnUnloadingPh2.Controls.Add(this.lUnloadingPh2Timer);
            this.pnUnloadingPh2.Controls.Add(this.lUnloadingPh2Time);
            this.pnUnloadingPh2.Controls.Add(this.lUnloadingPh2Waiting);
            this.pnUnloadingPh2.Controls.Add(this.pbUnloadingPh2Fwd);
            this.pnUnloadingPh2.Controls.Add(this.pbUnloadingPh2Back);
            this.pnUnloadingPh2.Location = new System.Drawing.Point(720, 294);
            this.pnUnloadingPh2.Name = "pnUnloadingPh2";
            this.pnUnloadingPh2.Size = new System.Drawing.Size(240, 294);
            // pbUnloadingPh2ContentComplete
            this.pbUnloadingPh2ContentComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbDetailsPlanningSenderComplete.Image")));
            this.pbUnloadingPh2ContentComplete.Location = new System.Drawing.Point(203, 200);
            this.pbUnloadingPh2ContentComplete.Name = "pbUnloadingPh2ContentComplete";
            this.pbUnloadingPh2ContentComplete.Size = new System.Drawing.Size(35, 26);
            this.pbUnloadingPh2ContentComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh2ContentComplete.Click += new System.EventHandler(this.pbUnloadingPh2ContentComplete_Click);
            // pnUnloadingPh2Refund
            this.pnUnloadingPh2Refund.BackColor = System.Drawing.Color.Red;
            this.pnUnloadingPh2Refund.Controls.Add(this.lUnloadingPh2Refund);
            this.pnUnloadingPh2Refund.Location = new System.Drawing.Point(134, 173);
            this.pnUnloadingPh2Refund.Name = "pnUnloadingPh2Refund";
            this.pnUnloadingPh2Refund.Size = new System.Drawing.Size(104, 24);
            // lUnloadingPh2Refund
            this.lUnloadingPh2Refund.BackColor = System.Drawing.Color.Red;
            this.lUnloadingPh2Refund.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh2Refund.Location = new System.Drawing.Point(0, 0);
            this.lUnloadingPh2Refund.Name = "lUnloadingPh2Refund";
            this.lUnloadingPh2Refund.Size = new System.Drawing.Size(104, 24);
            this.lUnloadingPh2Refund.Text = "Συνοδ.παρ";
            this.lUnloadingPh2Refund.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pnUnloadingPh2ADR
            this.pnUnloadingPh2ADR.BackColor = System.Drawing.Color.Red;
            this.pnUnloadingPh2ADR.Controls.Add(this.lUnloadingPh2ADR);
            this.pnUnloadingPh2ADR.Location = new System.Drawing.Point(1, 173);
            this.pnUnloadingPh2ADR.Name = "pnUnloadingPh2ADR";
            this.pnUnloadingPh2ADR.Size = new System.Drawing.Size(56, 24);
            // lUnloadingPh2ADR
            this.lUnloadingPh2ADR.BackColor = System.Drawing.Color.Red;
            this.lUnloadingPh2ADR.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh2ADR.Location = new System.Drawing.Point(0, 0);
            this.lUnloadingPh2ADR.Name = "lUnloadingPh2ADR";
            this.lUnloadingPh2ADR.Size = new System.Drawing.Size(56, 24);
            this.lUnloadingPh2ADR.Text = "ADR";
            this.lUnloadingPh2ADR.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pbWaitingUnloadInstruction
            this.pbWaitingUnloadInstruction.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureDetails.Image")));
            this.pbWaitingUnloadInstruction.Location = new System.Drawing.Point(92, 252);
            this.pbWaitingUnloadInstruction.Name = "pbWaitingUnloadInstruction";
            this.pbWaitingUnloadInstruction.Size = new System.Drawing.Size(55, 40);
            this.pbWaitingUnloadInstruction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbWaitingUnloadInstruction.Click += new System.EventHandler(this.pbUnloadingPh2Instruction_Click);
            // tbUnloadingPh2Sender
            this.tbUnloadingPh2Sender.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tbUnloadingPh2Sender.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbUnloadingPh2Sender.Location = new System.Drawing.Point(2, 55);
            this.tbUnloadingPh2Sender.Multiline = true;
            this.tbUnloadingPh2Sender.Name = "tbUnloadingPh2Sender";
            this.tbUnloadingPh2Sender.ReadOnly = true;
            this.tbUnloadingPh2Sender.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbUnloadingPh2Sender.Size = new System.Drawing.Size(197, 35);
            this.tbUnloadingPh2Sender.TabIndex = 103;
            this.tbUnloadingPh2Sender.Tag = "";
            this.tbUnloadingPh2Sender.Text = "Reference";
            // tbUnloadingPh2Content
            this.tbUnloadingPh2Content.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tbUnloadingPh2Content.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbUnloadingPh2Content.Location = new System.Drawing.Point(1, 200);
            this.tbUnloadingPh2Content.Multiline = true;
            this.tbUnloadingPh2Content.Name = "tbUnloadingPh2Content";
            this.tbUnloadingPh2Content.ReadOnly = true;
            this.tbUnloadingPh2Content.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbUnloadingPh2Content.Size = new System.Drawing.Size(198, 50);
            this.tbUnloadingPh2Content.TabIndex = 94;
            this.tbUnloadingPh2Content.Tag = "";
            this.tbUnloadingPh2Content.Text = "CONTENT";
            // tbUnloadingPh2Address
            this.tbUnloadingPh2Address.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tbUnloadingPh2Address.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbUnloadingPh2Address.Location = new System.Drawing.Point(2, 94);
            this.tbUnloadingPh2Address.Multiline = true;
            this.tbUnloadingPh2Address.Name = "tbUnloadingPh2Address";
            this.tbUnloadingPh2Address.ReadOnly = true;
            this.tbUnloadingPh2Address.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbUnloadingPh2Address.Size = new System.Drawing.Size(236, 76);
            this.tbUnloadingPh2Address.TabIndex = 86;
            this.tbUnloadingPh2Address.Text = "ADDRESS";
            // lUnloadingPh2Timer
            this.lUnloadingPh2Timer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh2Timer.Location = new System.Drawing.Point(2, 27);
            this.lUnloadingPh2Timer.Name = "lUnloadingPh2Timer";
            this.lUnloadingPh2Timer.Size = new System.Drawing.Size(124, 22);
            this.lUnloadingPh2Timer.Text = "00:00:00";
            // lUnloadingPh2Time
            this.lUnloadingPh2Time.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh2Time.Location = new System.Drawing.Point(125, 30);
            this.lUnloadingPh2Time.Name = "lUnloadingPh2Time";
            this.lUnloadingPh2Time.Size = new System.Drawing.Size(62, 26);
            this.lUnloadingPh2Time.Text = "10:06";
            // lUnloadingPh2Waiting
            this.lUnloadingPh2Waiting.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lUnloadingPh2Waiting.Location = new System.Drawing.Point(2, 2);
            this.lUnloadingPh2Waiting.Name = "lUnloadingPh2Waiting";
            this.lUnloadingPh2Waiting.Size = new System.Drawing.Size(233, 26);
            this.lUnloadingPh2Waiting.Text = "2. Waiting";
            // pbUnloadingPh2Fwd
            this.pbUnloadingPh2Fwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbUnloadingPh2Fwd.Location = new System.Drawing.Point(183, 252);
            this.pbUnloadingPh2Fwd.Name = "pbUnloadingPh2Fwd";
            this.pbUnloadingPh2Fwd.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh2Fwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh2Fwd.Click += new System.EventHandler(this.pbUnloadingPh2Fwd_Click);
            // pbUnloadingPh2Back
            this.pbUnloadingPh2Back.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbUnloadingPh2Back.Location = new System.Drawing.Point(2, 252);
            this.pbUnloadingPh2Back.Name = "pbUnloadingPh2Back";
            this.pbUnloadingPh2Back.Size = new System.Drawing.Size(55, 40);
            this.pbUnloadingPh2Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbUnloadingPh2Back.Click += new System.EventHandler(this.pbUnloadingPh2Back_Click);
            // pnCancelDriving
            this.pnCancelDriving.BackColor = System.Drawing.Color.Silver;
            this.pnCancelDriving.Controls.Add(this.vsCancelDrivingReason);
            this.pnCancelDriving.Controls.Add(this.lbCancelDrivingReason);
            this.pnCancelDriving.Controls.Add(this.bCancelDrivingOtherKeyb);
            this.pnCancelDriving.Controls.Add(this.lCancelDrivingOther);
            this.pnCancelDriving.Controls.Add(this.tbCancelDrivingOther);
            this.pnCancelDriving.Controls.Add(this.lCancelDrivingTime);
            this.pnCancelDriving.Controls.Add(this.lCancelDrivingReason);
            this.pnCancelDriving.Controls.Add(this.lCancelDrivingTimer);
            this.pnCancelDriving.Controls.Add(this.pbCancelDrivingFwd);
            this.pnCancelDriving.Controls.Add(this.pbCancelDrivingBack);
            this.pnCancelDriving.Location = new System.Drawing.Point(2052, 0);
            this.pnCancelDriving.Name = "pnCancelDriving";
            this.pnCancelDriving.Size = new System.Drawing.Size(240, 294);
            // vsCancelDrivingReason
            this.vsCancelDrivingReason.Location = new System.Drawing.Point(206, 66);
            this.vsCancelDrivingReason.Maximum = 91;
            this.vsCancelDrivingReason.Name = "vsCancelDrivingReason";
            this.vsCancelDrivingReason.Size = new System.Drawing.Size(32, 90);
            this.vsCancelDrivingReason.TabIndex = 46;
            this.vsCancelDrivingReason.ValueChanged += new System.EventHandler(this.vsCancelDrivingReason_ValueChanged);
            // lbCancelDrivingReason
            this.lbCancelDrivingReason.BackgroundImage = null;
            this.lbCancelDrivingReason.EvenItemColor = System.Drawing.Color.Empty;
            this.lbCancelDrivingReason.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lbCancelDrivingReason.ItemHeight = 30;
            this.lbCancelDrivingReason.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbCancelDrivingReason.Location = new System.Drawing.Point(2, 66);
            this.lbCancelDrivingReason.Name = "lbCancelDrivingReason";
            this.lbCancelDrivingReason.SelectedIndex = -1;
            this.lbCancelDrivingReason.ShowLines = true;
            this.lbCancelDrivingReason.ShowScrollbar = true;
            this.lbCancelDrivingReason.Size = new System.Drawing.Size(236, 90);
            this.lbCancelDrivingReason.TabIndex = 45;
            this.lbCancelDrivingReason.Text = "listBoxEx1";
            this.lbCancelDrivingReason.TopIndex = 0;
            this.lbCancelDrivingReason.WrapText = false;
            this.lbCancelDrivingReason.Click += new System.EventHandler(this.lbCancelDrivingReason_Click);
            this.lbCancelDrivingReason.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbCancelDrivingReason_DrawItem);
            // bCancelDrivingOtherKeyb
            this.bCancelDrivingOtherKeyb.Location = new System.Drawing.Point(203, 162);
            this.bCancelDrivingOtherKeyb.Name = "bCancelDrivingOtherKeyb";
            this.bCancelDrivingOtherKeyb.Size = new System.Drawing.Size(35, 26);
            this.bCancelDrivingOtherKeyb.TabIndex = 37;
            this.bCancelDrivingOtherKeyb.Text = "...";
            this.bCancelDrivingOtherKeyb.Click += new System.EventHandler(this.bCancelDrivingOtherKeyb_Click);
            // lCancelDrivingOther
            this.lCancelDrivingOther.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lCancelDrivingOther.Location = new System.Drawing.Point(2, 166);
            this.lCancelDrivingOther.Name = "lCancelDrivingOther";
            this.lCancelDrivingOther.Size = new System.Drawing.Size(189, 20);
            this.lCancelDrivingOther.Text = "Other reason :";
            // tbCancelDrivingOther
            this.tbCancelDrivingOther.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.tbCancelDrivingOther.Location = new System.Drawing.Point(2, 190);
            this.tbCancelDrivingOther.Multiline = true;
            this.tbCancelDrivingOther.Name = "tbCancelDrivingOther";
            this.tbCancelDrivingOther.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.tbCancelDrivingOther.Size = new System.Drawing.Size(236, 59);
            this.tbCancelDrivingOther.TabIndex = 33;
            // lCancelDrivingTime
            this.lCancelDrivingTime.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lCancelDrivingTime.Location = new System.Drawing.Point(160, 24);
            this.lCancelDrivingTime.Name = "lCancelDrivingTime";
            this.lCancelDrivingTime.Size = new System.Drawing.Size(70, 35);
            this.lCancelDrivingTime.Text = "10:06";
            // lCancelDrivingReason
            this.lCancelDrivingReason.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lCancelDrivingReason.Location = new System.Drawing.Point(9, 2);
            this.lCancelDrivingReason.Name = "lCancelDrivingReason";
            this.lCancelDrivingReason.Size = new System.Drawing.Size(229, 26);
            this.lCancelDrivingReason.Text = "Reason";
            // lCancelDrivingTimer
            this.lCancelDrivingTimer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lCancelDrivingTimer.Location = new System.Drawing.Point(2, 27);
            this.lCancelDrivingTimer.Name = "lCancelDrivingTimer";
            this.lCancelDrivingTimer.Size = new System.Drawing.Size(145, 22);
            this.lCancelDrivingTimer.Text = "00:00:00";
            this.lCancelDrivingTimer.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pbCancelDrivingFwd
            this.pbCancelDrivingFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbWaitingReasonFwd.Image")));
            this.pbCancelDrivingFwd.Location = new System.Drawing.Point(183, 252);
            this.pbCancelDrivingFwd.Name = "pbCancelDrivingFwd";
            this.pbCancelDrivingFwd.Size = new System.Drawing.Size(55, 40);
            this.pbCancelDrivingFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbCancelDrivingFwd.Click += new System.EventHandler(this.pbCancelDrivingFwd_Click);
            // pbCancelDrivingBack
            this.pbCancelDrivingBack.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbCancelDrivingBack.Location = new System.Drawing.Point(2, 252);
            this.pbCancelDrivingBack.Name = "pbCancelDrivingBack";
            this.pbCancelDrivingBack.Size = new System.Drawing.Size(55, 40);
            this.pbCancelDrivingBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbCancelDrivingBack.Click += new System.EventHandler(this.pbCancelDrivingBack_Click);
            // pnOptions
            this.pnOptions.BackColor = System.Drawing.Color.White;
            this.pnOptions.Controls.Add(this.pbarBatteryLife);
            this.pnOptions.Controls.Add(this.bScan);
            this.pnOptions.Controls.Add(this.bNightMode);
            this.pnOptions.Controls.Add(this.bClose);
            this.pnOptions.Controls.Add(this.lLastPing);
            this.pnOptions.Controls.Add(this.bPhoneSettings);
            this.pnOptions.Controls.Add(this.pbGPSDebug);
            this.pnOptions.Controls.Add(this.bLinkDbb);
            this.pnOptions.Controls.Add(this.lLinkDbb);
            this.pnOptions.Controls.Add(this.bSwitchNavigator);
            this.pnOptions.Controls.Add(this.bLogoff);
            this.pnOptions.Controls.Add(this.bLogin);
            this.pnOptions.Controls.Add(this.pnWelrodexSoft);
            this.pnOptions.Controls.Add(this.pbDebug);
            this.pnOptions.Controls.Add(this.lWelrodexAddress);
            this.pnOptions.Controls.Add(this.bGPS);
            this.pnOptions.Controls.Add(this.lSystemTime);
            this.pnOptions.Controls.Add(this.lSerial);
            this.pnOptions.Controls.Add(this.lDeviceName);
            this.pnOptions.Controls.Add(this.lBattLevel);
            this.pnOptions.Controls.Add(this.lVersionOptions);
            this.pnOptions.Controls.Add(this.bRestart);
            this.pnOptions.Controls.Add(this.cbLanguage);
            this.pnOptions.Controls.Add(this.lLanguage);
            this.pnOptions.Controls.Add(this.cbApn);
            this.pnOptions.Controls.Add(this.lApn);
            this.pnOptions.Location = new System.Drawing.Point(0, 707);
            this.pnOptions.Name = "pnOptions";
            this.pnOptions.Size = new System.Drawing.Size(240, 294);
            // bNightMode
            this.bNightMode.BackColor = System.Drawing.Color.Red;
            this.bNightMode.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bNightMode.Location = new System.Drawing.Point(10, 32);
            this.bNightMode.Name = "bNightMode";
            this.bNightMode.Size = new System.Drawing.Size(105, 28);
            this.bNightMode.TabIndex = 104;
            this.bNightMode.Text = "Night mode";
            this.bNightMode.Click += new System.EventHandler(this.bNightMode_Click);
            // bClose
            this.bClose.BackColor = System.Drawing.Color.Red;
            this.bClose.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bClose.Location = new System.Drawing.Point(7, 215);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(53, 28);
            this.bClose.TabIndex = 90;
            this.bClose.Text = "Close";
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // lLastPing
            this.lLastPing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lLastPing.Location = new System.Drawing.Point(3, 190);
            this.lLastPing.Name = "lLastPing";
            this.lLastPing.Size = new System.Drawing.Size(91, 14);
            this.lLastPing.Text = "Last Ping";
            // bPhoneSettings
            this.bPhoneSettings.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bPhoneSettings.Location = new System.Drawing.Point(10, 131);
            this.bPhoneSettings.Name = "bPhoneSettings";
            this.bPhoneSettings.Size = new System.Drawing.Size(105, 28);
            this.bPhoneSettings.TabIndex = 67;
            this.bPhoneSettings.Text = "Settings";
            this.bPhoneSettings.Click += new System.EventHandler(this.bPhoneSettings_Click);
            // pbGPSDebug
            this.pbGPSDebug.Location = new System.Drawing.Point(1, 280);
            this.pbGPSDebug.Name = "pbGPSDebug";
            this.pbGPSDebug.Size = new System.Drawing.Size(22, 13);
            this.pbGPSDebug.Click += new System.EventHandler(this.pbGPSDebug_Click);
            // bLinkDbb
            this.bLinkDbb.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bLinkDbb.Location = new System.Drawing.Point(10, 67);
            this.bLinkDbb.Name = "bLinkDbb";
            this.bLinkDbb.Size = new System.Drawing.Size(220, 28);
            this.bLinkDbb.TabIndex = 45;
            this.bLinkDbb.Text = "Link Dark Blue Box";
            this.bLinkDbb.Click += new System.EventHandler(this.bLinkDbb_Click);
            // lLinkDbb
            this.lLinkDbb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lLinkDbb.Location = new System.Drawing.Point(3, 176);
            this.lLinkDbb.Name = "lLinkDbb";
            this.lLinkDbb.Size = new System.Drawing.Size(201, 12);
            this.lLinkDbb.Text = "Linked DBB : ";
            // bSwitchNavigator
            this.bSwitchNavigator.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bSwitchNavigator.Location = new System.Drawing.Point(10, 112);
            this.bSwitchNavigator.Name = "bSwitchNavigator";
            this.bSwitchNavigator.Size = new System.Drawing.Size(105, 28);
            this.bSwitchNavigator.TabIndex = 34;
            this.bSwitchNavigator.Text = "TOMTOM";
            this.bSwitchNavigator.Visible = false;
            this.bSwitchNavigator.Click += new System.EventHandler(this.bSwitchNavigator_Click);
            // bLogoff
            this.bLogoff.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bLogoff.Location = new System.Drawing.Point(69, 215);
            this.bLogoff.Name = "bLogoff";
            this.bLogoff.Size = new System.Drawing.Size(77, 28);
            this.bLogoff.TabIndex = 25;
            this.bLogoff.Text = "Log OFF";
            this.bLogoff.Click += new System.EventHandler(this.bLogoff_Click);
            // bLogin
            this.bLogin.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bLogin.Location = new System.Drawing.Point(69, 215);
            this.bLogin.Name = "bLogin";
            this.bLogin.Size = new System.Drawing.Size(77, 28);
            this.bLogin.TabIndex = 25;
            this.bLogin.Text = "Log IN";
            this.bLogin.Click += new System.EventHandler(this.bLogin_Click);
            // pnWelrodexSoft
            this.pnWelrodexSoft.BackColor = System.Drawing.Color.DarkOrange;
            this.pnWelrodexSoft.Controls.Add(this.lWelrodexSoft);
            this.pnWelrodexSoft.Location = new System.Drawing.Point(0, 252);
            this.pnWelrodexSoft.Name = "pnWelrodexSoft";
            this.pnWelrodexSoft.Size = new System.Drawing.Size(240, 20);
            // lWelrodexSoft
            this.lWelrodexSoft.BackColor = System.Drawing.Color.DarkOrange;
            this.lWelrodexSoft.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lWelrodexSoft.ForeColor = System.Drawing.Color.DarkBlue;
            this.lWelrodexSoft.Location = new System.Drawing.Point(0, 1);
            this.lWelrodexSoft.Name = "lWelrodexSoft";
            this.lWelrodexSoft.Size = new System.Drawing.Size(240, 20);
            this.lWelrodexSoft.Text = "Software by Welrodex (Project)";
            this.lWelrodexSoft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pbDebug
            this.pbDebug.Location = new System.Drawing.Point(217, 280);
            this.pbDebug.Name = "pbDebug";
            this.pbDebug.Size = new System.Drawing.Size(22, 13);
            this.pbDebug.Click += new System.EventHandler(this.pbDebug_Click);
            // lWelrodexAddress
            this.lWelrodexAddress.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic);
            this.lWelrodexAddress.ForeColor = System.Drawing.Color.DarkBlue;
            this.lWelrodexAddress.Location = new System.Drawing.Point(0, 273);
            this.lWelrodexAddress.Name = "lWelrodexAddress";
            this.lWelrodexAddress.Size = new System.Drawing.Size(240, 20);
            this.lWelrodexAddress.Text = "www.vendor.example";
            this.lWelrodexAddress.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // bGPS
            this.bGPS.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bGPS.Location = new System.Drawing.Point(124, 32);
            this.bGPS.Name = "bGPS";
            this.bGPS.Size = new System.Drawing.Size(106, 28);
            this.bGPS.TabIndex = 10;
            this.bGPS.Text = "GPS";
            this.bGPS.Click += new System.EventHandler(this.bGPS_Click);
            // lSystemTime
            this.lSystemTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lSystemTime.Location = new System.Drawing.Point(177, 193);
            this.lSystemTime.Name = "lSystemTime";
            this.lSystemTime.Size = new System.Drawing.Size(50, 14);
            this.lSystemTime.Text = "00:00:00";
            // lSerial
            this.lSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lSerial.Location = new System.Drawing.Point(3, 160);
            this.lSerial.Name = "lSerial";
            this.lSerial.Size = new System.Drawing.Size(118, 14);
            this.lSerial.Text = "Sn :";
            // lDeviceName
            this.lDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lDeviceName.Location = new System.Drawing.Point(3, 174);
            this.lDeviceName.Name = "lDeviceName";
            this.lDeviceName.Size = new System.Drawing.Size(144, 14);
            this.lDeviceName.Text = "Device name :";
            // lBattLevel
            this.lBattLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lBattLevel.Location = new System.Drawing.Point(144, 163);
            this.lBattLevel.Name = "lBattLevel";
            this.lBattLevel.Size = new System.Drawing.Size(30, 14);
            this.lBattLevel.Text = "Batt :";
            this.lBattLevel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // pbarBatteryLife
            this.pbarBatteryLife.BackColor = System.Drawing.Color.Beige;
            this.pbarBatteryLife.BarColor = System.Drawing.Color.Green;
            this.pbarBatteryLife.BarGradientColor = System.Drawing.Color.Transparent;
            this.pbarBatteryLife.BorderColor = System.Drawing.Color.Black;
            this.pbarBatteryLife.Location = new System.Drawing.Point(175, 163);
            this.pbarBatteryLife.Maximum = 100;
            this.pbarBatteryLife.Name = "pbarBatteryLife";
            this.pbarBatteryLife.ShowPercentValueText = true;
            this.pbarBatteryLife.ShowValueText = false;
            this.pbarBatteryLife.Size = new System.Drawing.Size(55, 25);
            this.pbarBatteryLife.Step = 5;
            this.pbarBatteryLife.TabIndex = 117;
            this.pbarBatteryLife.Value = 75;
            // lVersionOptions
            this.lVersionOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lVersionOptions.Location = new System.Drawing.Point(100, 190);
            this.lVersionOptions.Name = "lVersionOptions";
            this.lVersionOptions.Size = new System.Drawing.Size(66, 14);
            this.lVersionOptions.Text = "V 1.0.0.0";
            // bRestart
            this.bRestart.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bRestart.Location = new System.Drawing.Point(153, 215);
            this.bRestart.Name = "bRestart";
            this.bRestart.Size = new System.Drawing.Size(81, 28);
            this.bRestart.TabIndex = 7;
            this.bRestart.Text = "Restart";
            this.bRestart.Click += new System.EventHandler(this.bRestart_Click);
            // cbLanguage
            this.cbLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.cbLanguage.Location = new System.Drawing.Point(104, 3);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(128, 26);
            this.cbLanguage.TabIndex = 8;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // lLanguage
            this.lLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lLanguage.Location = new System.Drawing.Point(10, 7);
            this.lLanguage.Name = "lLanguage";
            this.lLanguage.Size = new System.Drawing.Size(92, 22);
            this.lLanguage.Text = "Language :";
            // cbApn
            this.cbApn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.cbApn.Location = new System.Drawing.Point(121, 34);
            this.cbApn.Name = "cbApn";
            this.cbApn.Size = new System.Drawing.Size(111, 26);
            this.cbApn.TabIndex = 92;
            this.cbApn.Visible = false;
            this.cbApn.SelectedIndexChanged += new System.EventHandler(this.cbApn_SelectedIndexChanged);
            // lApn
            this.lApn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lApn.Location = new System.Drawing.Point(10, 38);
            this.lApn.Name = "lApn";
            this.lApn.Size = new System.Drawing.Size(92, 22);
            this.lApn.Text = "Apn :";
            this.lApn.Visible = false;
            // imgMain
            this.imgMain.ImageSize = new System.Drawing.Size(26, 26);
            this.imgMain.Images.Clear();
            this.imgMain.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imgMain.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            // imgOptions
            this.imgOptions.ImageSize = new System.Drawing.Size(26, 26);
            this.imgOptions.Images.Clear();
            this.imgOptions.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imgOptions.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            // imgMessages
            this.imgMessages.ImageSize = new System.Drawing.Size(26, 26);
            this.imgMessages.Images.Clear();
            this.imgMessages.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.imgMessages.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            // bSendMessage
            this.bSendMessage.Location = new System.Drawing.Point(0, 0);
            this.bSendMessage.Name = "bSendMessage";
            this.bSendMessage.Size = new System.Drawing.Size(72, 20);
            this.bSendMessage.TabIndex = 0;
            // imgTelephony
            this.imgTelephony.ImageSize = new System.Drawing.Size(26, 26);
            this.imgTelephony.Images.Clear();
            this.imgTelephony.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.imgTelephony.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            // pbMain
            this.pbMain.Image = ((System.Drawing.Image)(resources.GetObject("pbMain.Image")));
            this.pbMain.Location = new System.Drawing.Point(98, 0);
            this.pbMain.Name = "pbMain";
            this.pbMain.Size = new System.Drawing.Size(38, 26);
            this.pbMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbMain.Visible = false;
            this.pbMain.Click += new System.EventHandler(this.pbMain_Click);
            // pbMessages
            this.pbMessages.Image = ((System.Drawing.Image)(resources.GetObject("resource9")));
            this.pbMessages.Location = new System.Drawing.Point(170, 0);
            this.pbMessages.Name = "pbMessages";
            this.pbMessages.Size = new System.Drawing.Size(38, 26);
            this.pbMessages.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbMessages.Click += new System.EventHandler(this.pbMessages_Click);
            // pbOptions
            this.pbOptions.Image = ((System.Drawing.Image)(resources.GetObject("resource7")));
            this.pbOptions.Location = new System.Drawing.Point(204, 0);
            this.pbOptions.Name = "pbOptions";
            this.pbOptions.Size = new System.Drawing.Size(38, 26);
            this.pbOptions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbOptions.Click += new System.EventHandler(this.pbOptions_Click);
            // pbJob
            this.pbJob.Image = ((System.Drawing.Image)(resources.GetObject("pbJob.Image")));
            this.pbJob.Location = new System.Drawing.Point(134, 0);
            this.pbJob.Name = "pbJob";
            this.pbJob.Size = new System.Drawing.Size(38, 26);
            this.pbJob.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbJob.Visible = false;
            this.pbJob.Click += new System.EventHandler(this.pbJob_Click);
            // imgJob
            this.imgJob.Images.Clear();
            this.imgJob.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.imgJob.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            // pnMain
            this.pnMain.Controls.Add(this.pnWaitClockSynch);
            this.pnMain.Controls.Add(this.pnMenu);
            this.pnMain.Location = new System.Drawing.Point(1213, 706);
            this.pnMain.Name = "pnMain";
            this.pnMain.Size = new System.Drawing.Size(1184, 294);
            // pnWaitClockSynch
            this.pnWaitClockSynch.BackColor = System.Drawing.Color.Yellow;
            this.pnWaitClockSynch.Controls.Add(this.lWaitClockSynch);
            this.pnWaitClockSynch.Location = new System.Drawing.Point(727, 0);
            this.pnWaitClockSynch.Name = "pnWaitClockSynch";
            this.pnWaitClockSynch.Size = new System.Drawing.Size(240, 294);
            // lWaitClockSynch
            this.lWaitClockSynch.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular);
            this.lWaitClockSynch.Location = new System.Drawing.Point(2, 74);
            this.lWaitClockSynch.Name = "lWaitClockSynch";
            this.lWaitClockSynch.Size = new System.Drawing.Size(236, 108);
            this.lWaitClockSynch.Text = "Wait for clock synchronization";
            this.lWaitClockSynch.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pnMenu
            this.pnMenu.BackColor = System.Drawing.Color.Silver;
            this.pnMenu.Controls.Add(this.bMenuUnload);
            this.pnMenu.Controls.Add(this.bMenuLoad);
            this.pnMenu.Controls.Add(this.bSMS);
            this.pnMenu.Controls.Add(this.bPhone);
            this.pnMenu.Controls.Add(this.bMenuPicture);
            this.pnMenu.Controls.Add(this.bMenuPictureUpload);
            this.pnMenu.Controls.Add(this.bMenuWifi);
            this.pnMenu.Controls.Add(this.bMenuTools);
            this.pnMenu.Controls.Add(this.bMenuDriveToQG);
            this.pnMenu.Controls.Add(this.pbMenuBack);
            this.pnMenu.Controls.Add(this.btnMenuStop);
            this.pnMenu.Controls.Add(this.btnMenuOptions);
            this.pnMenu.Controls.Add(this.btnMenuMessaging);
            this.pnMenu.Controls.Add(this.btnMenuCurrentTask);
            this.pnMenu.Controls.Add(this.btnMenuCheckList);
            this.pnMenu.Controls.Add(this.btnMenuPlanning);
            this.pnMenu.Location = new System.Drawing.Point(240, 0);
            this.pnMenu.Name = "pnMenu";
            this.pnMenu.Size = new System.Drawing.Size(240, 294);
            // bScan
            this.bScan.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bScan.Location = new System.Drawing.Point(124, 67);
            this.bScan.Name = "bScan";
            this.bScan.Size = new System.Drawing.Size(106, 28);
            this.bScan.TabIndex = 10;
            this.bScan.Text = "Scan";
            this.bScan.Click += new System.EventHandler(this.bScan_Click);
            // bMenuUnload
            this.bMenuUnload.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuUnload.Location = new System.Drawing.Point(121, 178);
            this.bMenuUnload.Name = "bMenuUnload";
            this.bMenuUnload.Size = new System.Drawing.Size(117, 54);
            this.bMenuUnload.TabIndex = 61;
            this.bMenuUnload.Text = "Unload";
            this.bMenuUnload.Visible = false;
            this.bMenuUnload.Click += new System.EventHandler(this.bMenuUnload_Click);
            // bMenuLoad
            this.bMenuLoad.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuLoad.Location = new System.Drawing.Point(2, 178);
            this.bMenuLoad.Name = "bMenuLoad";
            this.bMenuLoad.Size = new System.Drawing.Size(117, 54);
            this.bMenuLoad.TabIndex = 60;
            this.bMenuLoad.Text = "Load";
            this.bMenuLoad.Visible = false;
            this.bMenuLoad.Click += new System.EventHandler(this.bMenuLoad_Click);
            // bSMS
            this.bSMS.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bSMS.Location = new System.Drawing.Point(121, 236);
            this.bSMS.Name = "bSMS";
            this.bSMS.Size = new System.Drawing.Size(117, 54);
            this.bSMS.TabIndex = 58;
            this.bSMS.Text = "SMS";
            this.bSMS.Click += new System.EventHandler(this.bSMS_Click);
            // bPhone
            this.bPhone.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bPhone.Location = new System.Drawing.Point(2, 236);
            this.bPhone.Name = "bPhone";
            this.bPhone.Size = new System.Drawing.Size(117, 54);
            this.bPhone.TabIndex = 56;
            this.bPhone.Text = "Phone";
            this.bPhone.Click += new System.EventHandler(this.bPhone_Click);
            // bMenuPicture
            this.bMenuPicture.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuPicture.Location = new System.Drawing.Point(2, 236);
            this.bMenuPicture.Name = "bMenuPicture";
            this.bMenuPicture.Size = new System.Drawing.Size(117, 54);
            this.bMenuPicture.TabIndex = 56;
            this.bMenuPicture.Text = "Picture";
            this.bMenuPicture.Visible = false;
            this.bMenuPicture.Click += new System.EventHandler(this.bMenuPicture_Click);
            // bMenuPictureUpload
            this.bMenuPictureUpload.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuPictureUpload.Location = new System.Drawing.Point(2, 236);
            this.bMenuPictureUpload.Name = "bMenuPictureUpload";
            this.bMenuPictureUpload.Size = new System.Drawing.Size(117, 54);
            this.bMenuPictureUpload.TabIndex = 56;
            this.bMenuPictureUpload.Text = "Picture Upload";
            this.bMenuPictureUpload.Visible = false;
            this.bMenuPictureUpload.Click += new System.EventHandler(this.bMenuPictureUpload_Click);
            // bMenuWifi
            this.bMenuWifi.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuWifi.Location = new System.Drawing.Point(2, 236);
            this.bMenuWifi.Name = "bMenuWifi";
            this.bMenuWifi.Size = new System.Drawing.Size(117, 54);
            this.bMenuWifi.TabIndex = 56;
            this.bMenuWifi.Text = "Wifi : OFF";
            this.bMenuWifi.Visible = false;
            this.bMenuWifi.Click += new System.EventHandler(this.bMenuWifi_Click);
            // bMenuTools
            this.bMenuTools.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuTools.Location = new System.Drawing.Point(2, 236);
            this.bMenuTools.Name = "bMenuTools";
            this.bMenuTools.Size = new System.Drawing.Size(236, 54);
            this.bMenuTools.TabIndex = 56;
            this.bMenuTools.Text = "Tools";
            this.bMenuTools.Visible = false;
            this.bMenuTools.Click += new System.EventHandler(this.bMenuTools_Click);
            // bMenuDriveToQG
            this.bMenuDriveToQG.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.bMenuDriveToQG.Location = new System.Drawing.Point(121, 120);
            this.bMenuDriveToQG.Name = "bMenuDriveToQG";
            this.bMenuDriveToQG.Size = new System.Drawing.Size(117, 54);
            this.bMenuDriveToQG.TabIndex = 7;
            this.bMenuDriveToQG.Text = "To QG";
            this.bMenuDriveToQG.Visible = false;
            this.bMenuDriveToQG.Click += new System.EventHandler(this.bMenuDriveToQG_Click);
            // pbMenuBack
            this.pbMenuBack.Image = ((System.Drawing.Image)(resources.GetObject("pbPlanningBack.Image")));
            this.pbMenuBack.Location = new System.Drawing.Point(2, 252);
            this.pbMenuBack.Name = "pbMenuBack";
            this.pbMenuBack.Size = new System.Drawing.Size(55, 40);
            this.pbMenuBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.pbMenuBack.Click += new System.EventHandler(this.pbMenuBack_Click);
            // btnMenuStop
            this.btnMenuStop.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnMenuStop.Location = new System.Drawing.Point(2, 120);
            this.btnMenuStop.Name = "btnMenuStop";
            this.btnMenuStop.Size = new System.Drawing.Size(117, 54);
            this.btnMenuStop.TabIndex = 6;
            this.btnMenuStop.Text = "Stops";
            this.btnMenuStop.Visible = false;
            this.btnMenuStop.Click += new System.EventHandler(this.btnMenuStop_Click);
            // btnMenuOptions
            this.btnMenuOptions.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnMenuOptions.Location = new System.Drawing.Point(121, 62);
            this.btnMenuOptions.Name = "btnMenuOptions";
            this.btnMenuOptions.Size = new System.Drawing.Size(117, 54);
            this.btnMenuOptions.TabIndex = 4;
            this.btnMenuOptions.Text = "Settings";
            this.btnMenuOptions.Click += new System.EventHandler(this.btnMenuOptions_Click);
            // btnMenuMessaging
            this.btnMenuMessaging.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnMenuMessaging.Location = new System.Drawing.Point(2, 62);
            this.btnMenuMessaging.Name = "btnMenuMessaging";
            this.btnMenuMessaging.Size = new System.Drawing.Size(117, 54);
            this.btnMenuMessaging.TabIndex = 3;
            this.btnMenuMessaging.Text = "Messaging";
            this.btnMenuMessaging.Click += new System.EventHandler(this.btnMenuMessaging_Click);
            // btnMenuCurrentTask
            this.btnMenuCurrentTask.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnMenuCurrentTask.Location = new System.Drawing.Point(121, 4);
            this.btnMenuCurrentTask.Name = "btnMenuCurrentTask";
            this.btnMenuCurrentTask.Size = new System.Drawing.Size(117, 54);
            this.btnMenuCurrentTask.TabIndex = 2;
            this.btnMenuCurrentTask.Text = "Current Task";
            this.btnMenuCurrentTask.Visible = false;
            this.btnMenuCurrentTask.Click += new System.EventHandler(this.btnMenuCurrentTask_Click);
            // btnMenuCheckList
            this.btnMenuCheckList.Click += new System.EventHandler(this.btnStopsCheckList_Click);
            this.btnMenuCheckList.Name = "btnStopsCheckList";
            // btnMenuPlanning
            this.btnMenuPlanning.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnMenuPlanning.Location = new System.Drawing.Point(2, 4);
            this.btnMenuPlanning.Name = "btnMenuPlanning";
            this.btnMenuPlanning.Size = new System.Drawing.Size(117, 54);
            this.btnMenuPlanning.TabIndex = 0;
            this.btnMenuPlanning.Text = "Planning";
            this.btnMenuPlanning.Visible = false;
            this.btnMenuPlanning.Click += new System.EventHandler(this.btnMenuPlanning_Click);
            // btnMenu
            this.btnMenu.Location = new System.Drawing.Point(159, 0);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new System.Drawing.Size(82, 26);
            this.btnMenu.TabIndex = 13;
            this.btnMenu.Text = "Menu";
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // pnStartingScreen
            this.pnStartingScreen.BackColor = System.Drawing.Color.SandyBrown;
            this.pnStartingScreen.Controls.Add(this.lStartingScreenLogin4);
            this.pnStartingScreen.Controls.Add(this.lStartingScreenLogin3);
            this.pnStartingScreen.Controls.Add(this.lStartingScreenLogin2);
            this.pnStartingScreen.Controls.Add(this.lStartingScreenLogin1);
            this.pnStartingScreen.Controls.Add(this.pbStartingScreenLogo);
            this.pnStartingScreen.Controls.Add(this.bStartingScreenLogin);
            this.pnStartingScreen.Location = new System.Drawing.Point(361, 627);
            this.pnStartingScreen.Name = "pnStartingScreen";
            this.pnStartingScreen.Size = new System.Drawing.Size(240, 294);
            // lStartingScreenLogin4
            this.lStartingScreenLogin4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lStartingScreenLogin4.ForeColor = System.Drawing.Color.Black;
            this.lStartingScreenLogin4.Location = new System.Drawing.Point(2, 270);
            this.lStartingScreenLogin4.Name = "lStartingScreenLogin4";
            this.lStartingScreenLogin4.Size = new System.Drawing.Size(230, 17);
            this.lStartingScreenLogin4.Text = "www.vendor.example - info@vendor.example";
            this.lStartingScreenLogin4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // lStartingScreenLogin3
            this.lStartingScreenLogin3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lStartingScreenLogin3.ForeColor = System.Drawing.Color.Black;
            this.lStartingScreenLogin3.Location = new System.Drawing.Point(4, 249);
            this.lStartingScreenLogin3.Name = "lStartingScreenLogin3";
            this.lStartingScreenLogin3.Size = new System.Drawing.Size(233, 17);
            this.lStartingScreenLogin3.Text = "1 Sample Street - 0000 Sampletown";
            // lStartingScreenLogin2
            this.lStartingScreenLogin2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lStartingScreenLogin2.ForeColor = System.Drawing.Color.DarkRed;
            this.lStartingScreenLogin2.Location = new System.Drawing.Point(9, 147);
            this.lStartingScreenLogin2.Name = "lStartingScreenLogin2";
            this.lStartingScreenLogin2.Size = new System.Drawing.Size(220, 40);
            this.lStartingScreenLogin2.Text = "In the case you find this device please do call us on + 00 (0)0 000 00 00";
            this.lStartingScreenLogin2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // lStartingScreenLogin1
            this.lStartingScreenLogin1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lStartingScreenLogin1.ForeColor = System.Drawing.Color.Black;
            this.lStartingScreenLogin1.Location = new System.Drawing.Point(2, 226);
            this.lStartingScreenLogin1.Name = "lStartingScreenLogin1";
            this.lStartingScreenLogin1.Size = new System.Drawing.Size(235, 17);
            this.lStartingScreenLogin1.Text = "Powered by";
            this.lStartingScreenLogin1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // pbStartingScreenLogo
            this.pbStartingScreenLogo.Enabled = false;
            this.pbStartingScreenLogo.Location = new System.Drawing.Point(0, 0);
            this.pbStartingScreenLogo.Name = "pbStartingScreenLogo";
            this.pbStartingScreenLogo.Size = new System.Drawing.Size(240, 60);
            this.pbStartingScreenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            // bStartingScreenLogin
            this.bStartingScreenLogin.BackColor = System.Drawing.Color.MediumBlue;
            this.bStartingScreenLogin.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.bStartingScreenLogin.ForeColor = System.Drawing.Color.White;
            this.bStartingScreenLogin.Location = new System.Drawing.Point(24, 77);
            this.bStartingScreenLogin.Name = "bStartingScreenLogin";
            this.bStartingScreenLogin.Size = new System.Drawing.Size(187, 55);
            this.bStartingScreenLogin.TabIndex = 13;
            this.bStartingScreenLogin.Text = "CONTINUE";
            this.bStartingScreenLogin.Click += new System.EventHandler(this.bStartingScreenLogin_Click);
            // ilJobInfos
            this.ilJobInfos.ImageSize = new System.Drawing.Size(16, 16);
            // MainForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(2400, 1000);
            this.ControlBox = false;
            this.Controls.Add(this.pnStartingScreen);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.pnMain);
            this.Controls.Add(this.pbJob);
            this.Controls.Add(this.pbOptions);
            this.Controls.Add(this.pbMessages);
            this.Controls.Add(this.pbMain);
            this.Controls.Add(this.pnOptions);
            this.Controls.Add(this.pnJob);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnJob.ResumeLayout(false);
            this.pnPlanning.ResumeLayout(false);            this.pnUndefined.ResumeLayout(false);            this.pnUnloadingPh1.ResumeLayout(false);            this.pnUnloadingPh1Refund.ResumeLayout(false);            this.pnUnloadingPh1ADR.ResumeLayout(false);            this.pnProblem.ResumeLayout(false);            this.pnCancelPlannedJob.ResumeLayout(false);            this.pnDetailsPlanning.ResumeLayout(false);            this.pnDetailsPlanningRefund.ResumeLayout(false);            this.pnDetailsPlanningADR.ResumeLayout(false);            this.pnLoadingPh2.ResumeLayout(false);            this.pnLoadingPh2ADR.ResumeLayout(false);            this.pnLoadingPh1.ResumeLayout(false);            this.pnLoadingPh1ADR.ResumeLayout(false);            this.pnUnloadingPh2.ResumeLayout(false);            this.pnUnloadingPh2Refund.ResumeLayout(false);            this.pnUnloadingPh2ADR.ResumeLayout(false);            this.pnCancelDriving.ResumeLayout(false);            this.pnOptions.ResumeLayout(false);            this.pnWelrodexSoft.ResumeLayout(false);            this.pnMain.ResumeLayout(false);            this.pnWaitClockSynch.ResumeLayout(false);            this.pnMenu.ResumeLayout(false);            this.pnStartingScreen.ResumeLayout(false);            this.ResumeLayout(false);
        }
    }
}
