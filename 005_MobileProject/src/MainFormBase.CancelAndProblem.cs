/*
 * Handles the main form's planning list, planning details, planned-job cancellation, driving
 * cancellation and problem screens. Most screens follow the same cycle: an Init method resets
 * controls and the stored selection, a Click method copies the chosen row from a backing list into
 * a selected-element field, a Done method validates that choice and confirms it through a
 * ShowYesNoMsg callback, and an Abort method plays a sound and navigates away. Controls are
 * fetched through _this getters rather than held as fields. The _isBack flag, set by some Abort
 * methods, tells init code such as InitDetailsPlanning and InitProblem to skip its reset when a
 * screen is re-entered. Virtual hooks return neutral defaults here so derived forms can add custom
 * behaviour.
 */
using System;
using System.Linq;
using System.Threading;
using CompactConnectionManager;
using CompactDatabaseManager;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CompactZipper;
using JobLibFramework;
using LicenseManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation.Services;
using System.Drawing;
using TimeZoneHelper;
using System.Windows.Forms;

namespace MobileProject
{
    public partial class MainFormBase : InvokableForm,
        IUpdatable,
        IConnectable,
        ISynchronizable,
        ILoggable,
        IGeofencingable,
        IJob,
        IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>,
        IModulable,
        ModuleBase.IUser,
        IInvokableForm,
        IInvokable,
        ITranslatable,
        ISignatureDetailsUser,
        IDisposable,
        IMobileListManager,
        IParametersProvider,
        ICurrentJobProvider,
        INavigationProvider,
        ISynchroContainer,
        IPhoneManager,
        IUrlOpener,
        LicenseManager.IMainForm
    {
        #region Business logic

        /// <summary>
        /// Rebuilds the planning rows from PlannedJobs; BeginUpdate and EndUpdate bracket the item
        /// changes so the list box redraws once rather than once per added item.
        /// </summary>
        protected virtual void InitPlanningList(bool showOpeningHours)
        {
            Logger.In();

            var listBox = _this.GetListBoxPlanning();
            var vscrollbar = _this.GetVScrollBarPlanning();

            listBox.BeginUpdate();

            listBox.Items.Clear();

            // Records the requested second-line mode in _PlanningClockClicked; the fallback text
            // below uses opening hours when true and the city when false.
            _PlanningClockClicked = showOpeningHours;

            // The query is deferred, so PlannedJobs is only enumerated inside the lock below,
            // while SyncRoot is held.
            var linq = from job in PlannedJobs select job;

            // Code that also locks this SyncRoot cannot change PlannedJobs while it is being
            // enumerated here.
            using (ThreadLock.Lock(PlannedJobs.SyncRoot))
            {
                foreach (var job in linq)
                {
                    ListItemDerived item;
                    try
                    {
                        // Normal path: the row is built from the job's XML and drawn in white.
                        item = new ListItemDerived(GetJobXml(job))
                        {
                            TextColor = Color.White
                        };
                    }
                    catch (Exception ex)
                    {
                        // If building from XML throws, the error is logged and a plain-text row is
                        // built instead, so every job still gets a row.
                        Logger.Debug("Init job list item error : " + ex);

                        // When the address is null or empty, only CustomerId is shown; otherwise
                        // the text is the name, " <BR/> ", then opening hours or city, each cut to
                        // _defaultNumberCharactersToDisplay characters. Example with a limit of
                        // 10: name "Warehouse North" and city "Lyon" give "Warehouse  <BR/> Lyon".
                        var itemText = (job.Address == null || job.Address.IsEmpty ? job.CustomerId : (job.Address.Name.Length <= _defaultNumberCharactersToDisplay ? job.Address.Name : job.Address.Name.Substring(0, _defaultNumberCharactersToDisplay)) + " <BR/> " + (showOpeningHours ? (job.OpeningHours.Length <= _defaultNumberCharactersToDisplay ? job.OpeningHours : job.OpeningHours.Substring(0, _defaultNumberCharactersToDisplay)) : (job.Address.City.Length <= _defaultNumberCharactersToDisplay ? job.Address.City : job.Address.City.Substring(0, _defaultNumberCharactersToDisplay))));
                        // A leading space is prepended to the fallback text before the item is
                        // created.
                        item = new ListItemDerived(" " + itemText);
                    }

                    listBox.Items.Add(item);
                }
            }

            // Ends the update started before the loop; the list box repaints here with its final
            // item count.
            listBox.EndUpdate();

            Logger.DebugLocal("Action.Refresh : AFTER " + GetStringPlanningJobId() + " lbPlanning.Items.Count : " + listBox.Items.Count);
            // Scrollbar management runs only after the item count is final, so it works from the
            // complete list.
            ListBoxHelper.ScrollbarManagement(listBox, vscrollbar);

            Logger.Out();
        }

        protected void AbortPlanning()
        {
            // Leaves the planning screen for the menu after the usual click sound.
            Logger.In();

            PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            _this.GoToMenu();

            Logger.Out();
        }

        protected void OnPlanningDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            // Delegates all painting to the virtual hook; the base hook only logs, so rows get no
            // custom drawing unless a derived form overrides it.
            Logger.In();

            OnCustomPlanningDrawItem(sender, e);
        }

        protected virtual void OnCustomPlanningDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            Logger.In();
        }

        protected virtual bool GetPlanningBackgroundColor(JobBase job, ref Color backgroundColor)
        {
            // Checks run in priority order and the first match wins: executed jobs are DarkGray,
            // the current job DarkGoldenrod, and load or unload jobs Black. A job that is both
            // executed and current therefore gets DarkGray. A false return leaves backgroundColor
            // unchanged.
            Logger.In();

            if (job.Executed)
            {
                backgroundColor = Color.DarkGray;
                return true;
            }

            if (job.Id == CurrentJobBase.Id)
            {
                backgroundColor = Color.DarkGoldenrod;
                return true;
            }

            if (_this.IsLoadJob(job))
            {
                backgroundColor = Color.Black;
                return true;
            }

            if (_this.IsUnloadJob(job))
            {
                backgroundColor = Color.Black;
                return true;
            }

            return false;
        }

        protected void InitDetailsPlanning()
        {
            // Instruction button visibility is set and the custom init runs before the _isBack
            // check, so both happen even when returning to this screen.
            Logger.In();

            SetTitle("DetailsPlanning");

            var instructionsButton = _this.GetDetailsPlanningInstructionsButton();
            instructionsButton.Visible = !string.IsNullOrEmpty(GetJobInstructions());

            _this.InitCustomDetailsPlanning();

            // On a back navigation the ADR display and the executed-job button hiding below are
            // skipped.
            if (_isBack)
            {
                return;
            }

            // Load jobs show ADR only, unload jobs show ADR or refund, and any other job asks the
            // hook, which may also supply the refund flag.
            if (SelectedJobIsLoadJob())
            {
                DisplayADR(playSound: true);
            }
            else if (SelectedJobIsUnloadJob())
            {
                DisplayADROrRefund(playSound: true);
            }
            else if (CallDisplayADROrRefundForCustomJob(out var refund))
            {
                DisplayADROrRefund(refund, playSound: true);
            }

            // An executed job can be neither started again nor cancelled from this screen, so its
            // forward and cancel buttons are hidden.
            if (SelectedJobBase.Executed)
            {
                PictureBox buttonFwd = _this.GetDetailsPlanningFwdButton();
                PictureBox buttonCancelJob = _this.GetDetailsPlanningCancelJobButton();

                buttonFwd.Visible = false;
                buttonCancelJob.Visible = false;
            }
        }

        protected virtual bool CallDisplayADROrRefundForCustomJob(out bool refund)
        {
            // The default hook triggers no display and reports no refund.
            Logger.In();

            refund = false;
            return false;
        }
        protected void DetailsPlanningDone()
        {
            // Decides whether a question is needed before acting: it asks a question when one
            // applies and passes the answer to the two-argument overload. Otherwise it calls the
            // overload directly with DialogResult.None for both answers. The overload re-evaluates
            // the same conditions to pick the matching branch.
            Logger.In();

            // This branch is taken when Undefined is false or BadState is set; the else branches
            // only handle starting a job.
            if (Undefined == false || BadState)
            {
                if (!HasSuspendedJob && _this.IsResting())
                {
                    // On valide la phase courante s'il s'agit d'un temps de repos et qu'il n'y a pas de mission intérimaire suspendue
                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                    // The rest confirmation answer goes in the first argument; the wrong-order
                    // answer is None here.
                    ShowYesNoMsg("confirmFinishRest", CompactUtilities.SoundManager.Sound.WarningPopup, (returnedMsg) =>
                    {
                        DetailsPlanningDone(returnedMsg, System.Windows.Forms.DialogResult.None);
                    });
                }
                else
                {
                    DetailsPlanningDone(System.Windows.Forms.DialogResult.None, System.Windows.Forms.DialogResult.None);
                }
            }
            else if (JobMgrConfig.PlanningWrongOrderEnabled == false || SelectedJobIsNextJobToExecute())
            {
                DetailsPlanningDone(System.Windows.Forms.DialogResult.None, System.Windows.Forms.DialogResult.None);
            }
            else
            {
                // Starting a job that is not next while wrong-order checking is enabled needs a
                // confirmation; its answer goes in the second argument.
                ShowYesNoMsg("yesNoStartNotFirstJob", CompactUtilities.SoundManager.Sound.WarningPopup, (returnedMsg) =>
                {
                    DetailsPlanningDone(System.Windows.Forms.DialogResult.None, returnedMsg);
                });
            }

            Logger.Out();
        }


        protected void DetailsPlanningDone(System.Windows.Forms.DialogResult confirmFinishRestResult, System.Windows.Forms.DialogResult yesNoStartNotFirstJobResult)
        {
            // SetLastAction runs first, before any branch, including when the user answered No.
            Logger.In();

            SetLastAction();

            // Conditions are re-evaluated when the dialog callback runs, so they reflect the state
            // at the time of the answer.
            if (Undefined == false || BadState)
            {
                if (!HasSuspendedJob && _this.IsResting())
                {
                    // On valide la phase courante s'il s'agit d'un temps de repos et qu'il n'y a pas de mission intérimaire suspendue
                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);

                    // Only an explicit Yes finishes the rest phase through FinishPhase(false); No
                    // or None just plays a sound.
                    if (confirmFinishRestResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                        FinishPhase(false);
                    }
                    else
                    {
                        PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                    }
                }
                else if ((CurrentJobBase.Id == SelectedJobBase.Id) || (HasSuspendedJob && LastSuspendedJobBase.Id == SelectedJobBase.Id && BadState))
                {
                    // Selecting the current job, or the last suspended job while BadState is set,
                    // resumes that task instead of starting another.
                    GoToCurrentTask();
                }
                else if (CurrentJobBase.CurrentPhase.CanBeInterrupted == false)
                {
                    ShowConfirmMsg("PhaseCantBeInterrupted", CompactUtilities.SoundManager.Sound.WarningPopup);
                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                }
                else
                {
                    ShowConfirmMsg("CantStartLoadingOrUnloading", CompactUtilities.SoundManager.Sound.WarningPopup);
                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                }
            }
            else if (JobMgrConfig.PlanningWrongOrderEnabled && !SelectedJobIsNextJobToExecute())
            {
                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);

                // Only Yes leads to the wrong-order screen; any other answer leaves the user on
                // the details screen.
                if (yesNoStartNotFirstJobResult == System.Windows.Forms.DialogResult.Yes)
                {
                    _this.GoToPlanningWrongOrderScreen();
                }
            }
            else
            {
                // Reached when the selected job is next in order or wrong-order checking is
                // disabled, so the job is launched without a question.
                LaunchSelectedPlannedJob();
            }

            Logger.Out();
        }

        protected void AbortDetailsPlanning()
        {
            Logger.In();

            PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            // _isBack is set before navigating so the re-entered screen's init can skip its reset.
            _isBack = true;
            _this.GoToPlanningScreen();
        }

        protected void DoCancelPlannedJob(bool playSound)
        {
            // Allows the caller to suppress the click sound before cancelling the planned job.
            Logger.In();

            if (playSound)
            {
                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            }
            CancelPlannedJob();

            Logger.Out();
        }
        #region Cancel Planned Job

        protected void InitCancelPlannedJob()
        {
            // Clears the description and replaces the stored selection with a new
            // MobileListElement, so CancelPlannedJobDone treats nothing as chosen until a row is
            // clicked; this method does not fill the list itself.
            Logger.In();

            var listBox = _this.GetListBoxCancelPlannedJob();
            var vscrollbar = _this.GetVScrollBarCancelPlannedJob();
            var description = _this.GetTextBoxCancelPlannedJobDescription();

            SetTitle("CancelJob");
            description.Text = string.Empty;
            ListBoxHelper.ScrollbarManagement(listBox, vscrollbar);
            _selectedCancelPlannedJobElt = new MobileListElement();
            listBox.SelectedIndex = -1;

            Logger.Out();
        }

        protected void CancelPlannedJobClick()
        {
            Logger.In();

            var listBox = _this.GetListBoxCancelPlannedJob();

            // The index is checked against _cancelPlannedJobList, the list that backs the rows; an
            // invalid index resets both the stored element and the visible selection.
            if (listBox.SelectedIndex > -1 && listBox.SelectedIndex < _cancelPlannedJobList.Count)
            {
                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                _selectedCancelPlannedJobElt = _cancelPlannedJobList[listBox.SelectedIndex];
            }
            else
            {
                _selectedCancelPlannedJobElt = new MobileListElement();
                listBox.SelectedIndex = -1;
            }

            Logger.Out();
        }

        protected void CancelPlannedJobDone()
        {
            Logger.In();

            var description = _this.GetTextBoxCancelPlannedJobDescription();

            // An element whose Code equals string.Empty counts as no reason chosen and leads to
            // the ChooseReason message.
            if (_selectedCancelPlannedJobElt.Code != string.Empty)
            {
                // Reasons flagged NeedDescription cannot be confirmed with an empty description
                // box.
                if (_selectedCancelPlannedJobElt.NeedDescription && description.Text == string.Empty)
                {
                    ShowConfirmMsg("EnterCancelReason", CompactUtilities.SoundManager.Sound.WarningPopup);

                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                }
                else
                {
                    ShowYesNoMsg("CancelPlannedJob", CompactUtilities.SoundManager.Sound.WarningPopup, (returnedMsg) =>
                    {
                        if (returnedMsg == System.Windows.Forms.DialogResult.Yes)
                        {
                            // The cancellation date is captured as soon as Yes is given, before
                            // the custom hook, so it is set whichever path handles the
                            // cancellation.
                            _cancelPlannedJobDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();

                            // A true return means the derived form handled the cancellation and
                            // the default flow below is skipped.
                            if (!CustomCancelPlannedJobDone())
                            {
                                ShowWaiting("CancelPlannedJobDone");
                                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);

                                // The 500 ms wait runs on a pool thread so the UI thread stays
                                // free meanwhile; CancelSelectedJob and then HideWaiting run on
                                // the main thread, in that order.
                                ThreadPool.QueueUserWorkItem((c) =>
                                {
                                    Thread.Sleep(500);
                                    Utility.BeginInvokeOnMainThread(() =>
                                    {
                                        CancelSelectedJob();
                                        HideWaiting("CancelPlannedJobDone");
                                    });
                                });
                            }
                        }
                        else
                        {
                            PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                        }
                    });
                }
            }
            else
            {
                ShowConfirmMsg("ChooseReason", CompactUtilities.SoundManager.Sound.WarningPopup);

                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            }
        }

        protected virtual bool CustomCancelPlannedJobDone()
        {
            // The default hook handles nothing and returns false, so the base cancellation flow
            // runs.
            Logger.In();
            
            return false;
        }

        protected void AbortCancelPlannedJob()
        {
            // Goes back through ActionManager with Command.BACK instead of navigating to a fixed
            // screen.
            Logger.In();

            PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            ActionManager(Command.BACK);

            Logger.Out();
        }

        protected void OnCancelPlannedJobDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            // Rows are drawn in the standard way, without the anomaly colour callback used by the
            // driving and problem lists.
            Logger.In();

            ListBoxHelper.StandardDrawItem(_this.GetListBoxCancelPlannedJob(), e);
        }
        #endregion

        #region Cancel Driving

        /// <summary>
        /// Initialize the cancel driving screen
        /// </summary>
        protected void InitCancelDriving()
        {
            // Resets the stored cancellation code, reason and date, clears the selection and
            // disables the reason box until a reason that needs a description is chosen; the
            // custom init runs last so it sees the reset state.
            Logger.In();

            var listBox = _this.GetListBoxCancelDriving();
            var vscrollbar = _this.GetVScrollBarCancelDriving();
            var textbox = _this.GetTextBoxCancelDrivingOther();

            SetTitle("Cancel Driving");
            ClearDrivingCanceledInfo();

            ListBoxHelper.ScrollbarManagement(listBox, vscrollbar);
            _selectedCancelDrivingElt = new MobileListElement();
            listBox.SelectedIndex = -1;

            textbox.Enabled = false;
            textbox.Text = string.Empty;

            _this.InitCustomCancelDriving();

            Logger.Out();
        }

        /// <summary>
        /// Executed when user clicked on the cancel driving list, selected cancel driving element is stored.
        /// </summary>
        protected void CancelDrivingClick()
        {
            Logger.In();

            var listBox = _this.GetListBoxCancelDriving();
            var textbox = _this.GetTextBoxCancelDrivingOther();

            // The index is bounded by listBox.Items.Count and then used to read
            // _cancelDrivingList.
            if (listBox.SelectedIndex > -1 && listBox.SelectedIndex < listBox.Items.Count)
            {
                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                _selectedCancelDrivingElt = _cancelDrivingList[listBox.SelectedIndex];
                // The free-text box is enabled only for reasons flagged NeedDescription, and it is
                // cleared on every new selection.
                textbox.Enabled = _selectedCancelDrivingElt.NeedDescription;
                textbox.Text = string.Empty;

                _this.OnCustomCancelDrivingClick();
            }
            else
            {
                _selectedCancelDrivingElt = new MobileListElement();
                listBox.SelectedIndex = -1;
            }

            Logger.Out();
        }

        /// <summary>
        /// This method is called when the user clicked on the validate button for cancelling driving.
        /// A dialog is displayed for asking user to confirm that he wants to cancel driving.
        /// </summary>
        protected void CancelDrivingDone()
        {
            // Validation order: a missing reason is reported first, then a missing description;
            // only a complete choice fills the stored fields.
            Logger.In();

            var textbox = _this.GetTextBoxCancelDrivingOther();

            // A selected element with Id -1 counts as no reason chosen.
            if (_selectedCancelDrivingElt.Id == -1)
            {
                ShowConfirmMsg("ChooseReasonCancelDrivingReason", CompactUtilities.SoundManager.Sound.WarningPopup);

                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);

            }
            else if (_selectedCancelDrivingElt.NeedDescription && textbox.Text == string.Empty)
            {
                ShowConfirmMsg("msgEnterReason", CompactUtilities.SoundManager.Sound.WarningPopup);

                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            }

            else
            {
                // The reason text is first taken from the box, the code is always the fixed
                // "99999", and the date is captured now.
                _drivingCanceledReason = textbox.Text;
                _drivingCanceledReasonCode = "99999";
                _drivingCanceledDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();

                // For reasons that do not need a description, the box text is replaced by the
                // translation of the element Code; for example, a reason with Code "X" stores
                // Translate("X") whatever the box holds.
                if (_selectedCancelDrivingElt.NeedDescription == false)
                {
                    _drivingCanceledReason = Translate(_selectedCancelDrivingElt.Code);
                }

                this.CancelDriving();
            }

            Logger.Out();
        }

        /// <summary>
        /// Tries to cancel driving (and possibly cancel a job)
        /// </summary>
        private void CancelDriving()
        {
            // Nothing is aborted until the user confirms; on Yes, AbortJob receives the stored
            // code and reason, but only when Undefined is false. On Yes while Undefined is true,
            // only the sound plays.
            Logger.In();

            ShowYesNoMsg("CancelDriving", CompactUtilities.SoundManager.Sound.WarningPopup, (returnedMsg) =>
            {
                if (returnedMsg == System.Windows.Forms.DialogResult.Yes)
                {
                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);

                    if (!Undefined)
                    {
                        AbortJob(_drivingCanceledReasonCode, _drivingCanceledReason);
                    }
                }
                else
                {
                    PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                }
            });

            Logger.Out();
        }

        /// <summary>
        /// Exits the cancel driving screen
        /// </summary>
        protected void AbortCancelDriving()
        {
            // Sets _isBack before returning to the driving screen so that screen can tell a back
            // navigation from a fresh entry.
            Logger.In();

            PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
            _isBack = true;
            _this.GoToDrivingScreen();

            Logger.Out();
        }
        protected void OnCancelDrivingDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            Logger.In();

            // Each row gets its colour from GetAnomalyColor for the element behind it.
            ListBoxHelper.StandardDrawItem(_this.GetListBoxCancelDriving(), e, new CompactUtilities.ListBoxHelper.GetItemColor(GetAnomalyColor));

            Logger.Out();
        }

        private void ClearDrivingCanceledInfo()
        {
            // DateTime.MinValue stands for no cancellation date while the code and reason are
            // empty.
            Logger.In();

            _drivingCanceledReasonCode = string.Empty;
            _drivingCanceledReason = string.Empty;
            _drivingCanceledDate = DateTime.MinValue;
        }

        #endregion

        #region problem

        /// <summary>
        /// Initialize the Problem Screen
        /// </summary>
        protected void InitProblem()
        {
            Logger.In();

            var listBox = _this.GetListBoxProblem();
            var vscrollbar = _this.GetVScrollBarProblem();
            var descriptionControl = _this.GetTextBoxProblem();

            SetTitle("Problem");

            // Controls and selection are reset only on a fresh entry; after a back navigation the
            // previous choice and text are kept. InitCustomProblem runs in both cases.
            if (!_isBack)
            {
                descriptionControl.Enabled = false;
                descriptionControl.Text = string.Empty;
                InitProblemLabel();
                ListBoxHelper.ScrollbarManagement(listBox, vscrollbar);
                _selectedProblemElt = new MobileListElement();
                listBox.SelectedIndex = -1;
            }

            _this.InitCustomProblem();
        }

        /// <summary>
        /// Initialize the label of problem based on the context.
        /// </summary>
        private void InitProblemLabel()
        {
            Logger.In();
            // The label text is the translation of the key chosen by GetProblemTitleKey.
            _this.GetLabelProblem().Text = Translate(GetProblemTitleKey());

            Logger.Out();
        }

        /// <summary>
        /// Returns the translation key based on the fact that the job is a load or unload or other job.
        /// </summary>
        /// <returns></returns>
        protected string GetProblemTitleKey()
        {
            // A job that is both a load and an unload job gets the loading key, because the load
            // check runs first.
            Logger.In();

            string translationKey = "lProblem"; //Default

            if (CurrentJobIsLoadJob())
            {
                translationKey = "lProblemLoading";
            }
            else if (CurrentJobIsUnloadJob())
            {
                translationKey = "lProblemUnloading";
            }

            return translationKey;
        }

        /// <summary>
        /// Executed when a problem is clicked, the selected element is stored in _selectedProblemElt
        /// </summary>
        protected void ProblemListClick()
        {
            Logger.In();

            var listBox = _this.GetListBoxProblem();
            var descriptionControl = _this.GetTextBoxProblem();

            // Same selection pattern as the driving list: the backing element comes from
            // _problemList, and the description box is enabled only when the reason needs one.
            if (listBox.SelectedIndex > -1 && listBox.SelectedIndex < listBox.Items.Count)
            {
                PlaySound(CompactUtilities.SoundManager.Sound.ListEventPopup);
                _selectedProblemElt = _problemList[listBox.SelectedIndex];
                descriptionControl.Enabled = _selectedProblemElt.NeedDescription;
                descriptionControl.Text = string.Empty;

                _this.OnCustomProblemClick();
            }
            else
            {
                _selectedProblemElt = new MobileListElement();
                listBox.SelectedIndex = -1;
            }

            Logger.Out();
        }

        protected void OnProblemDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            Logger.In();

            // Colours problem rows with the same blocking and non-blocking scheme as the cancel
            // driving list.
            ListBoxHelper.StandardDrawItem(_this.GetListBoxProblem(), e, new CompactUtilities.ListBoxHelper.GetItemColor(GetAnomalyColor));

            Logger.Out();
        }

        /// <summary>
        /// Returns the appropriate color to the given mobilelistelement, based on the property Param1
        /// </summary>
        /// <param name="mle"></param>
        /// <returns></returns>
        protected Color GetAnomalyColor(MobileListElement mle)
        {
            // A null element falls back to white, Param1 true picks the non-blocking colour and
            // false the blocking colour.
            Logger.In();

            if (mle != null)
            {
                if (mle.Param1)
                {
                    return _nonBlockingAnomalyColor;
                }

                return _blockingAnomalyColor;
            }

            return Color.White;
        }

        /// <summary>
        /// Quit the Problem Screen without declaring the anomaly.
        /// </summary>
        protected void AbortProblem()
        {
            Logger.In();
            // The parameterless version always asks for confirmation and passes no callback.
            AbortProblem(true, null);

            Logger.Out();
        }

        /// <summary>
        /// Quit the Problem Screen without declaring the anomaly.
        /// </summary>
        protected void AbortProblem(bool askConfirmation, System.Action<bool> callback)
        {
            Logger.In();
            // All exit handling, including the confirmation and the callback, is left to
            // OnAbortProblem.
            OnAbortProblem(askConfirmation, callback);

            Logger.Out();
        }

        /// <summary>
        /// Called when the user click on the validate button of the problem screen.
        /// The problem is manage as an anomaly
        /// </summary>
        protected void ProblemDone()
        {
            Logger.In();

            var descriptionControl = _this.GetTextBoxProblem();

            // The stored element and the description text are passed as a JOB_PROBLEM_ANOMALY;
            // this method itself checks neither the selection nor the description.
            ManageProblem(_selectedProblemElt, descriptionControl.Text, AnomalyType.JOB_PROBLEM_ANOMALY);

            Logger.Out();
        }

        #endregion

        #endregion
    }
}
