/*
 * Sets up the app's main form and connects its typed job, phase and screen state to the loosely
 * typed base class and interfaces it implements. InitializeCustomComponent runs the designer's
 * InitializeComponent first. It then wraps three job panels in toolbar grids and wires a planning
 * web view: the page is rebuilt from the planning list, and clicks on the page come back through a
 * JavaScript call handler. Navigation state lives in _currentModule, _currentMainSubmodule and
 * _currentJobSubmodule. The object-typed getters and setters cast to and from the Module,
 * MainSubmodule and JobSubmodule enums, so passing any other boxed type throws
 * InvalidCastException. The remaining methods forward button clicks and job or phase types to
 * base-class logic, or hand out controls and fixed names.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml.Xsl;
using CompactJobManager;
using CompactPersistenceManager.Attributes;
using CompactUtilities;
using CompactStyles;
using JobLib;
using TimeZoneHelper;
using OpenNETCF.Windows.Forms;
using CrossPlatformModule.Utils.JsApi;
using Xamarin.Forms;
using System.Resources;

namespace MobileProject
{
    //the form which will be shown to the user
    public partial class MainForm : MainFormBase, CompactModuleManager.IBreakdownUser, IMainForm, ServiceLocation.Services.IPersistentStorage, ServiceLocation.Services.IControlContainer
    {
        /// <summary>
        /// Tagged with PersistentField from CompactPersistenceManager; the initializer sets 38 as
        /// its value until something else assigns it.
        /// </summary>
        [PersistentField]
        public int _lastJobSubmodule = 38;
        private object _wifiLock = new object();

		/// <summary>
		/// Current main-screen submodule; None until SetMainSubmodule or a switch assigns it, and
		/// compared by MainSubmoduleEqualsToCurrent.
		/// </summary>
		public MainSubmodule _currentMainSubmodule = MainSubmodule.None;
        /// <summary>
        /// Current job submodule; ResetJobSubmodule and OnNoSuspendedJobRecovered set it back to
        /// None.
        /// </summary>
        public JobSubmodule _currentJobSubmodule = JobSubmodule.None;

        private HtmlHeadBuilder _jobDetailsHeadBuilder = new HtmlHeadBuilder("job_detail_head_resources_v3");

        /// <summary>
        /// Login info label, placed in the top-right cell of the planning grid by
        /// InitializeCustomComponent.
        /// </summary>
        System.Windows.Forms.Label lLoginInfo = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lRoamingUpdate = new System.Windows.Forms.Label { Name = "lRoamingUpdate", Text = "Roaming updates :" };
        Xamarin.Forms.Switch sRoamingUpdate = new Xamarin.Forms.Switch() { IsToggled = false };

        //notice that I put here the resource of MainForm too, because standard components using it
        //default : MobileProject.MainForm
        public MainForm() : base(Utility.GetUIContext().GetString(2131165230))
        {
            // Registers the MobileProject.MainForm.User resource set, read from MainActivity's
            // assembly, for translation. This is in addition to the resource name the base
            // constructor receives.
            AddResourcesForTranslation(new ResourceManager("MobileProject.MainForm.User", typeof(MainActivity).Assembly));
        }

        /// <summary>
        /// Typed view of base-class state. Each of these getters casts the JobBase held by the base
        /// class to Job. A null passes through as null, while a stored object of another JobBase
        /// type throws InvalidCastException.
        /// </summary>
        private Job CurrentJob
        {
            get
            {
                return (Job)CurrentJobBase;
            }
        }

        private Job LastSuspendedJob
        {
            get
            {
                return (Job)LastSuspendedJobBase;
            }
        }


        private Job SelectedJob
        {
            get
            {
                return (Job)SelectedJobBase;
            }

            // Stores the Job back as JobBase in the base-class property, so the getter above
            // returns the same object.
            set
            {
                SelectedJobBase = (JobBase)value;
            }
        }

        /// <summary>
        /// Parses the current job's type string. It throws NullReferenceException when there is no
        /// current job, so callers need to check CurrentJob first, as bLogoff_Click does.
        /// </summary>
        public Job.JobType CurrentJobType
        {
            get
            {
                return Job.ToType(CurrentJob.Type);
            }
        }

        /// <summary>
        /// Raw type string without parsing; it still needs a non-null current job.
        /// </summary>
        public string CurrentJobTypeString
        {
            get
            {
                return CurrentJob.Type;
            }
        }

        private Job.JobType LastSuspendedJobType
        {
            get
            {
                return Job.ToType(LastSuspendedJob.Type);
            }
        }


        private Job.JobType SelectedJobType
        {
            get
            {
                return Job.ToType(SelectedJob.Type);
            }
        }

        /// <summary>
        /// Needs both a current job and its current phase to be non-null before the phase type
        /// string is parsed.
        /// </summary>
        public Phase.PhaseType CurrentPhaseType
        {
            get
            {
                return Phase.ToType(CurrentJob.CurrentPhase.Type);
            }
        }

        public string CurrentPhaseTypeString
        {
            get
            {
                return CurrentJob.CurrentPhase.Type;
            }
        }

        /// <summary>
        /// Casts the database helper the base class holds; unlike GetDbMobile, this creates nothing
        /// new.
        /// </summary>
        private DbHelper DbMobile
        {
            get
            {
                return (DbHelper)DbMobileBase;
            }
        }

        /// <summary>
        /// The base class stores these last-visited submodules as int. These wrappers cast to and
        /// from JobSubmodule, so any int round-trips, even one with no named JobSubmodule member.
        /// </summary>
        private JobSubmodule LastActivityPhaseJobSubmodule
        {
            get
            {
                return (JobSubmodule)LastActivityPhaseJobSubmoduleBase;
            }


            set
            {
                LastActivityPhaseJobSubmoduleBase = (int)value;
            }
        }


        private JobSubmodule LastWaitingPhaseJobSubmodule
        {
            get
            {
                return (JobSubmodule)LastWaitingPhaseJobSubmoduleBase;
            }


            set
            {
                LastWaitingPhaseJobSubmoduleBase = (int)value;
            }
        }


        private JobSubmodule LastWaitJobSubmodule
        {
            get
            {
                return (JobSubmodule)LastWaitJobSubmoduleBase;
            }


            set
            {
                LastWaitJobSubmoduleBase = (int)value;
            }
        }

        public void InitializeCustomComponent()
        {
            // The designer-created controls must exist before the code below reads them and places
            // them into new grids.
            this.InitializeComponent();

            ControlHelper.MakeMultiline(bMenuPictureUpload);

            // Five-slot bottom toolbar; the null entries leave slots 2 and 4 empty. Each icon is
            // paired with an existing picture-box control and a name.
            var toolbar = Toolbar.GetBottomToolbar(
                    new ToolbarIcon(ToolbarIcons.Back, "tbiMenu", Colors.ToolbarGreyIcon, pbPlanningBack),
                    null,
                    new ToolbarIcon(ToolbarIcons.Instruction, "tbiInstructions", Colors.ToolbarGreyIcon, pbPlanningInstruction),
                    null,
                    new ToolbarIcon(ToolbarIcons.Hours, "tbiShowHours", Colors.ToolbarGreyIcon, pbPlanningClock)
                );

            // Planning grid. Rows of 5 and 94 stars give the header about 5% of the height (5/99)
            // and the web view about 95% (94/99). Two 50-star columns split the header evenly.
            var grid = new Grid() { Padding = 0, RowSpacing = 0, ColumnSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(94, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            // The grid is wrapped with the toolbar before any children are added; children added
            // below still land in this same grid object.
            pnPlanning.Content = Toolbar.GetToolbarGrid(grid, toolbar);

            tbPlanningDate.TextView.HorizontalOptions = LayoutOptions.StartAndExpand;
            // Xamarin.Forms Add(view, left, right, top, bottom) puts the date text in column 0,
            // row 0.
            grid.Children.Add(tbPlanningDate.TextView, 0, 1, 0, 1);

            lLoginInfo.HorizontalOptions = LayoutOptions.StartAndExpand;
            lLoginInfo.VerticalOptions = LayoutOptions.CenterAndExpand;
            lLoginInfo.LineBreakMode = LineBreakMode.WordWrap;
            // Login info takes column 1 of row 0, beside the date.
            grid.Children.Add(lLoginInfo, 1, 2, 0, 1);

            // The planning page is rendered in this browser and driven through a JavascriptApi
            // bridge named wbPlanning. The browser is added to the grid only after both handlers
            // are attached.
            var wb = new System.Windows.Forms.WebBrowser();
            wb.BackgroundColor = Colors.DefaultBackground;
            var _js = new JavascriptApi(new XPFAndroidModules.ControlAdapters.WebBrowserAdapter(wb), "wbPlanning");

            // The page sends back the JOB_ITEM_ID it was given, which is the hash of an item's
            // text. The loop selects the first list item whose Text hash matches. With no match,
            // foundItem stays null and the selection is cleared. Convert.ToInt32 throws
            // FormatException if the value is not an integer. Example: if item text 'Job A' hashes
            // to 12345, the page sends '12345' and that item is selected.
            _js.RegisterCallHandler("ItemSelected", (xml, callback) =>
            {
                var selectedItemId = xml.AsString;
                ListItemDerived foundItem = null;

                foreach (var listItem in lbPlanning.Items)
                {
                    if (listItem.Text.GetHashCode() == Convert.ToInt32(selectedItemId))
                    {
                        foundItem = listItem;
                        break;
                    }
                }

                // Marshalled to the main thread so the selection change and the list's Click
                // delegate run there, whichever thread the bridge calls the handler on. Click is
                // invoked only when it is not null.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    lbPlanning.SelectedItem = foundItem;
                    CompactLogManager.Logger.Debug("Selected index = " + lbPlanning.SelectedIndex);
                    lbPlanning.Click?.Invoke(this, EventArgs.Empty);
                });
            });

            // Regenerates the whole planning page from the list contents each time the list
            // refreshes.
            lbPlanning.OnRefresh += (object sender, EventArgs e) =>
            {
                try
                {
                    // The waiting screen shown here is hidden by the script added to the head
                    // below, which passes the same tag 'lbPlanning.OnRefresh'. If the transform
                    // throws, that script never reaches the page, so the error handler hides it.
                    ShowWaiting("lbPlanning.OnRefresh");

                    // Builds one JOB_ITEM per list item. The id is the text's hash, so
                    // ItemSelected can map a click back to an item. For a single item 'A' the
                    // result is <JOBS
                    // version='1'><JOB_ITEM><JOB_ITEM_ID>h</JOB_ITEM_ID><JOB_ITEM_DATA>A</JOB_ITEM_DATA></JOB_ITEM></JOBS>,
                    // where h is "A".GetHashCode(). An empty list yields just <JOBS
                    // version='1'></JOBS>.
                    string XMLBSourceFlow = "<JOBS version='1'>";

                    foreach (var listItem in lbPlanning.Items)
                        XMLBSourceFlow += "<JOB_ITEM><JOB_ITEM_ID>" + listItem.Text.GetHashCode() + "</JOB_ITEM_ID><JOB_ITEM_DATA>" + listItem.Text + "</JOB_ITEM_DATA></JOB_ITEM>";

                    XMLBSourceFlow += "</JOBS>";

                    // Head and body are produced from the same XML through two different XSL
                    // stylesheets, each read as a long parameter string.
                    var head = Utility.TransformXML(XMLBSourceFlow, GetLongParameterString("planning_head_xsl"), false);
                    var body = Utility.TransformXML(XMLBSourceFlow, GetLongParameterString("planning_body_xsl"), false);
                    // Wrapped in $(function(){...}) so the call runs once the new page's DOM is
                    // ready, that is, after the body has loaded.
                    head += JavascriptApi.GetScriptTag("$(function(){welrodex.ClientCode.SetWaitingScreen(false,'lbPlanning.OnRefresh');});");
                    _js.SetDocumentText(head, body);
                }
                catch (Exception exc)
                {
                    CompactLogManager.Logger.Error("lbPlanning.OnRefresh error : " + exc.ToString());
                    HideWaiting("lbPlanning.OnRefresh");
                }

                // Returns true whether the page was rebuilt or the transform failed and the error
                // was logged.
                return true;
            };

            // The web view spans both columns of row 1, below the date and login info.
            grid.Children.Add(wb, 0, 2, 1, 2);

            // All three job panels built here share JobSubmoduleContainer as their container.
            pnPlanning.Container = JobSubmoduleContainer;

            // Details panel: one full-size cell, which later receives the view returned by
            // InitJsApi for wbPlanningDetails. The ref argument lets that call assign the field.
            grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(100, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100, GridUnitType.Star) });

            // Toolbar slots hold back, empty, cancel in red, instructions, and start in green.
            pnDetailsPlanning.Content = Toolbar.GetToolbarGrid(grid, Toolbar.GetBottomToolbar(
                    new ToolbarIcon(ToolbarIcons.Back, "tbiBack", Colors.ToolbarGreyIcon, pbDetailsPlanningBack),
                    null,
                    new ToolbarIcon(ToolbarIcons.Cancel, "tbiCancel", Colors.ToolbarRedIcon, pbDetailsPlanningCancelJob),
                    new ToolbarIcon(ToolbarIcons.Instruction, "tbiInstructions", Colors.ToolbarGreyIcon, pbDetailsPlanningInstruction),
                    new ToolbarIcon(ToolbarIcons.Forward, "tbiStart", Colors.ToolbarGreenIcon, pbDetailsPlanningFwd)
                ));

            ((Grid)pnDetailsPlanning.Content).Children.Add(InitJsApi(ref wbPlanningDetails, "wbPlanningDetails"),0,0);
            
            pnDetailsPlanning.Container = JobSubmoduleContainer;

            // Cancel panel rows are 13, 61, 13 and 13 stars, which sum to 100, so each equals its
            // percent of the height. Columns of 80 and 20 stars put the keyboard button beside the
            // description box.
            grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(13, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(61, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(13, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(13, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(80, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(20, GridUnitType.Star) });

            pnCancelPlannedJob.Content = Toolbar.GetToolbarGrid(grid, Toolbar.GetBottomToolbar(
                    new ToolbarIcon(ToolbarIcons.Back, "tbiBack", Colors.ToolbarGreyIcon, pbCancelPlannedJobBack),
                    null,
                    null,
                    null,
                    new ToolbarIcon(ToolbarIcons.Forward, "tbiNext", Colors.ToolbarRedIcon, pbCancelPlannedJobFwd)
                ));

            lCancelPlannedJobReason.HorizontalOptions = LayoutOptions.Center;
            // The reason label spans both columns of row 0, and the reason list spans both columns
            // of row 1.
            grid.Children.Add(lCancelPlannedJobReason, 0, 2, 0, 1);
            grid.Children.Add(lbCancelPlannedJob, 0, 2, 1, 2);

            lCancelPlannedJobDescription.HorizontalOptions = LayoutOptions.Start;
            grid.Children.Add(lCancelPlannedJobDescription, 0, 2, 2, 3);

            tbCancelPlannedJobDescription.TextView.HorizontalOptions = LayoutOptions.Fill;
            // The description box takes column 0 of the last row; the keyboard button built by
            // GetKeyboardButton takes column 1.
            grid.Children.Add(tbCancelPlannedJobDescription.TextView, 0, 1, 3, 4);

            grid.Children.Add(Utility.GetKeyboardButton(bCancelPlannedJobKeyb), 1, 2, 3, 4);

            pnCancelPlannedJob.Container = JobSubmoduleContainer;

            // Runs last, after every panel has been given its content and container.
            SetupPanelsLayout();
        }

        public int GetSendInMaxQuick() { return 0; } //No quick payload
        public int GetSendInMaxSlow() { return _sendInMaxSlowConst; }

        /// <summary>
        /// Category names come from constants held by the class rather than literals.
        /// </summary>
        public string GetJobDoneCategoryName() { return _jobDoneCategoryNameConst; }
        public string GetJobStatusChangedCategoryName() { return _jobStatusChangedCategoryNameConst; }
        public string GetLoginCategoryName() { return _loginCategoryNameConst; }
        public string GetLogoffCategoryName() { return _logoffCategoryNameConst; }

        //LoginMgt related
        public string GetLoginMgtGroupName()
        {
            return _loginMgtGroupNameConst;
        }

        /// <summary>
        /// Group codes 1, 2 and 3 belong to login management, load capacity and parking; no two of
        /// the three getters in this class return the same code.
        /// </summary>
        public byte GetLoginMgtGroupCode()
        {
            return 1;
        }

        /// <summary>
        /// Load-capacity category and group names are the same literal string.
        /// </summary>
        public string GetLoadCapactityCategoryName()
        {
            return "LoadCapacity";
        }

        public string GetLoadCapactityGroupName()
        {
            return "LoadCapacity";
        }

        public byte GetLoadCapactityGroupCode()
        {
            return 2;
        }

        //ParkingInfo
        public string GetParkingCategoryName()
        {
            return _parkingCategoryNameConst;
        }

        public string GetParkingGroupName()
        {
            return _parkingGrpNameConst;
        }

        public byte GetParkingGroupCode()
        {
            return 3;
        }

        /// <summary>
        /// These Type getters return the enum types that the object-taking methods below cast to.
        /// </summary>
        public Type GetModuleType()
        {
            return typeof(Module);
        }

        /// <summary>
        /// Private typed wrapper that forwards to the base-class switch logic.
        /// </summary>
        private void SwitchModule(Module m)
        {
            DoSwitchModule(m);
        }

        /// <summary>
        /// The argument must be a boxed Module; anything else throws InvalidCastException during
        /// the unboxing cast.
        /// </summary>
        public bool ModuleEqualsToCurrent(object m)
        {
            return _currentModule == (Module)m;
        }

        public void SetCurrentModule(object module)
        {
            _currentModule = (Module)module;
        }

        public bool IsOnMainScreen()
        {
            return _currentModule == Module.Main;
        }

        public Type GetMainSubmoduleType()
        {
            return typeof(MainSubmodule);
        }

        private void SwitchMainSubmodule(MainSubmodule mainSubmodule)
        {
            DoSwitchMainSubmodule(mainSubmodule);
        }

        /// <summary>
        /// Returns the enum boxed as object; MainSubmoduleEqualsToCurrent expects the same boxed
        /// type back.
        /// </summary>
        public object GetCurrentMainSubmodule()
        {
            return _currentMainSubmodule;
        }

        public bool MainSubmoduleEqualsToCurrent(object m)
        {
			return _currentMainSubmodule == (MainSubmodule)m;
        }

        public void SetMainSubmodule(object mainSubmodule)
        {
			_currentMainSubmodule = (MainSubmodule)mainSubmodule;
        }

        public Type GetJobSubmoduleType()
        {
            return typeof(JobSubmodule);
        }

        private void SwitchJobSubmodule(JobSubmodule jobSubmodule)
        {
            DoSwitchJobSubmodule(jobSubmodule);
        }

        public object GetCurrentJobSubmodule()
        {
            return _currentJobSubmodule;
        }

        /// <summary>
        /// Plain int cast of the enum; no lookup is involved.
        /// </summary>
        public int GetCurrentJobSubmoduleAsInt()
        {
            return (int)_currentJobSubmodule;
        }

        public bool JobSubmoduleEqualsToCurrent(object m)
        {
            return _currentJobSubmodule == (JobSubmodule)m;
        }

        public void SetJobSubmodule(object jobSubmodule)
        {
            _currentJobSubmodule = (JobSubmodule)jobSubmodule;
        }

		/// <summary>
		/// Clears the job submodule field only; no switch method is called.
		/// </summary>
		public void ResetJobSubmodule()
		{
			_currentJobSubmodule = JobSubmodule.None;
		}

		public bool IsOnMessageScreen()
        {
            return _currentModule == Module.Messages;
        }

        /// <summary>
        /// With forceInit, _currentModule is set to Main first, so SwitchModule sees a move from
        /// Main to Messages even when Messages was already current.
        /// </summary>
        public void GoToMessageScreen(bool forceInit)
        {
            if (forceInit)
            {
                _currentModule = Module.Main;
            }

            SwitchModule(Module.Messages);
        }

        public bool IsOnOptionScreen()
        {
            return _currentModule == Module.Options;
        }

        public void GoToOptionsScreen()
        {
            SwitchModule(Module.Options);
        }

        /// <summary>
        /// The parameterless overload passes false to the bool overload.
        /// </summary>
        private void GoToPaymentScreen()
        {
            GoToPaymentScreen(false);
        }

        /// <summary>
        /// Builds a new DbHelper from the stored connection string, connector type and file name on
        /// every call.
        /// </summary>
        public DbHelperFwk GetDbMobile()
        {
            return new DbHelper(_dbConnectionString, _dbConnectorType, _dbFileName);
        }

        /// <summary>
        /// These getters expose designer controls to shared code through the implemented
        /// interfaces. Some getter names do not match their control names, for example the address
        /// label getter returns lStartingScreenLogin3.
        /// </summary>
        public System.Windows.Forms.Label GetLabelVersion()
        {
            return lVersionOptions;
        }

        public System.Windows.Forms.Label GetLabelProjectName()
        {
            return lWelrodexSoft;
        }

        public System.Windows.Forms.ComboBox GetComboBoxLanguage()
        {
            return cbLanguage;
        }

        public System.Windows.Forms.Label GetWelrodexAddressLabel()
        {
            return lStartingScreenLogin3;
        }

        public System.Windows.Forms.Label GetWelrodexWebSiteLabel()
        {
            return lWelrodexAddress;
        }

        public System.Windows.Forms.Label GetWelrodexContactLabel()
        {
            return lStartingScreenLogin4;
        }

        public System.Windows.Forms.Label GetWelrodexPhoneLabel()
        {
            return lStartingScreenLogin2;
        }

        public System.Windows.Forms.Label GetLabelSerial()
        {
            return lSerial;
        }

        public System.Windows.Forms.Label GetLabelDeviceName()
        {
            return lDeviceName;
        }

        public System.Windows.Forms.Label GetLabelBatteryLevel()
        {
            return lBattLevel;
        }

        public ProgressBar2 GetProgressBarBatteryLevel()
        {
            return pbarBatteryLife;
        }

        public System.Windows.Forms.Label GetLabelLastPing()
        {
            return lLastPing;
        }

        public System.Windows.Forms.Label GetLabelSystemTime()
        {
            return lSystemTime;
        }

        public System.Windows.Forms.Label GetLabelApn()
        {
            return lApn;
        }

        public System.Windows.Forms.ComboBox GetComboBoxApn()
        {
            return cbApn;
        }

        public System.Windows.Forms.Button GetButtonGps()
        {
            return bGPS;
        }

        public System.Windows.Forms.Button GetButtonPhone()
        {
            return bPhone;
        }

        public System.Windows.Forms.Button GetButtonPhoneSettings()
        {
            return bPhoneSettings;
        }

        public System.Windows.Forms.Button GetButtonSms()
        {
            return bSMS;
        }

        public System.Windows.Forms.Button GetButtonLinkDbb()
        {
            return bLinkDbb;
        }

        public System.Windows.Forms.Label GetLabelLinkDbb()
        {
            return lLinkDbb;
        }

        public System.Windows.Forms.Button GetButtonRestart()
        {
            return bRestart;
        }

        public System.Windows.Forms.Button GetButtonLogOff()
        {
            return bLogoff;
        }

        public System.Windows.Forms.Button GetButtonSwitchNavigator()
        {
            return bSwitchNavigator;
        }

        public System.Windows.Forms.Button GetButtonNightMode()
        {
            return bNightMode;
        }

        public System.Windows.Forms.Button GetButtonResetNavigatorSettings()
        {
            return new System.Windows.Forms.Button();
        }

        public System.Windows.Forms.Button GetButtonMenu()
        {
            return btnMenu;
        }

        private void pbGPSDebug_Click(object sender, EventArgs e)
        {
            ShowGPSDebugPanel();
        }

        private void bNightMode_Click(object sender, EventArgs e)
        {
            SwitchNightMode();
        }

        private void bGPS_Click(object sender, EventArgs e)
        {
            GpsClick();
        }

        private void bLogin_Click(object sender, EventArgs e)
        {
            GoToLoginScreen();
        }

        /// <summary>
        /// Log-off is refused while a picture-upload job is current. The null check comes first,
        /// and &amp;&amp; keeps CurrentJobType from being read when there is no job.
        /// </summary>
        private void bLogoff_Click(object sender, EventArgs e)
        {
            if (CurrentJob != null && CurrentJobType == Job.JobType.UPLOAD_PICTURES)
            {
                ShowConfirmMsgWithClick("msgPleaseFinishPictureUploadFirst", SoundManager.Sound.Problem);
            }
            else
            {
                LogOffClicked();
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Shutdown();
        }

        /// <summary>
        /// Logs the new index, then passes both the combo box and the index to the base-class
        /// handler.
        /// </summary>
        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            CompactLogManager.Logger.Debug("cbLanguage_SelectedIndexChanged : " + cbLanguage.SelectedIndex);
            LanguageChanged(cbLanguage, cbLanguage.SelectedIndex);
        }

        private void bPhone_Click(object sender, EventArgs e)
        {
            PhoneClick();
        }

        private void bPhoneSettings_Click(object sender, EventArgs e)
        {
            ShowDbbPhoneSettings();
        }

        private void bSMS_Click(object sender, EventArgs e)
        {
            StartSms();
        }

        private void bSwitchNavigator_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Passes the original sender and event args through unchanged.
        /// </summary>
        private void bRestart_Click(object sender, EventArgs e)
        {
            RestartClick(sender, e);
        }

        private void bLinkDbb_Click(object sender, EventArgs e)
        {
        }

        private void pbDebug_Click(object sender, EventArgs e)
        {
            ShowDebugPanel();
        }

        private void cbApn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Logs the new index, then passes only the index to ApnChanged.
            CompactLogManager.Logger.Debug("cbApn_SelectedIndexChanged : " + cbApn.SelectedIndex);
            ApnChanged(cbApn.SelectedIndex);
        }

        /// <summary>
        /// Navigates first, then plays the OK sound.
        /// </summary>
        private void OnOptionsNavigateCommand()
        {
            NavigateFromOptions();
            PlaySound(SoundManager.Sound.Ok);
        }

        private void bResetNavigatorSettings_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sync names come from constants held by the class.
        /// </summary>
        public string GetProjectSyncName()
        {
            return _projectSyncNameConst;
        }

        public string GetTAndTMessengerSyncName()
        {
            return _tAndTMessengerSyncNameConst;
        }

        public string GetCustomMessengerSyncName()
        {
            return _customMessengerSyncNameConst;
        }

        public string GetTAndTParameterSyncName()
        {
            return _tAndTParameterSyncNameConst;
        }

        public string GetParameterSyncName()
        {
            return _parameterSyncNameConst;
        }

        public string GetTranslationSyncName()
        {
            return _translationSyncNameConst;
        }

        public string GetTAndTLoginSyncName()
        {
            return _tAndTLoginSyncNameConst;
        }

        public string GetTAndTGeofencingSyncName()
        {
            return _tAndTGeofencingSyncNameConst;
        }

        public string GetTAndTInfoTraficSyncName()
        {
            return _tAndTInfoTraficSyncNameConst;
        }

        /// <summary>
        /// Only a successful recovery passes the persisted current and last-suspended jobs to the
        /// job manager, cast to JobBase; when recovered is false nothing happens here.
        /// </summary>
        public void JobsRecovered(bool recovered)
        {
            if (recovered)
            {
                _jobMgr.JobsRecovered((JobBase)_currentJobToPersist, (JobBase)_lastSuspendedJobToPersist);
            }
        }

        /// <summary>
        /// When no suspended job was recovered, the job submodule is set back to None.
        /// </summary>
        public void OnNoSuspendedJobRecovered()
        {
            _currentJobSubmodule = JobSubmodule.None;
        }

        /// <summary>
        /// The enum overloads convert job and phase types to strings and forward to the
        /// string-based overloads, the reverse of the string overloads further down.
        /// </summary>
        private void StartStopsJob(Job.JobType jobType, Phase.PhaseType phaseType, string msgCantStart)
        {
            StartStopsJob(Job.TypeToString(jobType), Phase.TypeToString(phaseType), msgCantStart);
        }

        private void LaunchJobMainMenu(Job.JobType jobType, Phase.PhaseType phaseType)
        {
            LaunchJobMainMenu(Job.TypeToString(jobType), Phase.TypeToString(phaseType));
        }

        private void LaunchJobMainMenu(Job.JobType jobType, Phase.PhaseType phaseType, bool showSuspendMsg)
        {
            LaunchJobMainMenu(Job.TypeToString(jobType), Phase.TypeToString(phaseType), showSuspendMsg);
        }

        /// <summary>
        /// Parses both strings with Job.ToType and Phase.ToType; this two-argument form passes true
        /// for goToJobSubmodule.
        /// </summary>
        public bool CustomLaunchStopsJobMainMenu(string jobTypeStr, string phaseTypeStr)
        {
            return CustomLaunchStopsJobMainMenu(true, Job.ToType(jobTypeStr), Phase.ToType(phaseTypeStr));
        }

        public bool CustomLaunchStopsJobMainMenu(bool goToJobSubmodule, string jobTypeStr, string phaseTypeStr)
        {
            return CustomLaunchStopsJobMainMenu(goToJobSubmodule, Job.ToType(jobTypeStr), Phase.ToType(phaseTypeStr));
        }

        private void CancelPhaseAndGoTo(Phase.PhaseType phaseType)
        {
            CancelPhaseAndGoTo(Phase.TypeToString(phaseType));
        }

        /// <summary>
        /// Parses the job string, picks its starting phase type, and returns that phase as a
        /// string.
        /// </summary>
        public string GetPhaseTypeStrToStartFromUndefined(string jobTypeStr)
        {
            return Phase.TypeToString(GetPhaseTypeToStartFromUndefined(Job.ToType(jobTypeStr)));
        }

        /// <summary>
        /// Reads CurrentJobType, so it throws if there is no current job.
        /// </summary>
        public bool IsResting()
        {
            return IsResting(CurrentJobType);
        }

        public bool IsSleepingMode(string jobTypeStr)
        {
            return IsSleepingMode(Job.ToType(jobTypeStr));
        }

        public bool IsStopsJob(string jobTypeStr)
        {
            return IsStopsJob(Job.ToType(jobTypeStr));
        }

        /// <summary>
        /// Compares the parsed type directly instead of forwarding to a base-class helper like its
        /// neighbours.
        /// </summary>
        public bool IsCheckListJob(string jobTypeStr)
        {
            return Job.ToType(jobTypeStr) == Job.JobType.CHECKLIST;
        }

        public bool CanStartStopsJob(string currentJobTypeStr)
        {
            return CanStartStopsJob(Job.ToType(currentJobTypeStr));
        }

        public Type GetPhaseType()
        {
            return typeof(Phase.PhaseType);
        }

        /// <summary>
        /// Unboxes to Phase.PhaseType before converting; any other boxed type throws.
        /// </summary>
        public string PhaseTypeToString(object phaseType)
        {
            return Phase.TypeToString((Phase.PhaseType)phaseType);
        }

        public Type GetJobType()
        {
            return typeof(Job.JobType);
        }

        /// <summary>
        /// Unboxes to Job.JobType before converting; any other boxed type throws.
        /// </summary>
        public string JobTypeToString(object jobType)
        {
            return Job.TypeToString((Job.JobType)jobType);
        }

        /// <summary>
        /// True only when the stored int maps to JobSubmodule.Problem.
        /// </summary>
        public bool LastWaitingPhaseJobSubmoduleIsProblem()
        {
            return LastWaitingPhaseJobSubmodule == JobSubmodule.Problem;
        }
    }
}
