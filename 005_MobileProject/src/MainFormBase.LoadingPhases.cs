/*
 * Drives the steps of a loading or unloading stop: the drive, wait and activity phases, and the
 * load-capacity, amount and partial-anomaly sub-screens, plus the recording of anomalies and
 * planning-order deviations. Most phase entry points set the screen title and then hand off to
 * screen-specific hooks reached through `_this`. Those hooks build the actual screen content.
 * Choices made on the sub-screens are kept in shared fields such as `LoadCapacity`, `_doPayment`,
 * `_isPartialDelivery`, `_anomalyList` and the blocking-anomaly fields. The phase is then closed
 * through `PhaseActivityDone`, `FinishPhase` or `AbortPhaseActivitySubScreen`. The `_isBack` flag
 * lets a screen that is re-entered keep its previous selections and skip one-time prompts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CompactFormManager;
using CompactJobManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation;
using CompactPersistenceManager;

using CompactListManager;
using CompactUtilities;
using System.Drawing.Imaging;
using System.Reflection;
using CompactUpdateManager;
using JobLib;
using CompactModuleManager;
using CompactLogManager;
using CompactTranslationManager;
using CompactConnectionManager;
using CompactSynchroManagerClient;
using CompactGPSManager;
using CompactMessenger;

using CrossPlatformModule.Utils.JsApi;

using LicenseManager;
using TimeZoneHelper;

namespace MobileProject
{
	public partial class MainFormBase : 
    InvokableForm, 
    IModulable,
    IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>, LicenseManager.IMainForm
	{
        #region Module manager init and properties
        #region Indexors
        /// <summary>
        /// Read-only pass-through to the module manager's planning-wrong-order module; nothing is
        /// cached here, so each access reads it again from `_moduleMgr`.
        /// </summary>
        protected PlanningWrongOrderModule PlanningWrongOrderModule { get { return _moduleMgr.PlanningWrongOrderModule; } }
        #endregion
        #endregion

        /// <summary>
        /// Validates the user's anomaly choice before acting on it: an element with Id -1 gets the
        /// "ChooseAnomaly" prompt. An element that needs a description but got an empty text gets
        /// "EnterDescription". Only a valid choice goes on to `DoProblemManagement` with no
        /// blocking callback.
        /// </summary>
        protected void ManageProblem(MobileListElement elt, string pblText, AnomalyType anomalyType)
        {
            Logger.In();

            if (elt.Id != -1)
            {
                // Passes when no description is required, or when one is required and text was
                // typed. For example, NeedDescription true with "" is rejected, while
                // NeedDescription false with "" passes.
                if (!elt.NeedDescription || (elt.NeedDescription && pblText != String.Empty))
                {
                    PlaySound(SoundManager.Sound.click);
                    DoProblemManagement(elt, pblText, anomalyType, null);
                }
                else
                {
                    ShowConfirmMsg("EnterDescription", SoundManager.Sound.erreur);
                    PlaySound(SoundManager.Sound.click);
                }
            }
            else
            {
                ShowConfirmMsg("ChooseAnomaly", SoundManager.Sound.erreur);
                PlaySound(SoundManager.Sound.click);
            }

            Logger.Out();
        }

        protected void DoProblemManagement(MobileListElement elt, string pblText, Action<bool> blockingAnomalyCallback)
        {
            Logger.In();

            DoProblemManagement(elt, pblText, AnomalyType.JOB_PROBLEM_ANOMALY, blockingAnomalyCallback);
        }

        /// <summary>
        /// `Param1` on the element selects the path. True means a non-blocking anomaly: it is
        /// recorded at once with the current time, and the screen then moves on. False means a
        /// blocking anomaly: only its type and time are remembered, and the phase is finished, with
        /// the callback passed through to `FinishPhase`.
        /// </summary>
        private void DoProblemManagement(MobileListElement elt, string pblText, AnomalyType anomalyType, Action<bool> blockingAnomalyCallback)
        {
            if (elt.Param1)
            {
                ManageAnomalyInfo(elt, pblText, TimeZoneHelper.TimeZoneHelper.DateTimeNow(), anomalyType);

                OnNonBlockingProblemManaged(anomalyType);
            }
            else
            {
                // These three fields carry the blocking anomaly out of this method; they are set
                // before `FinishPhase` so that the finishing logic can see them.
                _isThereBlockingAnomaly = true;
                _blockingAnomalyDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();

                _anoType = anomalyType;

                FinishPhase(blockingAnomalyCallback);
            }

            Logger.Out();
        }

        /// <summary>
        /// Every job info written here is stamped with the date of the first entry in
        /// `_anomalyList`, not the current time. The description entry is skipped when empty, while
        /// the code and parcel count are always written.
        /// </summary>
        private void ManagePartialAnomalyInfo(string code, int nbParcel, string description)
        {
            Logger.In();

            DateTime date = _anomalyList.GetFirstDate();
            AddJobInfo("PARTIAL_ANOMALY_CODE", code, date);
            AddJobInfo("PARTIAL_ANOMALY_NB_PARCEL", nbParcel.ToString(), date);

            if (description != String.Empty)
            {
                AddJobInfo("PARTIAL_ANOMALY_DESCRIPTION", description, date);
            }
        }

        /// <summary>
        /// Writes an anomaly into the job's info. A JOB_PROBLEM anomaly whose element has `Param1`
        /// set is non-blocking: it is flagged on the job manager and appended with `AddJobInfo`. A
        /// PARTIAL anomaly, or a JOB_PROBLEM anomaly without `Param1`, takes the blocking branch:
        /// the subclass hook runs first, then `AddUniqueJobInfo` is used. Any other type is left
        /// entirely to `ManageCustomAnomalyInfo`. In both branches, an empty description is not
        /// stored.
        /// </summary>
        protected void ManageAnomalyInfo(MobileListElement elt, string description, DateTime date, AnomalyType anomalyType)
        {
            Logger.In();

            switch (anomalyType)
            {
                case AnomalyType.JOB_PROBLEM_ANOMALY:
                case AnomalyType.PARTIAL_ANOMALY:
                    if (anomalyType == AnomalyType.JOB_PROBLEM_ANOMALY && elt.Param1)
                    {
                        JobMgr.SetNonBlockingAnomaly(elt.Code, description);
                        AddJobInfo("NON_BLOCKING_ANOMALY_CODE", elt.Code, date);
                        if (description != String.Empty)
                        {
                            AddJobInfo("NON_BLOCKING_ANOMALY_DESCRIPTION", description, date);
                        }
                    }
                    else
                    {
                        OnManageBlockingJobAnomaly(elt, description, anomalyType);
                        AddUniqueJobInfo("ANOMALY_CODE", elt.Code, date);
                        if (description != String.Empty)
                        {
                            AddUniqueJobInfo("ANOMALY_DESCRIPTION", description, date);
                        }
                    }
                    break;
                default:
                    ManageCustomAnomalyInfo(elt, description, anomalyType);
                    break;
            }
        }

        /// <summary>
        /// Hook for anomaly types other than JOB_PROBLEM and PARTIAL; the base version records
        /// nothing.
        /// </summary>
        protected virtual void ManageCustomAnomalyInfo(MobileListElement elt, string description, AnomalyType anomalyType)
        {
            Logger.In();
        }

        /// <summary>
        /// Runs before the blocking anomaly code is stored, so a subclass can add its own handling
        /// per anomaly type.
        /// </summary>
        protected virtual void OnManageBlockingJobAnomaly(MobileListElement elt, string description, AnomalyType anomalyType)
        {
            Logger.In();
        }

        /// <summary>
        /// After a non-blocking problem, the screen returns to the loading or unloading waiting
        /// screen, depending on the current job's type. A job that is neither stays on its current
        /// screen.
        /// </summary>
        protected virtual void OnNonBlockingProblemManaged(AnomalyType anomalyType)
        {
            Logger.In();

            if (_this.IsLoadJob(CurrentJobBase))
            {
                _this.GoToLoadingWaitingScreen();
            }
            else if (_this.IsUnloadJob(CurrentJobBase))
            {
                _this.GoToUnloadingWaitingScreen();
            }
        }



        #region Manage Planning wrong order
        /// <summary>
        /// Has no base implementation; any use of the planning-wrong-order submodule throws unless
        /// a subclass overrides this.
        /// </summary>
        public virtual object GetPlanningWrongOrderJobSubmodule()
        {
            Logger.In();

            throw new Exception("You must override GetPlanningWrongOrderJobSubmodule to use the PackagingModule");
        }

        public void OnCustomPlanningWrongOrderClick()
        {
            Logger.In();

            _this.OnCustomPlanningWrongOrderClick();

            Logger.Out();
        }

        public void InitCustomPlanningWrongOrder()
        {
            Logger.In();

            _this.InitCustomPlanningWrongOrder();

            Logger.Out();
        }

        public bool IsOnPlanningWrongOrderScreen()
        {
            Logger.In();

            return _this.IsOnPlanningWrongOrderScreen();
        }

        public void OnAbortPlanningWrongOrder()
        {
            Logger.In();

            _this.GoToDetailsPlanningScreen();

            Logger.Out();
        }

        /// <summary>
        /// Builds the event value as "code-description". For example, code "R2" with description
        /// "traffic" gives "R2-traffic". The time is taken before the event is sent. The event is
        /// sent before `LaunchSelectedPlannedJob` starts the job the user chose out of order.
        /// </summary>
        public void ManagePlanningWrongOrder(string eltCode, string description)
        {
            Logger.In();

            DateTime time = TimeZoneHelper.TimeZoneHelper.DateTimeNow();

            string value = eltCode + "-" + description;
            SendPlanningWrongOrderApplicationEvent(value, time);

            LaunchSelectedPlannedJob();

            Logger.Out();
        }

        private void SendPlanningWrongOrderApplicationEvent(string value, DateTime beginDate)
        {
            Logger.In();

            SendApplicationEvent(new ApplicationEvent("PLANNING_WRONG_ORDER", value, beginDate));
        }

        /// <summary>
        /// Explicit interface members forward to protected virtual methods, so subclasses can
        /// change the message keys without reimplementing the interface.
        /// </summary>
        string IModulable.GetPlannningWrongOrderAbortMsgKey()
        {
            return GetPlannningWrongOrderAbortMsgKey();
        }

        protected virtual string GetPlannningWrongOrderAbortMsgKey()
        {
            Logger.In();

            return "SureToAbortPlanningWrongOrder";
        }

        string IModulable.GetPlanningWrongOrderConfirmMsgKey()
        {
            return GetPlanningWrongOrderConfirmMsgKey();
        }

        protected virtual string GetPlanningWrongOrderConfirmMsgKey()
        {
            Logger.In();

            return "SurePlanningWrongOrder";
        }
        #endregion

        #region Manage loading drive
        /// <summary>
        /// Drive and wait phases share one pattern: set the title, let the screen hook build the
        /// content, then show the ADR information.
        /// </summary>
        protected void InitLoadingDrivePhase()
        {
            Logger.In();

            SetTitle("Loading");

            _this.InitCustomLoadingDrivePhase();
            DisplayADR();

            Logger.Out();
        }
        #endregion

        #region Manage loading wait
        protected void InitLoadingWaitPhase()
        {
            Logger.In();

            SetTitle("Loading");

            _this.InitCustomLoadingWaitPhase();
            DisplayADR();

            Logger.Out();
        }
        #endregion

        #region Manage loading activity
        /// <summary>
        /// The ADR display and the scan reminder run only on a first entry, not when `_isBack`
        /// marks a return to this screen. The reminder appears only for a planned job that still
        /// needs a scan while scan-at-loading is enabled in the job manager config.
        /// </summary>
        protected void InitLoadingActivityPhase()
        {
            Logger.In();

            SetTitle("Loading");

            _this.InitCustomLoadingActivityPhase();

            if (!_isBack)
            {
                DisplayADR();

                if (CurrentJobBase.IsPlanned && JobMgrConfig.ScanAtLoadingEnabled)
                {
                    if (CurrentJobBase.NeedScan)
                    {
                        ShowConfirmMsg("msgNeedScanAtLoading", SoundManager.Sound.erreur);

                        PlaySound(SoundManager.Sound.click);
                    }
                }
            }

            Logger.Out();
        }


        /// <summary>
        /// The screen to return to is passed by its method name as a string, which
        /// `OnActivityProblemClick` receives as its argument; the unloading side passes the
        /// unloading name.
        /// </summary>
        protected void OnLoadingProblemClick()
        {
            Logger.In();

            OnActivityProblemClick("GoToLoadingWaitingScreen");
        }

        #endregion

        #region Manage unloading drive
        /// <summary>
        /// Unloading phases use `DisplayADROrRefund` instead of the plain ADR display, so refund
        /// information can appear at delivery.
        /// </summary>
        protected void InitUnloadingDrivePhase()
        {
            Logger.In();

            SetTitle("Unloading");

            _this.InitCustomUnloadingDrivePhase();
            DisplayADROrRefund();

            Logger.Out();
        }
        #endregion

        #region Manage unloading wait
        protected void InitUnloadingWaitPhase()
        {
            Logger.In();

            SetTitle("Unloading");

            _this.InitCustomUnloadingWaitPhase();

            DisplayADROrRefund();

            Logger.Out();
        }
        #endregion

        #region Manage unloading activity
        protected void InitUnloadingActivityPhase()
        {
            Logger.In();

            SetTitle("Unloading");


            _this.InitCustomUnloadingActivityPhase();

            // The unloading scan reminder follows the loading rules, with one addition.
            // `ShowCustomNeedScanAtUnloading` receives whether ADR or refund was just shown; if it
            // returns true, the standard "msgNeedScanAtUnloading" message is skipped.
            if (!_isBack)
            {
                bool aDROrRefundDisplayed = DisplayADROrRefund();

                if (CurrentJobBase.IsPlanned && JobMgrConfig.ScanAtUnloadingEnabled)
                {
                    if (CurrentJobBase.NeedScan && !ShowCustomNeedScanAtUnloading(aDROrRefundDisplayed))
                    {
                        ShowConfirmMsg("msgNeedScanAtUnloading", SoundManager.Sound.erreur);

                        PlaySound(SoundManager.Sound.click);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false by default, so the standard unloading scan message is shown; an override
        /// returns true when it displays its own message.
        /// </summary>
        protected virtual bool ShowCustomNeedScanAtUnloading(bool aDROrRefundDisplayed)
        {
            Logger.In();

            return false;
        }

        protected void OnUnloadingProblemClick()
        {
            Logger.In();

            OnActivityProblemClick("GoToUnloadingWaitingScreen");
        }
        #endregion

        #region Load Capacity
        /// <summary>
        /// On first entry, the panel colour and title follow the job direction: salmon and
        /// "Loading" for a load job, green and "Unloading" otherwise. The capacity buttons are then
        /// repainted from the current `LoadCapacity`. The custom hook runs on every entry,
        /// including returns.
        /// </summary>
        protected void InitLoadCapacity()
        {
            Logger.In();

            Panel panelLoadCapacity = _this.GetPanelLoadCapactity();

            if (!_isBack)
            {
                if (CurrentJobIsLoadJob())
                {
                    panelLoadCapacity.BackColor = Color.LightSalmon;
                    SetTitle("Loading");
                }
                else
                {
                    panelLoadCapacity.BackColor = Color.DarkSeaGreen;
                    SetTitle("Unloading");
                }

                _this.LoadCapacitySetDefaultColor();
                _this.LoadCapacitySetSelectedColor();
            }

            InitCustomLoadCapacity();
        }

        protected virtual void InitCustomLoadCapacity()
        {
            Logger.In();
            Logger.Out();
        }

        /// <summary>
        /// Stores the chosen capacity and then repaints. Default colours are applied before the
        /// selected colour, so the previously chosen button loses its highlight before the new one
        /// gains it.
        /// </summary>
        protected void SelectLoadCapactity(int value)
        {
            Logger.In();

            PlaySound(SoundManager.Sound.click);

            LoadCapacity = value;

            _this.LoadCapacitySetDefaultColor();
            _this.LoadCapacitySetSelectedColor();

            Logger.Out();
        }

        /// <summary>
        /// -1 is the "nothing chosen" value set by `ClearLoadCapacityInfo`; the phase can only be
        /// completed once a real capacity has been picked.
        /// </summary>
        protected void LoadCapacityDone()
        {
            Logger.In();

            if (LoadCapacity != -1)
            {
                PlaySound(SoundManager.Sound.click);
                PhaseActivityDone();
            }
            else
            {
                ShowConfirmMsg("ChooseCapacity", SoundManager.Sound.erreur);
                PlaySound(SoundManager.Sound.click);
            }

            Logger.Out();
        }

        /// <summary>
        /// Sends nothing when no capacity was chosen. Otherwise, one acknowledged, ordered data
        /// message is queued through the connection manager. It carries two fields, `_loadCapacity`
        /// and the current time, under the configured category and group, using the
        /// `_sendInMaxSlow` setting.
        /// </summary>
        private void ManageLoadCapacity()
        {
            Logger.In();

            if (LoadCapacity > -1)
            {
                //InMax
                object[] fields = new object[2] { _loadCapacity, TimeZoneHelper.TimeZoneHelper.DateTimeNow() };
                ConnectionMgr.GetConnectionMgr().SendMessageInMax(GetAckOrderedDataMsg(_loadCapacityCategoryName, fields, _loadCapacityGrpCode, _loadCapacityGrpName), _sendInMaxSlow);
            }

            Logger.Out();
        }

        protected void AbortLoadCapacity()
        {
            Logger.In();

            PlaySound(SoundManager.Sound.click);

            AbortPhaseActivitySubScreen();

            Logger.Out();
        }

        /// <summary>
        /// Resets the capacity to the -1 "not chosen" value checked by `LoadCapacityDone` and
        /// `ManageLoadCapacity`.
        /// </summary>
        private void ClearLoadCapacityInfo()
        {
            Logger.In();

            LoadCapacity = -1;
        }
        #endregion

        #region Amount

        /// <summary>
        /// Each entry to the amount screen clears `_doPayment`; only the Yes button sets it back to
        /// true.
        /// </summary>
        protected void InitAmount()
        {
            Logger.In();

            SetTitle("Amount");

            _doPayment = false;

            _this.InitCustomAmount();

            Logger.Out();
        }

        protected void OnAmountYesClick()
        {
            Logger.In();

            _doPayment = true;

            PlaySound(SoundManager.Sound.click);
            PhaseActivityDone();

            Logger.Out();
        }

        protected void OnAmountNoClick()
        {
            Logger.In();
        }

        /// <summary>
        /// Tells callers whether the No choice must be confirmed; the base answer is always yes.
        /// </summary>
        protected virtual bool AmountNoClickNeedConfirmation()
        {
            Logger.In();

            return true;
        }
        #endregion

        #region Partial Anomaly
        /// <summary>
        /// On first entry, the form is reset: list scrolled to the top, no list selection, an empty
        /// selected element, and blank parcel and description boxes. A return through `_isBack`
        /// keeps what the user had entered.
        /// </summary>
        protected void InitPartialAnomaly()
        {
            Logger.In();

            ListBox2Derived lbPartialAnomaly = _this.GetListBoxPartialAnomaly();
            VScrollBar vsbPartialAnomaly = _this.GetVScrollBarPartialAnomaly();
            TextBox tboxNbParcel = _this.GetTextBoxPartialNbParcel();
            TextBox tboxDescription = _this.GetTextBoxPartialDescription();

            SetTitle("Partial");

            if (!_isBack)
            {
                ListBoxHelper.ScrollbarManagement(lbPartialAnomaly, vsbPartialAnomaly, 0);
                _selectedPartialAnomalyElt = new MobileListElement();
                lbPartialAnomaly.SelectedIndex = -1;
                tboxNbParcel.Text = string.Empty;
                tboxDescription.Text = string.Empty;
            }

            InitCustomPartialAnomaly();
        }

        protected virtual void InitCustomPartialAnomaly()
        {
            Logger.In();
            Logger.Out();
        }

        /// <summary>
        /// The list index doubles as an index into `_partialAnomalyList`, so that list must hold
        /// the elements in the same order as the list box items. The bounds check guards against an
        /// index past the item count.
        /// </summary>
        protected void PartialAnomalyClick()
        {
            Logger.In();

            ListBox2Derived lbPartialAnomaly = _this.GetListBoxPartialAnomaly();

            if (lbPartialAnomaly.SelectedIndex != -1 && lbPartialAnomaly.SelectedIndex < lbPartialAnomaly.Items.Count)
            {
                PlaySound(SoundManager.Sound.click);
                _selectedPartialAnomalyElt = (_partialAnomalyList as List<MobileListElement>)[lbPartialAnomaly.SelectedIndex];
            }

            Logger.Out();
        }

        protected void OnPartialAnomalyDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            Logger.In();

            ListBoxHelper.StandardDrawItem(_this.GetListBoxPartialAnomaly(), e);

            Logger.Out();
        }

        /// <summary>
        /// Requires a selected row, a parcel count and a description. The count must also pass
        /// `Utility.IsNumber` before `Convert.ToInt32` runs. The anomaly uses the code saved by
        /// `PartialAnomalyClick`, not the list index read here, and is stamped with the current
        /// time.
        /// </summary>
        protected void PartialAnomalyDone()
        {
            Logger.In();

            ListBox2Derived lbPartialAnomaly = _this.GetListBoxPartialAnomaly();
            TextBox tboxNbParcel = _this.GetTextBoxPartialNbParcel();
            TextBox tboxDescription = _this.GetTextBoxPartialDescription();

            if (
                lbPartialAnomaly.SelectedIndex != -1
                && lbPartialAnomaly.SelectedIndex < lbPartialAnomaly.Items.Count
                && tboxNbParcel.Text != string.Empty
                && tboxDescription.Text != string.Empty
            )
            {
                if (Utility.IsNumber(tboxNbParcel.Text))
                {
                    PlaySound(SoundManager.Sound.click);
                    _isPartialDelivery = true;

                    Anomaly ano = new Anomaly(
                        _selectedPartialAnomalyElt.Code,
                        Convert.ToInt32(tboxNbParcel.Text),
                        tboxDescription.Text,
                        TimeZoneHelper.TimeZoneHelper.DateTimeNow());

                    // Anomalies accumulate in `_anomalyList` until `ClearPartialAnomaliesInfo`
                    // runs. `ManagePartialAnomalyInfo` later dates its entries from the first one.
                    _anomalyList.Add(ano);

                    PhaseActivityDone();
                }
                else
                {
                    ShowConfirmMsg("BadNumber", SoundManager.Sound.erreur);
                    PlaySound(SoundManager.Sound.click);
                }
            }
            else
            {
                ShowConfirmMsg("FillInInfoAsked", SoundManager.Sound.erreur);
                PlaySound(SoundManager.Sound.click);
            }

            Logger.Out();
        }

        protected void AbortPartialAnomaly()
        {
            Logger.In();

            PlaySound(SoundManager.Sound.click);

            AbortPhaseActivitySubScreen();

            Logger.Out();
        }

        /// <summary>
        /// Resets both the partial-delivery flag and the collected anomalies together, so neither
        /// outlives the other.
        /// </summary>
        protected void ClearPartialAnomaliesInfo()
        {
            Logger.In();

            _isPartialDelivery = false;
            _anomalyList.Clear();
        }
        #endregion

	}
}
