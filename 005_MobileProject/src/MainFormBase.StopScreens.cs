/*
 * Sets up and drives the stop screens of the main form: it picks the stop module setup that
 * matches the current stop type, routes back and done actions per stop type, and runs the
 * waiting-reason and tanking-up screens. Check-list completion is a chain of callbacks: the finish
 * confirmation, then optional custom job info from a hidden JavaScript view, then the
 * check-list-done JavaScript hook, then StopsDone. Each step receives the next one as an action,
 * and the hidden views resume on the main thread through Utility.BeginInvokeOnMainThread. The
 * waiting-reason and tanking-up screens share the _isBack flag. Click handlers store the selected
 * list element, and the matching done handlers read it back to validate and store job info.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using static CompactModuleManager.ModuleBase;
using static CompactModuleManager.StopModule;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using static CompactUtilities.SoundManager;
using CrossPlatformModule.Controls;
using CrossPlatformModule.Forms;
using CrossPlatformModule.Utils.JsApi;
using JsonLib;
using LicenseManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation;
using ServiceLocation.Services;
using TimeZoneHelper;
using XPFAndroidModules;
using XPFAndroidModules.ControlAdapters;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, IUser, ISignatureDetailsUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{
		/// <summary>
		/// Writes the translated title followed by the number of scans, then one "- " line per scan
		/// using its scan text; for a list of two scans this gives a "Title: 2" line and two dash
		/// lines.
		/// </summary>
		private void WriteScanningDetailsForSignature(StringWriter tw, string title, GoodOrScanList scanList)
		{
			Logger.In();
			tw.WriteLine("{0}: {1}", Translate(title), scanList.Count);
			foreach (GoodOrScan scan in scanList)
				tw.WriteLine("- {0}", scan.GetScanText());
            Logger.Out();
		}

        /// <summary>
        /// Writes nothing when total is 0 or less. Otherwise it writes the title, the treated
        /// count, the anomaly count only when above 0, and a closing blank line; total 5, treated
        /// 4, anomalies 1 gives "Title:", "4 treated", "1 anomalies" and an empty line, with the
        /// labels translated.
        /// </summary>
        private void WriteSignatureLoadUnloadSummary(StringWriter tw, int total, int treatedWithoutAnomaly, int anomalies, string title, string treatedString)
        {
            Logger.In();
            if (total > 0)
            {
                tw.WriteLine("{0}:", Translate(title));
                tw.WriteLine("{0} {1}", treatedWithoutAnomaly, Translate(treatedString));
                if (anomalies > 0)
                    tw.WriteLine("{0} {1}", anomalies, Translate("anomalies"));
                tw.WriteLine();
            }
        }

        /// <summary>
        /// The screen title is set from the enum member's name, then the job-done label is
        /// translated.
        /// </summary>
        protected void InitJobDone()
		{
			Logger.In();
			SetTitle(ScreenEnum.JobDone.ToString());
			Label label = _this.GetLabelJobDone();
			TranslateTitle(label);
            Logger.Out();
		}

		/// <summary>
		/// Plays the confirmation sound before FinishJob so the feedback comes first, whatever
		/// FinishJob then does.
		/// </summary>
		protected void JobDoneDone()
		{
            Logger.In();
			PlaySound();
            FinishJob();
            Logger.Out();
		}

        /// <summary>
        /// For jobs that _this reports as stop jobs, the abort is sent as a BACK command to
        /// ActionManager; other jobs abort the phase activity sub-screen instead.
        /// </summary>
        protected void AbortJobDone()
        {
            Logger.In();
            PlaySound();
            if (_this.IsStopsJob(CurrentJobBase.Type))
                ActionManager(Command.BACK);
            else
                AbortPhaseActivitySubScreen();
        }

        /// <summary>
        /// Chooses the stop module setup from the current stop type; check-list, coupling,
        /// uncoupling, drive-to-QG and other stops get extra arguments, and every other type gets
        /// the plain StopModule.Setup.
        /// </summary>
        public void PreInitStopModule()
        {
            Logger.In();
            StopType stopType = _this.GetCurrentStopType();
            switch (_this.GetCurrentStopType())
            {
                case StopType.CHECKLIST:
                    // A check-list stop with check lists disabled in the job manager config is
                    // rejected with NotSupportedException before any setup runs.
                    if (!JobMgrConfig.CheckListEnabled)
                        throw new NotSupportedException("CheckList is not supported when it is not enabled in the job manager config.");
                    // The forced flag combines the two origin flags and the two config options
                    // independently: coming from login with only CheckListForcedAtCoupling set
                    // still passes true.
                    CheckListStopModule.Setup((ComingFromLogin || ComingFromCoupling) && (JobMgrConfig.CheckListForcedAtLogin || JobMgrConfig.CheckListForcedAtCoupling));
                    break;
                case StopType.COUPLING:
                    // The trailer flag is true only for the product build with login trailer
                    // enabled.
                    StopModule.Setup(stopType, IsProduct && ProductConfig.LoginTrailerEnabled);
                    break;
                case StopType.UNCOUPLING:
                    // Uncoupling also passes TrailerRef, the trailer currently referenced by the
                    // form.
                    StopModule.Setup(stopType, IsProduct && ProductConfig.LoginTrailerEnabled, TrailerRef);
                    break;
                case StopType.DRIVETOQG:
                    // Navigation is offered only when the navigator is enabled and a GPS position
                    // is available.
                    DrivingToQGStopModule.Setup(_navigatorEnabled && _gpsPosition);
                    break;
                case StopType.OTHER:
                    OtherStopModule.Setup(_navigatorEnabled && _gpsPosition);
                    break;

                default:
                    StopModule.Setup(stopType);
                    break;
            }
            Logger.Out();
        }

        /// <summary>
        /// Handles the back action of a stop: waiting goes back to the reason screen, check list
        /// either steps back to the entity submodule or asks to cancel, and all other types abort
        /// the stops.
        /// </summary>
        public void OnStopBack(StopType stopType)
        {
            Logger.In();
            switch (stopType)
            {
                case StopType.WAITING:
                    AbortWaiting();
                    break;
                case StopType.CHECKLIST:
                    // When the entity step is enabled and the driver is on the check-list
                    // submodule with an editable entity, back returns to the entity-id submodule
                    // instead of cancelling the job.
                    if (JobMgrConfig.CheckListEntityEnabled && _currentCheckListJobSubmodule.Equals(CheckListJobSubmodule) && !_moduleMgr.EntityIdModule.Instance.Readonly)
                        DoSwitchJobSubmodule(EntityIdJobSubmodule, true);
                    else
                        CancelJobMsg(result =>
                        {
                            // Both answers play a sound; only Yes resets the entity module, clears
                            // the current submodule and runs the hook with empty XML and aborted
                            // set to true, which then calls DoAbortStops.
                            if (result == DialogResult.Yes)
                            {
                                PlaySound();
                                if (_moduleMgr.EntityIdModule.Enabled)
                                    _moduleMgr.EntityIdModule.Instance.Reset();
                                _currentCheckListJobSubmodule = null;
                                RunCheckListDoneJavascriptHook(string.Empty, true, DoAbortStops);
                            }
                            else
                                PlaySound();
                        });
                    break;
                default:
                    AbortStops();
                    break;
            }
            Logger.Out();
        }

        /// <summary>
        /// Handles the done action of a stop; most types call StopsDone with a callback that
        /// receives the completion result, and follow-up work runs only when that result is true.
        /// </summary>
        public void OnStopDone(StopType stopType)
        {
            Logger.In();
            switch (stopType)
            {
                case StopType.COUPLING:
                    if (IsProduct && ProductConfig.LoginTrailerEnabled)
                    {
                        // CouplingTrailer(false) must succeed before the stops are completed; when
                        // it returns false nothing further runs here. After completion, success
                        // couples the trailer and failure aborts the coupling.
                        if (CouplingTrailer(false))
                            StopsDone(res =>
                            {
                                if (res)
                                    CoupledTrailer();
                                else
                                    AbortCouplingTrailer();
                            });
                    }
                    else
                        StopsDone();
                    break;

                case StopType.UNCOUPLING:
                    StopsDone(res =>
                    {
                        // The trailer is logged off and the login trailer reset only when
                        // completion succeeded, on the product build with login trailer enabled
                        // and with a TrailerId of 0 or more.
                        if (!res || !IsProduct || !ProductConfig.LoginTrailerEnabled || TrailerId <= -1)
                            return;
                        SendLogOffTrailer();
                        ResetLoginTrailer();
                    }); break;

                case StopType.CHECKLIST:
                    // With the entity step enabled, finishing the entity-id submodule records the
                    // entity id and type on the check-list module and moves on to the check-list
                    // submodule, so the job is not finished yet.
                    if (JobMgrConfig.CheckListEntityEnabled && _currentCheckListJobSubmodule.Equals(EntityIdJobSubmodule))
                    {
                        CheckListStopModule.SetTreatedEntity(_moduleMgr.EntityIdModule.Instance.IdString, _moduleMgr.EntityIdModule.Instance.EtyType);
                        DoSwitchJobSubmodule(CheckListJobSubmodule);
                    }
                    else
                        FinishJobMsg((finishJob, _) =>
                        {
                            // Any answer other than Yes leaves the check list open and unchanged.
                            if (finishJob != DialogResult.Yes)
                                return;
                            AddOptionalCustomInformation(() =>
                            {
                                // Custom information is added to the check-list XML before that
                                // XML is read, so the hook receives the complete OuterXml.
                                AddCustomInformationToCheckListXml();
                                RunCheckListDoneJavascriptHook(_moduleMgr.CheckListStopModule.CheckListJobInfo.OuterXml, false, () =>
                                {
                                    // showFinishMsg is false: FinishJobMsg has already asked
                                    // the driver. Login and coupling flags
                                    // and the entity state are reset only when completion
                                    // succeeds.
                                    StopsDone(res =>
                                    {
                                        if (!res) return;
                                        ComingFromLogin = false;
                                        ComingFromCoupling = false;
                                        _currentCheckListJobSubmodule = null;
                                        if (_moduleMgr.EntityIdModule.Enabled)
                                            _moduleMgr.EntityIdModule.Instance.Reset();
                                        _this.OnCustomCheckListDone();
                                    }, showFinishMsg: false);
                                });
                            });
                        });
                    break;

                case StopType.OTHER:
                    // Other-stop information is handled before the stops are completed.
                    ManageOtherInfo();
                    StopsDone();
                    break;

                case StopType.DRIVETOQG:
                    // The drive-to-QG hook runs only after a successful completion.
                    StopsDone(res =>
                    {
                        if (res)
                            OnDriveToQGDone();
                    }); break;

                default:
                    StopsDone();
                    break;
            }
        }

        /// <summary>
        /// When the custom-info template is not blank, the hidden view is created on first use and
        /// then reused. The handler is registered again on each call, and the script is loaded. The
        /// script must call FinishJobAddingCustomJobInfo with an XML string, which is added to the
        /// check list before the continuation is queued on the main thread, so this method returns
        /// before the continuation runs. With a blank template the continuation runs right away.
        /// </summary>
        private void AddOptionalCustomInformation(System.Action finishJobProcedure)
        {
            if (!string.IsNullOrWhiteSpace(_addCustomInfoTemplate.Value))
            {
                if (_jobInfoIntegratorJsApi == null)
                    _jobInfoIntegratorJsApi = InitHiddenJSApi("wbCheckListCustomJobInfo");
                _jobInfoIntegratorJsApi.RegisterCallHandler("FinishJobAddingCustomJobInfo", args =>
                {
                    var customJobInfoXml = args.AsString;
                    CheckListStopModule.AddCustomJobInformation(customJobInfoXml);
                    Utility.BeginInvokeOnMainThread(finishJobProcedure);
                    return null;
                });
                _jobInfoIntegratorJsApi.SetDocumentText(JavascriptApi.GetScriptTag(_addCustomInfoTemplate.Value), "");
            }
            else
                finishJobProcedure();
        }

        /// <summary>
        /// Creates a WebBrowser with the given name, wraps it in a WebBrowserAdapter and a
        /// JavascriptApi of the same name, and adds the browser to the hidden views container of
        /// ServiceLocator so it is never part of the visible screen.
        /// </summary>
        private JavascriptApi InitHiddenJSApi(string name)
        {
            var webview = new WebBrowser { Name = name };
            var jsApi = new JavascriptApi(new WebBrowserAdapter(webview), name);
            ServiceLocator.HiddenViewsContainer.AddHiddenView(webview);
            return jsApi;
        }

        /// <summary>
        /// Lets a configured script react to the end of a check list. The script pulls its input
        /// through GetJsonData, an object with "aborted" and "xml", and resumes the flow through
        /// RunFinishJobProcedure, which queues the continuation on the main thread. For an abort,
        /// xml is the empty string and aborted is true. With a blank template the continuation runs
        /// directly, so the flow does not depend on a script being configured.
        /// </summary>
        private void RunCheckListDoneJavascriptHook(string xmlJobInfo, bool aborted, System.Action finishJobProcedure)
        {
            if (!string.IsNullOrWhiteSpace(_checkListDoneTemplate.Value))
            {
                if (_checkListDoneWebview == null)
                    _checkListDoneWebview = InitHiddenJSApi("wbCheckListDone");
                _checkListDoneWebview.RegisterCallHandler("GetJsonData", args =>
                {
                    var jsonData = new JSONObject();
                    jsonData.Set("aborted", aborted);
                    jsonData.Set("xml", xmlJobInfo);
                    return jsonData;
                });
                _checkListDoneWebview.RegisterCallHandler("RunFinishJobProcedure", args =>
                {
                    Utility.BeginInvokeOnMainThread(finishJobProcedure);
                    return null;
                });
                _checkListDoneWebview.SetDocumentText(JavascriptApi.GetScriptTag(_checkListDoneTemplate.Value), "");
            }
            else
                finishJobProcedure();
        }

        /// <summary>
        /// Each read calls the getter again, so comparisons with _currentCheckListJobSubmodule use
        /// the value returned at that moment.
        /// </summary>
        private object EntityIdJobSubmodule { get { return GetEntityIdJobSubmodule(); } }
        private object CheckListJobSubmodule { get { return GetCheckListJobSubmodule(); } }
        /// <summary>
        /// Read-only access to the current check-list submodule for derived forms.
        /// </summary>
        protected object CurrentCheckListJobSubmoduleBase { get { return _currentCheckListJobSubmodule; } }

        /// <summary>
        /// Hook for derived forms, called only after a drive-to-QG stop completed successfully; the
        /// base version only logs.
        /// </summary>
        protected virtual void OnDriveToQGDone()
        {
            Logger.In();
        }

        /// <summary>
        /// Prepares the waiting-reason screen. When coming back (_isBack set) the previous
        /// selection and text are kept; otherwise the list is scrolled to the top, the selection is
        /// cleared to a new empty element and the other-reason box and keyboard button are
        /// disabled. The custom init runs in both cases.
        /// </summary>
        protected void InitWaitingReason()
		{
			Logger.In();

			ListBox2Derived listBox = _this.GetListBoxWaitingReason();
			VScrollBar scrollBar = _this.GetVScrollBarWaitingReason();
			TextBox txtOther = _this.GetTextBoxWaitingReasonOther();
			Button btnKeyb = _this.GetButtonWaitingReasonKeyboard();

			SetTitle("Wachten");

            if (!_isBack)
            {
                ListBoxHelper.ScrollbarManagement(listBox, scrollBar, 0);
                _selectedWaitingReasonElt = new MobileListElement();
                listBox.SelectedIndex = -1;
                txtOther.Text = string.Empty;
                txtOther.Enabled = false;
                btnKeyb.Enabled = false;
            }
            _this.InitCustomWaitingReason();

            Logger.Out();
		}

		/// <summary>
		/// The list box index is used directly as an index into _waitingReasonList, so both must
		/// hold the same items in the same order. A valid click enables the description box only
		/// for reasons that need one and clears its text; an index out of range falls back to an
		/// empty element with no selection.
		/// </summary>
		protected void WaitingReasonClick()
		{
			Logger.In();
			ListBox2Derived listBox = _this.GetListBoxWaitingReason();
			TextBox txtOther = _this.GetTextBoxWaitingReasonOther();
			if (listBox.SelectedIndex > -1 && listBox.SelectedIndex < listBox.Items.Count)
			{
                PlaySound();
				_selectedWaitingReasonElt = _waitingReasonList[listBox.SelectedIndex];
				txtOther.Enabled = _selectedWaitingReasonElt.NeedDescription;
				txtOther.Text = string.Empty;
                _this.OnCustomWaitingReasonClick();
			}
			else
			{
				_selectedWaitingReasonElt = new MobileListElement();
				listBox.SelectedIndex = -1;
			}
			Logger.Out();
		}

		/// <summary>
		/// A reason with Id -1 is treated as no choice and asks the driver to choose. A reason that
		/// needs a description but has empty text asks for one. Otherwise the code, and the text
		/// when required, are stored as unique job info with the current time before moving on to
		/// the waiting screen.
		/// </summary>
		protected void WaitingReasonDone()
		{
			Logger.In();
			TextBox txtOther = _this.GetTextBoxWaitingReasonOther();
			if (_selectedWaitingReasonElt.Id != -1)
			{
				if (_selectedWaitingReasonElt.NeedDescription && txtOther.Text == string.Empty)
				{
					ShowConfirmMsg("msgEnterReason", Sound.Error);
                    PlaySound();
				}
				else
				{
                    PlaySound();
					AddUniqueJobInfo("WAITING_REASON_CODE", _selectedWaitingReasonElt.Code, TimeZoneHelper.TimeZoneHelper.DateTimeNow());

					if (_selectedWaitingReasonElt.NeedDescription)
						AddUniqueJobInfo("WAITING_REASON_TEXT", txtOther.Text, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
					_this.GoToWaitingScreen();
				}
			}
			else
			{
				ShowConfirmMsg("msgChooseAReason", Sound.Error);
                PlaySound();
			}
			Logger.Out();
		}

		/// <summary>
		/// Draws the items of the waiting-reason list the standard way.
		/// </summary>
		protected void OnWaitingReasonDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
		{
			Logger.In();
			ListBoxHelper.StandardDrawItem(_this.GetListBoxWaitingReason(), e);
		}

        /// <summary>
        /// The base version always throws; a derived form must override it to supply the waiting
        /// submodule.
        /// </summary>
        public virtual object GetWaitingJobSubmodule()
        {
            Logger.In();
            throw new Exception("You must override GetWaitingJobSubmodule to use the PackagingModule");
        }

        /// <summary>
        /// Forwards the waiting screen's custom initialisation to _this.
        /// </summary>
        public void OnCustomInitWaiting()
        {
            Logger.In();
            _this.InitCustomWaiting();
            Logger.Out();
        }

        protected void AbortWaiting()
		{
			Logger.In();
            PlaySound();
			// Setting _isBack makes InitWaitingReason keep the earlier reason and text when the
			// reason screen opens again.
			_isBack = true;
			_this.GoToWaitingReasonScreen();
		}

        /// <summary>
        /// The base version always throws; a derived form must override it to supply the resting
        /// submodule.
        /// </summary>
        public virtual object GetRestingJobSubmodule()
        {
            Logger.In();
            throw new Exception("You must override GetRestingJobSubmodule to use the PackagingModule");
        }

        /// <summary>
        /// Forwards the resting screen's custom initialisation to _this.
        /// </summary>
        public void OnCustomInitResting()
        {
            Logger.In();
            _this.InitCustomResting();
        }

		/// <summary>
		/// Prepares the tanking-up screen with the same _isBack rule as the waiting-reason screen:
		/// a fresh visit clears the selection, the km, liters and organisation boxes, disables the
		/// organisation box and hides the km and liters fields.
		/// </summary>
		protected void InitTankingUp()
		{
			Logger.In();
			ListBox2Derived listBox = _this.GetListBoxTankingUpOrganization();
			VScrollBar scrollBar = _this.GetVScrollBarTankingUpOrganization();
			TextBox txtKm = _this.GetTextBoxTankUpKm();
			TextBox txtLiters = _this.GetTextBoxTankUpLiters();
			TextBox txtOther = _this.GetTextBoxTankUpOrganisation();

			SetTitle(ScreenEnum.TankingUp.ToString());

            if (!_isBack)
            {
                ListBoxHelper.ScrollbarManagement(listBox, scrollBar, 0);
                _selectedTankUpOrganizationsElt = new MobileListElement();
                listBox.SelectedIndex = -1;
                txtKm.Text = string.Empty;
                txtLiters.Text = string.Empty;
                txtOther.Text = string.Empty;
                txtOther.Enabled = false;
                ShowTankUpKmAndLiters(false);
            }
            _this.InitCustomTankingUp();

            Logger.Out();
		}

		/// <summary>
		/// Km and liters are read, trimmed, only when the selected element has Param1 set. The
		/// organisation comes from the text box when a description is needed, and otherwise is the
		/// translated element code. For Param1 with km " 120 " and liters "45", it stores the
		/// organisation, "45" and "120" with the current time, then finishes the phase.
		/// </summary>
		protected void TankingUpDone()
		{
			Logger.In();
			TextBox txtKm = _this.GetTextBoxTankUpKm();
			TextBox txtLiters = _this.GetTextBoxTankUpLiters();
			TextBox txtOther = _this.GetTextBoxTankUpOrganisation();
			string km = _selectedTankUpOrganizationsElt.Param1 ? txtKm.Text.Trim() : string.Empty;
			string liters = _selectedTankUpOrganizationsElt.Param1 ? txtLiters.Text.Trim() : string.Empty;
			string organisation = _selectedTankUpOrganizationsElt.NeedDescription ? txtOther.Text.Trim() : Translate(_selectedTankUpOrganizationsElt.Code);
			if (TankingUpFilledIn(km, liters, organisation))
			{
				// The no-choice check (Id -1) comes after TankingUpFilledIn, so validation
				// messages for an empty element's fields can appear first.
				if (_selectedTankUpOrganizationsElt.Id == -1)
				{
					ShowConfirmMsg("msgChooseOrganisation", Sound.Error);
                    PlaySound();
				}
				else
				{
                    PlaySound();
					AddUniqueJobInfo("TANKING_UP_ORGANISATION", organisation, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
					// Empty values are skipped, which is always the case when Param1 is not set.
					if (!string.IsNullOrEmpty(liters))
						AddUniqueJobInfo("TANKING_UP_LITERS", liters, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
					if (!string.IsNullOrEmpty(km))
						AddUniqueJobInfo("TANKING_UP_KM", km, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
					FinishPhase();
				}
			}
			Logger.Out();
		}

		/// <summary>
		/// Checks the inputs in a fixed order and shows a message for the first failure only:
		/// missing organisation text, then km empty or not a number, then liters empty or not a
		/// number. Emptiness is tested on the raw box text and the number test on the trimmed
		/// value, so a box holding only spaces passes the empty check and reaches Utility.IsNumber
		/// as an empty string.
		/// </summary>
		private bool TankingUpFilledIn(string km, string liters, string organisation)
		{
			Logger.In();
			TextBox txtKm = _this.GetTextBoxTankUpKm();
			TextBox txtLiters = _this.GetTextBoxTankUpLiters();
            _this.GetTextBoxTankUpOrganisation();
			bool filledIn = false;

			if (_selectedTankUpOrganizationsElt.NeedDescription && organisation == string.Empty)
			{
                ShowConfirmMsg("msgEnterOrganisation", Sound.Error);
				PlaySound();
			}
			else if (_selectedTankUpOrganizationsElt.Param1)
			{
				if (txtKm.Text == string.Empty)
				{
                    ShowConfirmMsg("msgFillNumberOfKm", Sound.Error);
					PlaySound();
				}
				else if (!Utility.IsNumber(km))
				{
					ShowConfirmMsg("NoKms", Sound.Error);
					PlaySound();
				}
				else if (txtLiters.Text == string.Empty)
				{
					ShowConfirmMsg("msgFillNumberOfLiters", Sound.Error);
					PlaySound();
				}
				else if (!Utility.IsNumber(liters))
				{
					ShowConfirmMsg("NoQuantity", Sound.Error);
					PlaySound();
				}
				else
					filledIn = true;
			}
			else
				filledIn = true;

			return filledIn;
		}

		/// <summary>
		/// A valid click stores the element at the same index of _tankUpOrganizationList, enables
		/// the organisation box and its keyboard button only when a description is needed, clears
		/// the organisation text and shows the km and liters fields for Param1 elements. An invalid
		/// index plays the error sound and resets all of these.
		/// </summary>
		protected void TankingUpClick()
		{
			Logger.In();
			ListBox2Derived listBox = _this.GetListBoxTankingUpOrganization();
			TextBox txtOrganisation = _this.GetTextBoxTankUpOrganisation();
            Button btnKeyb = _this.GetButtonTankUpOrganisationKeyb();
			if (listBox.SelectedIndex > -1 && listBox.SelectedIndex < listBox.Items.Count)
			{
				PlaySound();
				_selectedTankUpOrganizationsElt = _tankUpOrganizationList[listBox.SelectedIndex];
				txtOrganisation.Enabled = _selectedTankUpOrganizationsElt.NeedDescription;
                btnKeyb.Enabled = _selectedTankUpOrganizationsElt.NeedDescription;
				txtOrganisation.Text = string.Empty;
				ShowTankUpKmAndLiters(_selectedTankUpOrganizationsElt.Param1);
                _this.OnCustomTankingUpClick();
            }
			else
			{
                PlaySound(Sound.Error);
				_selectedTankUpOrganizationsElt = new MobileListElement();
				listBox.SelectedIndex = -1;
				txtOrganisation.Enabled = false;
                btnKeyb.Enabled = false;
                txtOrganisation.Text = string.Empty;
				ShowTankUpKmAndLiters(false);
			}
		}

		/// <summary>
		/// Shows or hides the km and liters labels, text boxes and keyboard buttons together;
		/// hiding also clears both text boxes.
		/// </summary>
		private void ShowTankUpKmAndLiters(bool visible)
		{
			Logger.In();
			_this.GetLabelTankUpKm().Visible = visible;
			ShowAndResetTankUpTextBox(_this.GetTextBoxTankUpKm(), visible);
			_this.GetButtonTankUpKmKeyb().Visible = visible;

			_this.GetLabelTankUpLiters().Visible = visible;
			ShowAndResetTankUpTextBox(_this.GetTextBoxTankUpLiters(), visible);
			_this.GetButtonTankUpLitersKeyb().Visible = visible;
			Logger.Out();
		}

		/// <summary>
		/// Clears the text only when hiding, so showing a box keeps whatever it already holds.
		/// </summary>
		private void ShowAndResetTankUpTextBox(TextBox textBox, bool visible)
		{
			Logger.In();
			textBox.Visible = visible;
			if (!visible)
				textBox.Text = string.Empty;
			Logger.Out();
		}

		/// <summary>
		/// Draws the items of the organisation list the standard way.
		/// </summary>
		protected void OnTankingUpDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
		{
			Logger.In();
			ListBoxHelper.StandardDrawItem(_this.GetListBoxTankingUpOrganization(), e);
		}

		/// <summary>
		/// The base version always throws; a derived form must override it to supply the
		/// private-trip submodule.
		/// </summary>
		public virtual object GetPrivateJobSubmodule()
		{
			Logger.In();
			throw new Exception("You must override GetPrivateJobSubmodule to use the PackagingModule");
		}
	}
}
