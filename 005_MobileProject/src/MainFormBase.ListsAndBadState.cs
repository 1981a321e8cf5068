/*
 * Fills the form's list boxes and currency combo box from cached mobile lists, restores job state
 * at application start and after recovery, and compares GPS position with the current job phase to
 * detect and handle a "bad state". ManageBadState runs _timeWatcherUndefined while the reported
 * position contradicts what the current phase allows. Once JobMgrConfig.MaxUndefinedTime seconds
 * have passed, it creates a zero-length undefined job, sends a matching begin/end bad-state pair,
 * or launches an undefined job backdated by the elapsed time. InitJobManagerApplicationStarted and
 * JobManagerRecoverState choose the screen from the login state, the recovered jobs and BadState.
 * Sleeping-mode and inactivity helpers drive power, volume and the inactivity watcher, and
 * protected virtual hooks that return false or do nothing let a subclass replace or extend single
 * steps.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using JobLib;
using OpenNETCF.Windows.Forms;
using XPFCore;
using CompactConnectionManager;
using CompactFormManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactModuleManager;
using CompactMessenger;
using CompactPositionManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactUpdateManager;
using CompactGPSManager;
using CompactTranslationManager;
using CompactUtilities;
using LicenseManager;
using JsonLib;
using CrossPlatformModule.Utils.JsApi;
using TimeZoneHelper;
using ListBox2Derived = OpenNETCF.Windows.Forms.ListBox2Derived;
using Application = Xamarin.Forms.Application;
using View = Xamarin.Forms.View;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, 
		                     IGeofencingable, IJob, IMessengerable<JavascriptApi>
	{
		private void FillListBoxCancelDriving()
		{
			Logger.In();
			var lb = _this.GetListBoxCancelDriving();
			var vs = _this.GetVScrollBarCancelDriving();

			// Uses FillListBox, which formats each element through
			// GetTranslatedMobileListElementCodeForListBox, rather than the standard fill used by
			// most other lists here.
			FillListBox(lb, vs, _cancelDrivingList);

			if (_this.IsOnCancelDrivingScreen())
				_selectedCancelDrivingElt = new MobileListElement(); //prevent selection being kept between entry in screen :
																	 // prevent cancel navigation to say that nothing is selected
			Logger.Out();
		}

		private void FillListBoxCancelPlannedJob()
		{
			Logger.In();
			var lb = _this.GetListBoxCancelPlannedJob();
			var vs = _this.GetVScrollBarCancelPlannedJob();

			// The custom hook gets the first chance; a true return skips the standard fill, so an
			// override that returns true must fill the box itself.
			if (!CustomFillListBoxCancelPlannedJob(lb, vs, _cancelPlannedJobList))
				StandardFillListBox(lb, vs, _cancelPlannedJobList);

			if (_this.IsOnCancelPlannedJobScreen())
				_selectedCancelPlannedJobElt = new MobileListElement();
		}

		/// <summary>
		/// Returns false, so by default the cancel-planned-job list is always filled by
		/// StandardFillListBox.
		/// </summary>
		protected virtual bool CustomFillListBoxCancelPlannedJob(ListBox2Derived lb, VScrollBar vs, MobileList list)
		{
			Logger.In();
			return false;
		}

		private void FillListBoxTankingUpOrganization()
		{
			Logger.In();
			var lb = _this.GetListBoxTankingUpOrganization();
			var vs = _this.GetVScrollBarTankingUpOrganization();
			StandardFillListBox(lb, vs, _tankUpOrganizationList);
			if (_this.IsOnTankingUpScreen())
				_selectedTankUpOrganizationsElt = new MobileListElement();

            Logger.Out();
		}

		private void FillListBoxParking()
		{
			Logger.In();
			// When parking is disabled neither the list box nor the selection is touched, so
			// earlier content stays as it was.
			if (JobMgrConfig.ParkingEnabled)
			{
				// lbParking and vsParking are fields of this form, whereas the other lists obtain
				// their controls through _this getters.
				StandardFillListBox(lbParking, vsParking, _parkingList);
				if (IsOnParkingScreen())
					_selectedParkingElt = new MobileListElement();
			}
            Logger.Out();
		}

		private void FillListBoxPartialAnomaly()
		{
			Logger.In();
			var lb = _this.GetListBoxPartialAnomaly();
			var vs = _this.GetVScrollBarPartialAnomaly();
			FillListBox(lb, vs, _partialAnomalyList);
			if (_this.IsOnPartialAnomalyScreen())
				_selectedPartialAnomalyElt = new MobileListElement();
            Logger.Out();
		}

		private void FillListBoxMethodsToPay()
		{
			Logger.In();
			// With payment disabled the methods-to-pay box is left untouched.
			if (JobMgrConfig.PaymentEnabled)
			{
				var lb = _this.GetListBoxMethodsToPay();
				var vs = _this.GetVScrollBarMethodsToPay();
				StandardFillListBox(lb, vs, _methodsToPayList);
			}
            Logger.Out();
		}

		private void FillListBoxCurrency()
		{
			Logger.In();
			if (JobMgrConfig.PaymentEnabled)
			{
				var cb = _this.GetComboBoxCurrency();

				cb.Items.Clear();
				foreach (MobileListElement elt in _currencyList)
					cb.Items.Add(" " + Translate(elt.Code));

				// Selects the first currency when any exist; an empty list sets -1 so no stale
				// index survives the Clear.
				if (cb.Items.Count > 0)
					cb.SelectedIndex = 0;
				else
					cb.SelectedIndex = -1;
			}
            Logger.Out();
		}

		private void FillListBoxParcelAnomaly()
		{
			Logger.In();
			var lb = _this.GetListBoxParcelAnomaly();
			var vs = _this.GetVScrollBarParcelAnomaly();

			// This fill checks its controls for null; if either getter returns null, nothing is
			// filled and the selection is not reset.
			if (lb != null && vs != null)
			{
				StandardFillListBox(lb, vs, _parcelAnomalyList);

				if(_this.IsOnParcelAnomalyScreen())
					_selectedParcelAnomalyElt = new MobileListElement();
			}
			Logger.Out();
		}

		/// <summary>
		/// Passes this form's Translate method to ListBoxHelper together with the controls and the
		/// list.
		/// </summary>
		protected void StandardFillListBox(ListBox2Derived lb, VScrollBar vs, MobileList list)
		{
			Logger.In();
			ListBoxHelper.StandardFillListBox(Translate, lb, vs, list);
            Logger.Out();
		}

		protected void StandardFillListBoxWithCode(ListBox2Derived lb, VScrollBar vs, MobileList list)
		{
			Logger.In();

			ListBoxHelper.StandardFillListBoxWithCode(Translate, lb, vs, list);
            Logger.Out();
		}

		/// <summary>
		/// Unlike StandardFillListBox, supplies GetTranslatedMobileListElementCodeForListBox as the
		/// per-element text function, with null as the last argument.
		/// </summary>
		protected void FillListBox(ListBox2Derived lb, VScrollBar vs, MobileList list)
		{
			Logger.In();

			ListBoxHelper.FillListBox(lb, vs, list, GetTranslatedMobileListElementCodeForListBox, null);
		}

		private void InitJobManagerApplicationStarted(bool atStart)
		{
			Logger.In();

			// Without a login, the form goes to the login screen with sleeping mode off, which
			// disables the volume timer and keeps the screen on.
			if (!IsLogged)
			{
				_this.GoToLoginScreen();
				ManageSleepingMode(false);
			}
			else
			{
				// A true return from the hook skips the whole standard start sequence, including
				// job recovery, timers, synchro and navigation.
				if (!CustomInitJobManagerApplicationStarted(atStart))
				{
					// CurrentDate is used only when its year is after 2010; for example a default
					// DateTime (year 1) or a 2009 value falls back to TimeZoneHelper's current
					// time.
					var now = CurrentDate.Year > 2010 ? CurrentDate : TimeZoneHelper.TimeZoneHelper.DateTimeNow();
					JobMgr.RecoverAndRestartJob(now);

					// Three cases: a defined job opens the job submodule, an undefined job with
					// BadState opens the bad-state screen, and an undefined job without BadState
					// gets the current state assigned.
					if (!Undefined)
					{
						Logger.Debug("InitJobManagerApplicationStarted - GoToJobSubmodule");
						_this.GoToJobSubmodule();
					}
					else if (Undefined && BadState)
					{
						_this.GoToBadStateScreen();                        
					}
					else
						AssignCurrentStateToUndefinedJob();

					_jobManagerGeneralTimerTickEnabled = true;
					StartInactivityTimer();
					ManageSleepingMode(IsSleepingMode());
					ManageSynchro(true);
					// Navigation runs after the timers and synchro are set up; GoToJobScreen picks
					// the menu or the job view from the same Undefined/BadState flags.
					GoToJobScreen();
				}
			}
		}

		protected virtual void ManageSynchro(bool loggedIn)
		{
			Logger.In();
		}

		protected virtual bool CustomInitJobManagerApplicationStarted(bool atStart)
		{
			Logger.In();

			return false;
		}

		protected void GoToJobScreen()
		{
			Logger.In();

			// Only an undefined job that is not a bad state leads to the menu; defined jobs and
			// bad-state undefined jobs open the job view.
			if (Undefined && !BadState)
			{
				_this.GoToMenu();
			}
			else
			{
				_this.GoToJob();
			}
            Logger.Out();
		}

		/// <summary>
		/// Called from JobManagerRecoverState when a bad state is recovered together with a
		/// suspended job; both reason collections are emptied before _this rebuilds them.
		/// </summary>
		private void InitReasonsLists()
		{
			Logger.In();
			_drivingJobs.Clear();
			_stoppedJobs.Clear();
			_this.InitDrivingJobs();
			_this.InitStoppedJobs();
		}

		private void JobManagerRecoverState(bool recovered)
		{
			Logger.In();
			Logger.Debug("RecoverStateDone");
			// Nothing happens unless recovery succeeded, and a true from
			// CustomJobManagerRecoverState replaces the whole default path.
			if (recovered && !CustomJobManagerRecoverState())
			{
				if (WasLogged)
				{
					Logger.Debug("Logged");

					RetrieveSelectedLoginEntity();
					// If retrieving the login entity leaves the user logged out, the hook runs,
					// the login is reset and the method returns before any list or job selection.
					if (!IsLogged)
					{
						OnWasLoggedButNotLoggedAnymoreAtRecoverState();
						ResetLogin();
						return;
					}

					FillListBoxTask();

					// A planned current job wins, then a planned last suspended job; otherwise
					// SelectedJobBase keeps its previous value.
					if (CurrentJobBase.IsPlanned)
						SelectedJobBase = CurrentJobBase;
					else if (LastSuspendedJobBase != null && LastSuspendedJobBase.IsPlanned)
						SelectedJobBase = LastSuspendedJobBase;

					if (SelectedJobBase != null && SelectedJobIsUnloadJob())
					{
						OnUnloadSelectedJobRecovered();
					}

					// BadState is kept only when a suspended job exists, and then the reason lists
					// are rebuilt; otherwise it is cleared.
					if (BadState && LastSuspendedJobBase != null)
						InitReasonsLists();
					else BadState = false;

					// The subclass hook runs last, after job selection and BadState have been
					// settled.
					JobManagerCustomRecoverState();
				}
			}
		}

		protected virtual void JobManagerCustomRecoverState()
		{
			Logger.In();
		}

		protected virtual void OnUnloadSelectedJobRecovered()
		{
			Logger.In();
		}

		protected virtual bool CustomJobManagerRecoverState()
		{
			Logger.In();

			return false;
		}

		private void ManageBadState()
		{
			Logger.In();

			// Read once so every check below uses the same value even if the field changes during
			// the call.
			var positionState = _currentPositionState;

			// UNKNOWN is neutral: a running watcher keeps counting and a stopped one is not
			// started.
			if (positionState == PositionMgr.PositionState.UNKNOWN)
			{
				if (_timeWatcherUndefined.Counting)
					CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "'UNKNOWN' GPS state (neutral) detected : continue counting");
				return;
			}

			// A stop is judged against STOPPED, a drive against DRIVING; the phase being
			// disallowed for what GPS reports is what makes the state bad.
			var isBadState = (positionState == PositionMgr.PositionState.STOPPED && !CurrentJobBase.CurrentPhase.IsAllowed(PhaseBase.State.STOPPED))
				|| (positionState == PositionMgr.PositionState.DRIVING && !CurrentJobBase.CurrentPhase.IsAllowed(PhaseBase.State.DRIVING));

			// Once the phase agrees with GPS the watcher is stopped, not reset, and no job or
			// event is produced.
			if (!isBadState)
			{
				if (_timeWatcherUndefined.Counting)
				{
					_timeWatcherUndefined.Stop();
					CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE,
											   "Back to right GPS state : '" + PositionMgr.PositionStateToString(positionState)
												+ "' => STOP counting");
				}
				return;
			}

			// Only the first detection starts the watcher and records in LastBadState which state
			// GPS reports, so repeated calls keep accumulating time.
			if (!_timeWatcherUndefined.Counting)
			{
				LastBadState = positionState == PositionMgr.PositionState.STOPPED
					? PhaseBase.State.STOPPED
					: PhaseBase.State.DRIVING;
				_timeWatcherUndefined.Start();

				CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE,
										   "Bad GPS state detected : '" + PositionMgr.PositionStateToString(positionState) + "' => START counting from -"
											+ _timeWatcherUndefined.InitialSeconds + " second(s)");
			}

			// Elapsed time is truncated to whole seconds; for example 59.9 s with MaxUndefinedTime
			// 60 gives 59 and returns until a later call.
			var elapsed = (uint)_timeWatcherUndefined.Elapsed.TotalSeconds;
			if (elapsed < JobMgrConfig.MaxUndefinedTime)
				return;

			CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE,
					"MAX undefined time (" + JobMgrConfig.MaxUndefinedTime + " second(s)) elapsed : "
					 + elapsed + " second(s)");

			// Driving during a planned stopped phase resets the watcher and starts then
			// immediately finishes an undefined job, giving the zero-second job named in the log.
			if (positionState == PositionMgr.PositionState.DRIVING && _this.IsPlannedStoppedPhase())
			{
				CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "CASE: Driving state + Planned stopped phase");
				_timeWatcherUndefined.Reset();
				JobMgr.StartUndefinedJob(true);
				JobMgr.FinishCurrentJob();
				CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "Undefined job of 0 second created");
				// The flag keeps dialogs from stacking: the first occurrence shows the message,
				// later ones only play the error sound until OK in ShowIncoherentStatusMsg clears
				// the flag.
				if (!_msgIncoherentStatusShowed)
				{
					_msgIncoherentStatusShowed = true;
					ShowIncoherentStatusMsg();
				}
				else
					PlaySound(SoundManager.Sound.ERROR);
				return;
			}

			if (HasSuspendedJob || CurrentJobBase.CurrentPhase.CanBeInterrupted == false)
			{
				// given in detailed specification : manual state takes precedence on BadState if a job
				// has been suspended by it and done for an undetermined time (and line suspended too => not treated),
				// or when the current job phase cannot be interrupted (ARTS 7751)
				CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE,
						"CASE: HasSuspendedJob or CurrentPhase cannot be interrupted" +
						" => BadState aborted");
				Logger.Debug("BadState but there is already an interrupted job => bad state not treated");
				_timeWatcherUndefined.Reset();

				// Begin and end are sent with the same timestamp, recording a zero-length bad
				// state without creating an undefined job.
				var now = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
				SendBeginBadState(now);
				SendEndBadState(now);

				var msgType = string.Empty;

				// isBadState can only be true for DRIVING or STOPPED, so one case always sets
				// msgType here.
				switch (positionState)
				{
					case PositionMgr.PositionState.DRIVING:
						msgType = "ShouldBeStoppedNoUndefined";
						break;
					case PositionMgr.PositionState.STOPPED:
						msgType = "ShouldBeDrivingNoUndefined";
						break;
				}

				if (!_msgBadStateShowed)
				{
					_msgBadStateShowed = true;
					ShowBadStateMsg(msgType);
				}
				else
					PlaySound(SoundManager.Sound.ERROR);
				return;
			}

			// Undefined job launched immediately
			CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "CASE: Launch undefined (BadState) job");

			// The elapsed seconds go to LaunchUndefinedJob, and the begin event uses the job's
			// first FromTo start date rather than the current time.
			if (JobMgr.LaunchUndefinedJob(elapsed))
			{
				CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "Undefined (BadState) job launched from -" + elapsed + "second(s)" +
														" => FROM=" + CurrentJobBase.CurrentPhase.CurrentFromTo.From.Date.ToString());

				SendBeginBadState(CurrentJobBase.FirstFromTo.From.Date);

				string msgType = string.Empty;

				switch (positionState)
				{
					case PositionMgr.PositionState.DRIVING:
						msgType = "ShouldBeStopped";
						break;
					case PositionMgr.PositionState.STOPPED:
						msgType = "ShouldBeDriving";
						break;
				}

				_this.GoToBadStateScreen();
				CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "GoToBadStateScreen");
				if (!_msgBadStateShowed)
				{
					_msgBadStateShowed = true;
					ShowBadStateMsg(msgType);
				}
				else
					PlaySound(SoundManager.Sound.ERROR);
			}
			else
			{
				// The watcher is left running, so a later call that still sees a bad state reaches
				// this launch again.
				Logger.Error("ManageBadState - _timeWatcherUndefined elapsed : problem LaunchJob(Undefined)");
			}
		}

		private void SendBeginBadState(DateTime beginDate)
		{
			Logger.In();
			SendApplicationEvent(new ApplicationEvent("BadState", beginDate));
			CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "SendBeginBadState application event : " + beginDate.ToString());
		}

        /// <summary>
        /// When the integrator script has a head fragment, the event is sent from the script
        /// through the SendAppEvent callback; otherwise a plain event without content is sent at
        /// once.
        /// </summary>
        protected void SendJsIntegratedAppEvent(string entityIdString)
        {
            var appEventType = "MANUAL_CHASSIS_INPUT";
            var js = _appEventIntegratorJsScript.GetHeadFragment();

            if (!String.IsNullOrWhiteSpace(js))
            {
                // init the js API object
                if (_appEventJsApi == null)
                {
                    // The hidden JS API is created on first use and reused on later calls, with
                    // both handlers registered again each time.
                    _appEventJsApi = InitHiddenJSApi("wbAppEventIntegrator");
                }

                // Copied into a local so GetJsonData reports the job that was suspended when this
                // method ran, even if LastSuspendedJobBase changes before the script calls back.
                var suspendedJob = LastSuspendedJobBase;
                // register "GetJsonData" callback
                _appEventJsApi.RegisterCallHandler("GetJsonData", args =>
                {
                    var o = new JSONObject();
                    o.Set("entityId", entityIdString);
                    o.Set("suspendedJobXmlContent", suspendedJob.XmlContent.DocumentElement.OuterXml);
                    return o;
                });

                // register "SendAppEvent" callback
                _appEventJsApi.RegisterCallHandler("SendAppEvent", args =>
                {
                    // The string the script passes becomes the event content, stamped with the
                    // current time.
                    var content = args.AsString;
                    SendApplicationEvent(new ApplicationEvent(appEventType, content, TimeZoneHelper.TimeZoneHelper.DateTimeNow()));
                    return null;
                });

                // integrate repository API
                JSEntityRepository.ExtendApi(_appEventJsApi, _dbMobile);

                // load document and inject JavaScript
                _appEventJsApi.SetDocumentText(js, "");
            }
            else
            {
                SendApplicationEvent(new ApplicationEvent(appEventType));
            }
        }

		private void SendEndBadState(DateTime endDate)
		{
			Logger.In();
			SendApplicationEvent(new ApplicationEvent("EndBadState", endDate));
			CompactLogManager.SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "SendEndBadState application event : " + endDate.ToString());
			Logger.Out();
		}

		private void ShowBadStateMsg(string msg)
		{
			Logger.In();
			SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "ShowBadStateMsg");
			// Both buttons play a click, but only OK clears _msgBadStateShowed; after any other
			// result later bad states stay limited to the error sound.
			ShowConfirmMsg(msg, SoundManager.Sound.ERROR, result =>
				{
					if (result == DialogResult.OK)
					{
						SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "ShowBadStateMsg : OK clicked");
						PlaySound(SoundManager.Sound.CLICK);
						_msgBadStateShowed = false;
					}
					else
					{
						PlaySound(SoundManager.Sound.CLICK);
					}
				});
			Logger.Out();
		}

		private void ShowIncoherentStatusMsg()
		{
			Logger.In();
			SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "ShowIncoherentStatusMsg");
			// Same pattern as ShowBadStateMsg: only OK clears _msgIncoherentStatusShowed and lets
			// the next incoherent status show a dialog again.
			ShowConfirmMsg("IncoherentStatus", SoundManager.Sound.ERROR, result =>
				{
					if (result == DialogResult.OK)
					{
						SpecificLogger.Debug(SpecificLogger.Type.MANUALSTATE, "ShowIncoherentStatusMsg : OK clicked");
						PlaySound(SoundManager.Sound.CLICK);
						_msgIncoherentStatusShowed = false;
					}
					else
					{
						PlaySound(SoundManager.Sound.CLICK);
					}
				});
		}

		protected void ManageSleepingMode(bool enable)
		{
			Logger.In();
			// The trSetVolumeMin timer runs only in sleeping mode, lowering the volume on each
			// tick.
			trSetVolumeMin.Enabled = enable;
			if (enable)
			{
				PowerManagement.ScreenTurnsOffAfter60Seconds();
			}
			else
			{
				// Leaving sleeping mode hands _volume to SoundManager.SetVolumeIfHigher and stops
				// the screen from turning off.
				SoundManager.SetVolumeIfHigher(_volume);
				PowerManagement.DisableScreenTurnsOff();
			}
		}

		private void trSetVolumeMin_Tick(object sender, EventArgs e)
		{
			// ThreadHelper.TimerTick runs SetVolumeMinTick under the given name, so each tick sets
			// the volume to minimum.
			ThreadHelper.TimerTick(SetVolumeMinTick, "SetVolumeMinTick");
			
			Logger.Out();
		}

		private void SetVolumeMinTick(object o)
		{
			Logger.In();
			SoundManager.SetVolumeMin();
			Logger.Out();
		}

		protected bool IsSleepingMode()
		{
			Logger.In();
			// The decision comes from the current job's type, so CurrentJobBase must be set when
			// this is called.
			return _this.IsSleepingMode(CurrentJobBase.Type);
		}

		private void StartInactivityTimer()
		{
			Logger.In();
			
			// Starts only for an undefined current job outside the bad-state screen; the Counting
			// check keeps a running watcher from being started again, and the shown flag is
			// cleared for the new period.
			if (CurrentJobBase != null && IsCurrentJobUndefined && !_this.IsOnBadStateScreen() && !_timeWatcherInactivity.Counting)
			{
				_timeWatcherInactivity.Start();
				_msgInactivityShown = false;
			}
			
			Logger.Out();
		}

		private void StopInactivityTimer()
		{
			Logger.In();
			_timeWatcherInactivity.Stop();
			Logger.Out();
		}

		protected bool InactivityMessageNotNeeded()
		{
			Logger.In();

			var inactivityMessageNotNeeded = IsOnDebugScreen()
			   || (IsOnParkingScreen())
			   || (IsOnPictureScreen());

			// Debug, parking and picture screens suppress the message, as does the custom check
			// reached through _this.
			return (inactivityMessageNotNeeded
			   || _this.CustomInactivityMessageNotNeeded());
		}

		private bool InactivityTimerElapsed()
		{
			Logger.In();
			// The comparison is strict: with MaxInactivityTime 300, exactly 300.0 s is not yet
			// elapsed.
			return _timeWatcherInactivity.Elapsed.TotalSeconds > JobMgrConfig.MaxInactivityTime;
		}
	}
}
