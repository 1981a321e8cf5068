/*
 * Drives the driver's resolution of an undefined (bad state) job, the stops screen and the
 * planned-jobs list. UndefinedDone turns the row picked in the reason list into a traffic jam, a
 * jump to a next phase or an unplanned job, depending on LastBadState, then clears BadState and
 * navigates through OnUndefinedDone. On the planning side, InitPlanning clears the selection and
 * marks the planning as read, and PlanningClick maps the picked row to PlannedJobs and saves the
 * scrollbar position. FillListBoxTask either rebuilds the whole list or removes one row and
 * restores that saved position. SendJobEvent reports planning events with the last usable GPS fix.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using OpenNETCF.Windows.Forms;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactPersistenceManager;
using CompactSynchroManagerClient;
using CompactUtilities;
using static CompactUtilities.SoundManager;
using CompactGPSManager;
using CompactUpdateManager;
using CompactLogManager;
using CompactTranslationManager;
using CompactJobManager;
using CompactModuleManager;
using CompactFormManager;
using CompactPositionManager;
using CompactMessenger;
using System.Linq;
using LicenseManager;
using TimeZoneHelper;
using JobLib;
using CompactZipper;
using CrossPlatformModule.Utils.JsApi;
using static CompactModuleManager.ModuleBase;
using ServiceLocation;
using ServiceLocation.Services;
using CrossPlatformModule.Utils;

namespace MobileProject
{
    public partial class MainFormBase : InvokableForm, IJob,
        IConnectable, ISynchronizable, IUpdatable, ILoggable, IModulable, IUser, IMessengerable<JavascriptApi>,
        ITranslatable, ISignatureDetailsUser, IGeofencingable, IMobileListManager,
        IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener,
        LicenseManager.IMainForm
    {
        #region Undefined

        protected void UndefinedDone()
        {
            Logger.In();

            ListBox2Derived lbUndefinedReason = _this.GetListBoxUndefinedReason();

            // Index -1 means nothing is picked. Any other invalid index leads to the "ChooseJob"
            // message, and the state is left unchanged.
            if (lbUndefinedReason.SelectedIndex != -1 && lbUndefinedReason.SelectedIndex < lbUndefinedReason.Items.Count)
            {
                PlaySound(Sound.CHOOSE);

                // jobType is set only by the branches that start an unplanned job, and those also
                // set needBadStepOperations. If LastBadState is neither DRIVING nor STOPPED,
                // neither is set, and the method only clears BadState and navigates.
                string jobType = string.Empty;
                bool needBadStepOperations = false;

                switch (LastBadState)
                {
                    // case DRIVING
                    case PhaseBase.State.DRIVING:
                        SpecificLogger.Debug(SpecificLogger.Type.Undefined, "Undefined (BadState) done - CASE DRIVING");
                        // In DRIVING the reason rows match _drivingJobs one to one, so row 0 maps
                        // to _drivingJobs[0].
                        jobType = JobTypeToString(_drivingJobs[lbUndefinedReason.SelectedIndex]);
                        needBadStepOperations = true;
                        break;

                    // case STOPPED
                    case PhaseBase.State.STOPPED:
                        SpecificLogger.Debug(SpecificLogger.Type.Undefined, "Undefined (BadState) done - CASE STOPPED");
                        // STOPPED rows are offset by one leading entry, then the next phases, then
                        // the stopped jobs. With two next phases, row 1 maps to _nextPhases[0],
                        // row 2 to _nextPhases[1] and row 3 to _stoppedJobs[3 - 1 - 2] =
                        // _stoppedJobs[0]. Row 0 is the traffic jam only when
                        // FirstUndefinedReasonIsTrafficJam returns true.
                        if (this.FirstUndefinedReasonIsTrafficJam() && lbUndefinedReason.SelectedIndex == 0)
                        {
                            // Begin Traffic Jam
                            SendBeginTrafficJam(CurrentJobBase.FirstFromTo.From.Date);
                            // The jam starts at the first From date of the current job and ends
                            // now. The steps run in this order: begin event, job info, end event,
                            // end of bad state and, last, the switch back to the current phase.
                            AddUniqueJobInfo("TRAFFIC_JAM", "DRIVING INTERRUPTED BECAUSE OF THE TRAFFIC JAM", CurrentJobBase.FirstFromTo.From.Date);
                            // End Traffic Jam
                            DateTime nowDateTime = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                            SendEndTrafficJam(nowDateTime);
                            // End bad state
                            SendEndBadState(nowDateTime);
                            // Switch to the current job
                            JobMgr.UndefinedToCurrentPhase();
                            SpecificLogger.Debug(SpecificLogger.Type.Undefined, "Undefined (BadState) job finished");
                        }
                        // next phase
                        else if (lbUndefinedReason.SelectedIndex <= this._nextPhases.Count)
                        {
                            // End bad state
                            SendEndBadState(CurrentJobBase.FirstFromTo.From.Date);
                            // Go to the next phase directly
                            string phaseType = PhaseTypeToString(this._nextPhases[lbUndefinedReason.SelectedIndex - 1]);
                            JobMgr.UndefinedToNextPhase(phaseType);
                            SpecificLogger.Debug(SpecificLogger.Type.Undefined, "Undefined (BadState) job set as next phase : " + phaseType);
                        }
                        // unplanned job
                        else
                        {
                            // Removes the leading entry and the next-phase rows from the index to
                            // reach the stopped-jobs list.
                            jobType = JobTypeToString(_stoppedJobs[lbUndefinedReason.SelectedIndex - 1 - this._nextPhases.Count]);
                            needBadStepOperations = true;
                        }
                        break;
                }

                // The phase to start from is derived from jobType. If that phase is not defined,
                // the method throws before SendEndBadState, so no end-of-bad-state event is sent
                // and BadState stays true.
                if (needBadStepOperations)
                {
                    // retrieve the stepPhaseType
                    string phaseTypeStrToStartFrom = _this.GetPhaseTypeStrToStartFromUndefined(jobType);
                    if (_this.PhaseTypeIsDefined(phaseTypeStrToStartFrom))
                    {
                        SendEndBadState(CurrentJobBase.FirstFromTo.From.Date);
                        // switch to unplanned job
                        if (JobMgr.UndefinedToUnplanned(jobType, phaseTypeStrToStartFrom))
                        {
                            SpecificLogger.Debug(SpecificLogger.Type.Undefined, "Undefined (BadState) job set as unplanned phase : " + phaseTypeStrToStartFrom);
                            // The sleeping mode is switched on or off according to the chosen job
                            // type, and only after the switch to the unplanned job has succeeded.
                            ManageSleepingMode(_this.IsSleepingMode(jobType));
                        }
                        else
                        {
                            // By this point SendEndBadState has already been sent, but BadState is
                            // not cleared and no navigation happens.
                            throw new System.ApplicationException("UndefinedDone() ERROR : UndefinedToUnplanned() failed");
                        }
                    }
                    else
                    {
                        throw new System.ApplicationException("UndefinedDone() ERROR : PhaseTypeIsDefined returned false for phaseType '"
                            + phaseTypeStrToStartFrom + "' based on jobType '" + jobType + "'");
                    }
                }

                // This is reached only if no exception was thrown above. OnUndefinedDone then
                // picks the next screen.
                BadState = false;

                OnUndefinedDone();
            }
            else
            {
                this.ShowConfirmMsg("ChooseJob", Sound.ERROR);
                this.PlaySound(Sound.CHOOSE);
            }

            Logger.Out();
        }

        protected void OnUndefinedDone()
        {
            Logger.In();

            // When _undefinedToDefined is set, the method returns to the planning list. Otherwise
            // it opens the job submodule of the job now in progress.
            if (_undefinedToDefined)
            {
                _this.GoToPlanningScreen();
            }
            else
            {
                _this.GoToJobSubmodule();
            }

            Logger.Out();
        }

        // unique
        protected void OnUndefinedDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            Logger.In();

            // The reason list uses the shared standard drawing for its rows.
            ListBoxHelper.StandardDrawItem(_this.GetListBoxUndefinedReason(), e);
        }

        private void SendBeginTrafficJam(DateTime beginDate)
        {
            Logger.In();

            // Pairs with the "EndTrafficJam" event sent by SendEndTrafficJam. UndefinedDone sends
            // both, one right after the other.
            SendApplicationEvent(new JobLib.ApplicationEvent("TrafficJam", beginDate));
            SpecificLogger.Debug(SpecificLogger.Type.TrafficJam, "SendBeginTraficJam application event : " + beginDate);
        }

        private void SendEndTrafficJam(DateTime endDate)
        {
            Logger.In();

            SendApplicationEvent(new JobLib.ApplicationEvent("EndTrafficJam", endDate));
            SpecificLogger.Debug(SpecificLogger.Type.TrafficJam, "SendEndTraficJam application event : " + endDate);
        }
        #endregion

        #region Stops Screen
        protected void InitStops()
        {
            Logger.In();

            SetTitle("Stops");
            
            Logger.Out();
        }

        public void ShowStops()
        {
            Logger.In();

            // Both checks must pass. CanShowStops is true by default and derived forms can
            // override it to block the stops screen.
            if (OnPbModuleClick() && CanShowStops())
            {
                // Stops can be opened in two cases: while undefined and not on the bad-state
                // screen, or while defined and the current phase can be interrupted. Neither case
                // is allowed during a bad state or while _undefinedToDefined is set.
                if (((Undefined && !_this.IsOnBadStateScreen()) || (!Undefined && CurrentJobBase.CurrentPhase.CanBeInterrupted))
                    && !BadState && !_undefinedToDefined)
                {
                    PlaySound(Sound.CHOOSE);
                    _this.GoToStopsScreen();
                }
                else if (PhaseCanBeInterrupted() && _undefinedToDefined)
                {
                    ShowConfirmMsg("ChooseLoadingUnloadingQG", Sound.ERROR);
                    PlaySound(Sound.CHOOSE);
                }
            }
        }

        protected virtual bool CanShowStops()
        {
            Logger.In();

            return true;
        }

        protected void GoToStops()
        {
            Logger.In();

            // Only one job can be suspended at a time, so a second interruption is refused with a
            // message.
            if (HasSuspendedJob)
            {
                ShowConfirmMsg("AlreadyInterrupted", Sound.ERROR);
                PlaySound(Sound.CHOOSE);
            }
            else
            {
                PlaySound(Sound.CHOOSE);
                _this.GoToStopsScreen();
            }

            Logger.Out();
        }

        protected void StopsDone()
        {
            Logger.In();

            // Finishes the phase with no callback and with the finish message shown.
            StopsDone(null, true);

            Logger.Out();
        }

        protected void StopsDone(Action<bool> OnFinishedCallback, bool showFinishMsg = true)
        {
            Logger.In();

            PlaySound(Sound.CHOOSE);
            // The callback, if one is given, is passed to FinishPhase as it is.
            FinishPhase(showFinishMsg, OnFinishedCallback);

            Logger.Out();
        }

        private void DoAbortStops()
        {
            // In sleeping mode, aborting only leaves that mode, and the OnAbortStops hook is
            // skipped.
            if (IsSleepingMode())
            {
                ManageSleepingMode(false);
            }
            else
            {
                OnAbortStops();
            }

            // A job is aborted only when the current state is defined. While undefined, no job is
            // aborted.
            if (!Undefined)
            {
                AbortJob();
            }
        }

        protected void AbortStops()
        {
            Logger.In();

            // Only a Yes answer aborts. Any other answer just plays the sound.
            CancelJobMsg(
                (result) =>
                {
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        PlaySound(Sound.CHOOSE);
                        DoAbortStops();
                    }
                    else
                    {
                        PlaySound(Sound.CHOOSE);
                    }
                }
            );
        }

        protected virtual void OnAbortStops()
        {
            Logger.In();
        }

        #endregion

        #region Planning Screen

        protected void ShowPlanning()
        {
            Logger.In();

            if (OnPbModuleClick())
            {
                // An empty PlannedJobs list keeps the driver on the current screen and shows a
                // message.
                if (PlannedJobs.Count > 0)
                {
                    this.PlaySound(Sound.CHOOSE);
                    _this.GoToPlanningScreen();
                }
                // no job available
                else
                {
                    this.ShowConfirmMsg("NoJobsAvailable", Sound.ERROR);
                    this.PlaySound(Sound.CHOOSE);
                }
            }

            Logger.Out();
        }

        protected void GoToCurrentTask()
        {

            Logger.In();

            if (OnPbModuleClick())
            {
                this.PlaySound(Sound.CHOOSE);

                // If CanGoToCurrentTask returns false or there is no current job, only the click
                // sound is played.
                if (CanGoToCurrentTask() && CurrentJobBase != null)
                {
                    // Undefined without a bad state means there is no real job to return to, so
                    // the "NoCurrentJob" message is shown.
                    if (!Undefined || BadState)
                    {
                        // the selected job is needed even when the job is a stop module
                        if (!_this.IsStopsJob(CurrentJobBase.Type))
                        {
                            SetSelectedJob();
                        }
                        // _isBack tells InitPlanning to keep the list's scroll position and
                        // contents when the planning screen is shown again.
                        _isBack = true;
                        if (BadState)
                        {
                            _this.GoToBadStateScreen();
                        }
                        else
                        {
                            _this.GoToJobSubmodule();
                        }
                    }
                    else
                    {
                        this.ShowConfirmMsg("NoCurrentJob", Sound.ERROR);
                        PlaySound(Sound.CHOOSE);
                    }
                }
            }
        }

        protected virtual bool CanGoToCurrentTask()
        {
            Logger.In();

            return true;
        }

        protected void InitPlanning()
        {
            Logger.In();

            ListBox2Derived lbPlanning = _this.GetListBoxPlanning();
            VScrollBar vSBPlanning = _this.GetVScrollBarPlanning();

            SetTitle("Planning");

            // Both branches clear the selection. Only a fresh entry (not _isBack) resets the
            // scrollbar to 0 and repaints the list.
            if (!_isBack)
            {
                // jobs list scrollbar
                ListBoxHelper.ScrollbarManagement(lbPlanning, vSBPlanning, 0);
                // init the selected job
                lbPlanning.SelectedIndex = -1;
                ResetSelectedPlanningElt();

                // job list
                lbPlanning.Refresh();
            }
            else
            {
                lbPlanning.SelectedIndex = -1;
                ResetSelectedPlanningElt();
            }

            // Runs every time the planning screen opens, so showing the list counts as reading the
            // planning.
            NewPlanningRead();

            // detailled planning screen
            InitCustomPlanning();

            // The call Job management notebook
            ShowPlanningClock();
        }

        // not unique
        protected virtual void InitCustomPlanning()
        {
            Logger.In();
        }

        protected virtual void ResetSelectedPlanningElt()
        {
            Logger.In();

            ResetSelectedJob();
        }

        protected virtual void SetSelectedPlanningElt()
        {
            Logger.In();

            // job details
            ListBox2Derived lbPlanning = _this.GetListBoxPlanning();
            // The list index is used directly as an index into PlannedJobs, so the list rows must
            // stay in the same order as PlannedJobs. PlanningClick checks the range before calling
            // this.
            SelectedJobBase = PlannedJobs[lbPlanning.SelectedIndex];

        }

        protected virtual void RemovePlanningEltAt(int index)
        {
            Logger.In();

            ListBox2Derived lbPlanning = _this.GetListBoxPlanning();
            // Only the list row is removed. PlannedJobs itself is not changed here.
            lbPlanning.Items.RemoveAt(index);

            Logger.Out();

        }

        protected void PlanningClick()
        {
            Logger.In();

            ListBox2Derived lbPlanning = _this.GetListBoxPlanning();
            VScrollBar vSBPlanning = _this.GetVScrollBarPlanning();
            SetLastAction();

            // The range is checked against PlannedJobs.Count, because that is the collection
            // SetSelectedPlanningElt indexes.
            if (lbPlanning.SelectedIndex >= 0 && lbPlanning.SelectedIndex < PlannedJobs.Count)
            {
                // BeginUpdate and EndUpdate stop the list from repainting while the selection is
                // stored and the screen changes.
                lbPlanning.BeginUpdate();

                SetSelectedPlanningElt();

                // Memok of the scrollbar value to restore it after
                _scrollbarValue = vSBPlanning.Value;

                // NotHaveDetails is false by default. A form that returns true skips the details
                // screen and finishes the selection at once through DetailsPlanningDone.
                if (!NotHaveDetails())
                {
                    this.PlaySound(Sound.CHOOSE);
                    _this.GoToDetailsPlanningScreen();
                }
                else
                {
                    DetailsPlanningDone();
                }

                lbPlanning.EndUpdate();
            }
            else
            {
                // A click outside the valid rows clears the selection, so no job stays selected.
                lbPlanning.SelectedIndex = -1;
                ResetSelectedPlanningElt();
            }
        }

        protected virtual bool NotHaveDetails()
        {
            Logger.In();

            return false;
        }

        protected virtual bool JobsInPlanningHaveOpeningHours()
        {
            Logger.In();

            return false;
        }

        protected virtual void ShowPlanningClock()
        {
            Logger.In();

            Logger.Out();
        }

        protected void PlanningInstructionClick()
        {
            Logger.In();
            PlanningInstructionClick(Sound.CHOOSE);
            Logger.Out();
        }

        protected void PlanningInstructionClick(Sound sound)
        {
            Logger.In();

            // The text comes from _this.GetPlanningInstructions(). The sound passed in is handed
            // to ShowConfirmText, and the click sound is played afterwards.
            ShowConfirmText("PlanningInstructions", _this.GetPlanningInstructions(), sound);
            this.PlaySound(Sound.CHOOSE);

            Logger.Out();
        }

        protected void GlobalInstructionsClick()
        {
            Logger.In();

            ShowConfirmText("GlobalInstructions", _this.GetGlobalInstructions());
            this.PlaySound(Sound.CHOOSE);

            Logger.Out();
        }

        protected void PlanningClockClick()
        {
            Logger.In();
            PlanningClockClick(Sound.CHOOSE);
            Logger.Out();
        }

        protected void PlanningClockClick(Sound sound)
        {
            Logger.In();

            this.PlaySound(sound);

            // The list is rebuilt in the mode opposite to the one _PlanningClockClicked records.
            // When the flag is set, InitPlanningList(false) is called, and otherwise
            // InitPlanningList(true).
            if (_PlanningClockClicked)
            {
                InitPlanningList(false);
            }
            else
            {
                InitPlanningList(true);
            }

            Logger.Out();
        }

        protected void JobSenderClick()
        {
            Logger.In();

            // Shows the sender text stored in _selectedJobSenderText.
            ShowConfirmText("ReferenceDetails", _selectedJobSenderText);
            this.PlaySound(Sound.CHOOSE);

            Logger.Out();
        }
        #endregion

        #region Planning Read / New Planning Read

        protected void NewPlanningRead()
        {
            Logger.In();

            // The OnPlanningRead hook runs and the unread ID list is cleared only when the
            // planning is flagged as not yet read.
            if (this.PlanningNotYetRead)
            {
                // planning not yet read
                OnPlanningRead();
                _planningNotYetReadIdList.Clear();
            }

            Logger.Out();
        }

        private void NewPlanningReceived(List<int> newPlanningReceivedIdList)
        {
            Logger.In();

            // new - not already read - planning job ID
            if (newPlanningReceivedIdList.Count > 0)
            {
                // An empty ID list sends nothing and does not call OnNewPlanningReceived.
                SendJobEvent(JobEvent.EventCategory.PLANNING_RECEIVED, newPlanningReceivedIdList);
                OnNewPlanningReceived();
            }

            Logger.Out();
        }

        protected void SendJobEvent(JobEvent.EventCategory jobEventCategory, List<int> listOfJob)
        {
            Logger.In();

            // The fields go in this order: event category name, current time, job IDs, driver,
            // vehicle, trailer, planning ID, and the last position. The position is either a
            // three-element array or null when there is no usable fix.
            var args = new object[8]
            {
                CompactJobManager.JobEvent.EventCategoryToString(jobEventCategory),
                TimeZoneHelper.TimeZoneHelper.DateTimeNow(),
                listOfJob.ToArray(),
                DriverId,
                VehicleId,
                TrailerId,
                this.PlanningId,
                GetLastPositionDataToSend()
            };

            // The message is built as an ordered-data message that expects an acknowledgement. It
            // is then sent with SendMessageInMax using the _sendInMaxQuick setting.
            CompactMessenger.MessageClasses.OrderedData job = GetAckOrderedDataMsg(
                    "JobEvent",
                    args,
                    254,
                    "JobEvent"
                );

            CompactConnectionManager.ConnectionMgr.GetConnectionMgr().SendMessageInMax(job, _sendInMaxQuick);
        }

        private object[] GetLastPositionDataToSend()
        {
            // Returns null when there is no usable position. Otherwise it returns satellite time,
            // latitude and longitude, in that order.
            object[] dataToSend = null;
            GPSPosition lastPosition = GetLastPosition();
            if (lastPosition != null)
            {
                dataToSend = new object[3];
                dataToSend[0] = lastPosition.DateTimeSat;
                dataToSend[1] = lastPosition.Point.Latitude;
                dataToSend[2] = lastPosition.Point.Longitude;
            }
            return dataToSend;
        }

        private GPSPosition GetLastPosition()
        {
            GPSPosition lastPosition = null;

            // A position is read only when GPS positions are enabled and the position manager is
            // connected. A fix at exactly 0,0 is treated as no fix.
            if (_gpsPosition && _posMgr.IsConnected())
            {
                lastPosition = _posMgr.GetLastPosition();

                // ignore a position at 0,0
                if (lastPosition != null && lastPosition.Point.Latitude == 0 && lastPosition.Point.Longitude == 0)
                {
                    lastPosition = null;
                }
            }
            return lastPosition;
        }

        protected virtual void OnPlanningRead()
        {
            Logger.In();
        }

        protected virtual void OnNewPlanningReceived()
        {
            Logger.In();
            Logger.Out();
        }

        #endregion

        #region FillListBoxTask

        protected void FillListBoxTask()
        {
            Logger.In();

            // The index -1 is not used by Refresh. Only Delete requires a real index.
            FillListBoxTask(MainFormBase.Action.Refresh, -1);

            Logger.Out();
        }

        protected void FillListBoxTask(MainFormBase.Action action, int index)
        {
            Logger.In();

            ListBox2Derived lbPlanning = _this.GetListBoxPlanning();
            VScrollBar vSBPlanning = _this.GetVScrollBarPlanning();

            switch (action)
            {
                case MainFormBase.Action.Refresh:
                    // The wait notification stays up while the jobs are reloaded from JobMgr, the
                    // list is rebuilt and the OnInitPlanningList hook runs, in that order.
                    base.ShowNotifWait();

                    // CASE OF REFRESH
                    Logger.DebugLocal("Action.Refresh : BEFORE " + this.GetStringPlanningJobId() + " lbPlanning.Items.Count : " + lbPlanning.Items.Count);
                    InitPlannedJobs();
                    InitPlanningList();
                    _this.OnInitPlanningList();

                    base.HideNotifWait();

                    break;

                case Action.Delete:
                    Logger.DebugLocal("FillListBoxTask(Action.Delete)");
                    // Delete needs the row to remove, so -1 is rejected with an exception.
                    if (index == -1)
                    {
                        throw new System.ApplicationException("FillListBoxTask('DELETE') must specify the deleted job index (cannot be -1!)");
                    }
                    else
                    {
                        RemovePlanningEltAt(index);
                        Logger.DebugLocal("Job at index " + index + " removed !, PlannedJobs.Count : " + PlannedJobs.Count + ", lbPlanning.Items.Count : " + lbPlanning.Items.Count);

                        // Removing a row shifts the indexes after it, so the selection is cleared.
                        // The scrollbar then returns to _scrollbarValue, which PlanningClick saved
                        // before the details screen opened.
                        lbPlanning.SelectedIndex = -1;
                        ResetSelectedJob();

                        lbPlanning.Invalidate();
                        ListBoxHelper.ScrollbarManagement(lbPlanning, vSBPlanning, _scrollbarValue);
                        base.Refresh();
                    }

                    break;

                default:
                    // Any action other than Refresh or Delete is logged as an error and otherwise
                    // ignored.
                    Logger.Error("FillListBoxTask() : the action '" + action + "' is not yet implemented. No action will be taken.");
                    break;
            }

            Logger.Out();
        }

        protected void InitPlannedJobs()
        {
            Logger.In();

            // _showExecutedJobs decides whether jobs that are already executed are loaded into
            // PlannedJobs.
            JobMgr.InitPlannedJobs(_showExecutedJobs);
        }

        protected virtual void InitPlanningList()
        {
            Logger.In();

            // is there a job with an opening hours?
            if (JobsInPlanningHaveOpeningHours())
            {
                InitPlanningList(true);
            }
            else
            {
                InitPlanningList(false);
            }

            Logger.Out();
        }
        #endregion
    }
}
