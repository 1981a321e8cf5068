/*
 * Handles the main form's designer events and form timers: closing, focus and keys, the clock, the
 * status page, the GPRS event log, simulated GPS states, choosing a DBB, presaved messages,
 * telephony and phone volumes. Telephony screens are swapped through ShowTelephonyPanel, which
 * records the current and previous panel so that back buttons can return to where the user came
 * from. Calls go through the DBB by way of ConnectionMgr when _dbbEnabled is set, else through
 * IPhoneManager. List handlers check the selected index against the backing list before reading a
 * row; out-of-range clicks clear the selection or play the INVALID sound.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactLogManager;
using CompactPositionManager;
using CompactUtilities;
using ServiceLocation.Services;

namespace MobileProject
{
	/// <summary>
	/// Designer event handlers wired by InitializeComponent (MainFormBase.26) and the form timers
	/// created in InitFormTimers.
	/// </summary>
	public partial class MainFormBase
	{
		#region Form

		private void MainFormBase_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Logger.In();
			// No tick may run on a closing form.
			trGeneral.Enabled = false;
			trSystemTime.Enabled = false;
			trDebugLog.Enabled = false;
			trGPRSEventLog.Enabled = false;
			trStatusPage.Enabled = false;
			trSetVolumeMin.Enabled = false;
		}

		/// <summary>
		/// Closing has already disabled the form timers by the time StopAll runs here.
		/// </summary>
		private void MainFormBase_Closed(object sender, EventArgs e)
		{
			Logger.In();
			StopAll();
		}

		private void MainFormBase_GotFocus(object sender, EventArgs e)
		{
			// Control.Refresh repaints the form when it comes back to the front.
			Refresh();
		}

		/// <summary>
		/// While _enableKeydown is false, keys do not update _lastActionDate and
		/// _lastActionTickCount.
		/// </summary>
		private void MainFormBase_KeyDown(object sender, KeyEventArgs e)
		{
			// A key press is a user action.
			if (_enableKeydown)
				SetLastAction();
		}

		#endregion

		#region Timers

		/// <summary>
		/// The timer keeps ticking, but does job work only while _jobManagerGeneralTimerTickEnabled
		/// is set; DoLogOff clears that flag when the job manager is enabled.
		/// </summary>
		private void trGeneral_Tick(object sender, EventArgs e)
		{
			if (_jobManagerGeneralTimerTickEnabled)
				JobManagerGeneralTimerTick();
		}

		private void trSystemTime_Tick(object sender, EventArgs e)
		{
			_this.GetLabelSystemTime().Text = TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("HH:mm:ss");
			// The call time shows only while _tcTelephony counts, so the label keeps its last
			// value after the call; the escaped colons format a TimeSpan, e.g. 65 seconds gives
			// "00:01:05".
			if (_tcTelephony.Counting)
				lCallTimer.Text = _tcTelephony.Elapsed.ToString(@"hh\:mm\:ss");
		}

		private void trGPRSEventLog_Tick(object sender, EventArgs e)
		{
			// One line per change of the internet (GPRS) status.
			string status = ConnectionMgr.GetConnectionMgr().GetInternetStatusString();
			// A line is added only when the text does not already end with this status. Example:
			// the text ends "10:02:03 CONNECTED\r\n" and the status is still CONNECTED, so nothing
			// is added; once the status differs, a new timestamped line is appended.
			if (!tbGPRSEvent.Text.EndsWith(" " + status + "\r\n"))
				tbGPRSEvent.Text += TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("HH:mm:ss") + " " + status + "\r\n";
		}

		/// <summary>
		/// Refreshes each field while the status page is open; GPS and DBB show "NA" when that
		/// feature is disabled.
		/// </summary>
		private void trStatusPage_Tick(object sender, EventArgs e)
		{
			ConnectionMgr conMgr = ConnectionMgr.GetConnectionMgr();
			tbStatusServer.Text = conMgr.ServerConnected ? "CONNECTED" : "DISCONNECTED";
			tbStatusInternet.Text = conMgr.GetInternetStatusString();
			tbStatusGPS.Text = _gpsPosition ? _posMgr.GetPositionStatusString() : "NA";
			tbStatusDBB.Text = _dbbEnabled ? ConnectedDbbName : "NA";
			tbStatusNetwork.Text = _phoneOff ? "OFF" : "ON";
		}

		#endregion

		#region Status page and GPRS events

		/// <summary>
		/// The phone state as last set from the status page; it starts false, shown as "ON".
		/// </summary>
		private bool _phoneOff;

		private void bStatusNetwork_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.SUCCESS);
			// Powers the phone chip off or back on.
			ConnectionMgr conMgr = ConnectionMgr.GetConnectionMgr();
			// The call depends on the current state (SetPhoneOn when off, else SetPhoneOff), and
			// the flag flips only when that call returns true, so a failed switch leaves the page
			// showing the old state.
			if (_phoneOff ? conMgr.SetPhoneOn() : conMgr.SetPhoneOff())
				_phoneOff = !_phoneOff;
		}

		private void pbStatusPageBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.SUCCESS);
			// The timer is stopped first so the hidden page's fields stop refreshing.
			trStatusPage.Enabled = false;
			HidePanel(pnStatusPage);
			_this.ShowMenu();
		}

		private void bBackGPRSEvent_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.SUCCESS);
			// Stops appending status lines while the log panel is hidden.
			trGPRSEventLog.Enabled = false;
			HidePanel(pnGPRSEvent);
		}

		#endregion

		#region GPS debug

		private void bGPSDebugUnknown_Click(object sender, EventArgs e)
		{
			SimulateGpsState(PositionMgr.PositionState.UNKNOWN);
		}

		private void bGPSDebugStop_Click(object sender, EventArgs e)
		{
			SimulateGpsState(PositionMgr.PositionState.STOPPED);
		}

		private void bGPSDebugDrive_Click(object sender, EventArgs e)
		{
			SimulateGpsState(PositionMgr.PositionState.DRIVING);
		}

		/// <summary>
		/// Only the flag that SimulateGpsState set is cleared; the position manager's state is not
		/// touched here.
		/// </summary>
		private void bGPSDebugEndSimulation_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.SUCCESS);
			_gpsSimulationOn = false;
			HidePanel(pnGPSDebug);
			_this.ShowMenu();
		}

		/// <summary>
		/// The state is given to the position manager, which tells its listeners as for a real
		/// change.
		/// </summary>
		private void SimulateGpsState(PositionMgr.PositionState state)
		{
			Logger.Debug("SimulateGpsState : " + state);
			PlaySound(SoundManager.Sound.SUCCESS);
			// Without _gpsPosition the sound still plays, but the state and simulation flag are
			// left unchanged.
			if (_gpsPosition)
			{
				_gpsSimulationOn = true;
				_posMgr.CurrentPositionState = state;
			}
		}

		#endregion

		#region Link DBB

		private void pbLinkDbbBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			HidePanel(pnLinkDbb);
			_this.ShowMenu();
		}

		/// <summary>
		/// The scroll bar value becomes the list's top row; the other list scroll bars below work
		/// the same way.
		/// </summary>
		private void vsLinkDbb_ValueChanged(object sender, EventArgs e)
		{
			ListBoxHelper.SetTopIndex(lbLinkDbb, vsLinkDbb.Value);
		}

		private void pbLinkDbbRefresh_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// Deselects the row and puts the scroll bar back at 0.
			lbLinkDbb.SelectedIndex = -1;
			ListBoxHelper.ScrollbarManagement(lbLinkDbb, vsLinkDbb, 0);
		}

		private void pbLinkDbbFwd_Click(object sender, EventArgs e)
		{
			// The chosen box's name is kept; PppConnected reports it once the link is up.
			if (lbLinkDbb.SelectedIndex != -1 && lbLinkDbb.SelectedIndex < lbLinkDbb.Items.Count)
			{
				PlaySound(SoundManager.Sound.CLICKED);
				// Trim drops the padding around the row text so the stored name is the bare box
				// name.
				SelectedDbbName = lbLinkDbb.Items[lbLinkDbb.SelectedIndex].Text.Trim();
				HidePanel(pnLinkDbb);
				_this.ShowMenu();
			}
			else
				PlaySound(SoundManager.Sound.INVALID);
		}

		#endregion

		#region Presaved messages

		private void pbPresavedMsgBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.MessageType);
			HidePanel(pnPresavedMsg);
		}

		private void vsPresavedMsg_ValueChanged(object sender, EventArgs e)
		{
			ListBoxHelper.SetTopIndex(lbPresavedMsg, vsPresavedMsg.Value);
		}

		private void lbPresavedMsg_Click(object sender, EventArgs e)
		{
			// The list box holds _messageList in the same order.
			if (lbPresavedMsg.SelectedIndex != -1 && lbPresavedMsg.SelectedIndex < _messageList.Count)
			{
				PlaySound(SoundManager.Sound.MessageType);
				HidePanel(pnPresavedMsg);
				// The panel is hidden before the message built from the chosen list element is
				// sent.
				SendMessage(NewMsg(_messageList[lbPresavedMsg.SelectedIndex]));
			}
			else
				lbPresavedMsg.SelectedIndex = -1;
		}

		#endregion

		#region Telephony

		/// <summary>
		/// NONE, and any value not listed, gives null, which ShowTelephonyPanel takes as leaving
		/// telephony.
		/// </summary>
		private Panel GetTelephonyPanel(TelephonyPanel panel)
		{
			switch (panel)
			{
				case TelephonyPanel.DIAL: return pnDial;
				case TelephonyPanel.CALL: return pnCall;
				case TelephonyPanel.CALLING: return pnCalling;
				case TelephonyPanel.INCOMINGCALL: return pnIncomingCall;
				case TelephonyPanel.MISSEDCALL: return pnMissedCall;
				case TelephonyPanel.REPERTOIRE: return pnRepertoire;
				default: return null;
			}
		}

		/// <summary>
		/// Replaces the telephony panel in front; NONE leaves telephony and shows the menu.
		/// </summary>
		private void ShowTelephonyPanel(TelephonyPanel panel)
		{
			Logger.Debug("ShowTelephonyPanel : " + _currentTelephonyPanel + " -> " + panel);
			Panel current = GetTelephonyPanel(_currentTelephonyPanel);
			if (current != null)
				HidePanel(current);
			// Example: opening the phone book from the dial panel hides pnDial and sets previous
			// to DIAL and current to REPERTOIRE; its back button then calls this with DIAL, which
			// makes REPERTOIRE the previous panel.
			_previousTelephonyPanel = _currentTelephonyPanel;
			_currentTelephonyPanel = panel;
			Panel next = GetTelephonyPanel(panel);
			if (next != null)
			{
				_this.HideMenu();
				ShowPanel(next, _MODULE_LEFT, _MODULE_TOP);
			}
			else
				_this.ShowMenu();
		}

		/// <summary>
		/// Through the DBB when there is one, else through the device's own phone.
		/// </summary>
		private void PlaceCall(string number)
		{
			// An empty number is refused; on the DBB path the calling panel depends on the dial
			// result checked in ShowCalling.
			if (number == string.Empty)
				PlaySound(SoundManager.Sound.INVALID);
			else if (_dbbEnabled)
				ShowCalling(number, ConnectionMgr.GetConnectionMgr().DbbPhoneDial(number));
			else
			{
				// Telephony panels are closed and the menu shown before the number goes to the
				// device's phone.
				ShowTelephonyPanel(TelephonyPanel.NONE);
				((IPhoneManager)this).CallNumber(number);
			}
		}

		private void ShowCalling(string number, string dialResult)
		{
			// Only the exact result "NOK" is refused; any other value shows the calling panel with
			// the number.
			if (dialResult == "NOK")
			{
				Logger.Error("Call to '" + number + "' refused by the DBB");
				PlaySound(SoundManager.Sound.ERROR);
				return;
			}
			lCallingGsm.Text = number;
			ShowTelephonyPanel(TelephonyPanel.CALLING);
		}

		/// <summary>
		/// Shared by the hang-up buttons of the calling, call and incoming call panels: the DBB
		/// hangs up, the call timer stops and the menu comes back.
		/// </summary>
		private void EndCall()
		{
			PlaySound(SoundManager.Sound.CLICKED);
			ConnectionMgr.GetConnectionMgr().DbbPhoneHangup();
			_tcTelephony.Stop();
			ShowTelephonyPanel(TelephonyPanel.NONE);
		}

		private void DialKey(string key)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// Each key is appended to tbDial with no length limit.
			tbDial.Text += key;
		}

		private void bDial0_Click(object sender, EventArgs e) { DialKey("0"); }
		private void bDial1_Click(object sender, EventArgs e) { DialKey("1"); }
		private void bDial2_Click(object sender, EventArgs e) { DialKey("2"); }
		private void bDial3_Click(object sender, EventArgs e) { DialKey("3"); }
		private void bDial4_Click(object sender, EventArgs e) { DialKey("4"); }
		private void bDial5_Click(object sender, EventArgs e) { DialKey("5"); }
		private void bDial6_Click(object sender, EventArgs e) { DialKey("6"); }
		private void bDial7_Click(object sender, EventArgs e) { DialKey("7"); }
		private void bDial8_Click(object sender, EventArgs e) { DialKey("8"); }
		private void bDial9_Click(object sender, EventArgs e) { DialKey("9"); }
		private void bDialStar_Click(object sender, EventArgs e) { DialKey("*"); }
		private void bDialSquare_Click(object sender, EventArgs e) { DialKey("#"); }

		private void bDialC_Click(object sender, EventArgs e)
		{
			// Clears the last digit.
			PlaySound(SoundManager.Sound.CLICKED);
			// Guards against taking a substring of length -1 when the text is empty.
			if (tbDial.Text.Length > 0)
				tbDial.Text = tbDial.Text.Substring(0, tbDial.Text.Length - 1);
		}

		private void pbDialDec_Click(object sender, EventArgs e)
		{
			// The text as typed is dialled; an empty one gets the INVALID sound in PlaceCall.
			PlaceCall(tbDial.Text);
		}

		private void pbDialBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			ShowTelephonyPanel(TelephonyPanel.NONE);
		}

		private void bDialRepertoire_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// The previous choice and scroll position are reset; the contacts themselves are
			// reloaded only by the refresh button.
			_selectedContact = null;
			lbRepertoire.SelectedIndex = -1;
			ListBoxHelper.ScrollbarManagement(lbRepertoire, vsRepertoire, 0);
			ShowTelephonyPanel(TelephonyPanel.REPERTOIRE);
		}

		private void pbCallingRac_Click(object sender, EventArgs e)
		{
			EndCall();
		}

		private void pnCallRac_Click(object sender, EventArgs e)
		{
			EndCall();
		}

		private void pbCallSettings_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// The settings panel opens over the telephony panel without changing
			// _currentTelephonyPanel, and is closed with HidePanel alone.
			ShowPanel(pnPhoneSettings, _MODULE_LEFT, _MODULE_TOP);
		}

		private void SendDtmf(string tone)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// The tone goes to the DBB's phone; the result of the call is not checked.
			ConnectionMgr.GetConnectionMgr().DbbPhonePlayDTMFTone(tone);
		}

		private void bTelephonyDTMF0_Click(object sender, EventArgs e) { SendDtmf("0"); }
		private void bTelephonyDTMF1_Click(object sender, EventArgs e) { SendDtmf("1"); }
		private void bTelephonyDTMF2_Click(object sender, EventArgs e) { SendDtmf("2"); }
		private void bTelephonyDTMF3_Click(object sender, EventArgs e) { SendDtmf("3"); }
		private void bTelephonyDTMF4_Click(object sender, EventArgs e) { SendDtmf("4"); }
		private void bTelephonyDTMF5_Click(object sender, EventArgs e) { SendDtmf("5"); }
		private void bTelephonyDTMF6_Click(object sender, EventArgs e) { SendDtmf("6"); }
		private void bTelephonyDTMF7_Click(object sender, EventArgs e) { SendDtmf("7"); }
		private void bTelephonyDTMF8_Click(object sender, EventArgs e) { SendDtmf("8"); }
		private void bTelephonyDTMF9_Click(object sender, EventArgs e) { SendDtmf("9"); }
		private void bTelephonyDTMFStar_Click(object sender, EventArgs e) { SendDtmf("*"); }
		private void bTelephonyDTMFDiez_Click(object sender, EventArgs e) { SendDtmf("#"); }

		private void pbIncomingCallDec_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// On success the caller's number moves to the call panel and the call timer starts,
			// which trSystemTime then displays; on failure the incoming call panel stays with the
			// ERROR sound.
			if (ConnectionMgr.GetConnectionMgr().DbbPhoneAnswer())
			{
				lCallGsm.Text = lIncomingCallGsm.Text;
				_tcTelephony.Start();
				ShowTelephonyPanel(TelephonyPanel.CALL);
			}
			else
				PlaySound(SoundManager.Sound.ERROR);
		}

		private void pbIncomingCallRac_Click(object sender, EventArgs e)
		{
			EndCall();
		}

		private void pbMissedCallBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// Goes back to whichever telephony panel was shown before this one.
			ShowTelephonyPanel(_previousTelephonyPanel);
		}

		private void vsMissedCall_ValueChanged(object sender, EventArgs e)
		{
			ListBoxHelper.SetTopIndex(lbMissedCall, vsMissedCall.Value);
		}

		private void lbMissedCall_Click(object sender, EventArgs e)
		{
			if (lbMissedCall.SelectedIndex != -1 && lbMissedCall.SelectedIndex < lbMissedCall.Items.Count)
			{
				PlaySound(SoundManager.Sound.CLICKED);
				// The row index is kept for the call back button; an invalid click clears it to
				// -1.
				_selectedMissedCallIndex = lbMissedCall.SelectedIndex;
			}
			else
			{
				lbMissedCall.SelectedIndex = -1;
				_selectedMissedCallIndex = -1;
			}
		}

		private void pbMissedCallCallBack_Click(object sender, EventArgs e)
		{
			// Each row of the list is a caller's number.
			if (_selectedMissedCallIndex != -1 && _selectedMissedCallIndex < lbMissedCall.Items.Count)
				PlaceCall(lbMissedCall.Items[_selectedMissedCallIndex].Text.Trim());
			else
				PlaySound(SoundManager.Sound.INVALID);
		}

		private void pbRepertoireBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			ShowTelephonyPanel(_previousTelephonyPanel);
		}

		private void bTelephonyRefreshRep_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// The DBB's phone book: JobLib.Contact rows, null without a DBB.
			_contactList = ConnectionMgr.GetConnectionMgr().DbbPhoneGetContacts() ?? new ArrayList();
			_selectedContact = null;
			// Rows are " " plus the contact name in _contactList order, so a row index is also an
			// index into _contactList.
			ListBoxHelper.FillListBox(lbRepertoire, vsRepertoire, _contactList.Cast<JobLib.Contact>(), c => " " + c.Name, null);
		}

		private void vsRepertoire_ValueChanged(object sender, EventArgs e)
		{
			ListBoxHelper.SetTopIndex(lbRepertoire, vsRepertoire.Value);
		}

		private void lbRepertoire_Click(object sender, EventArgs e)
		{
			if (lbRepertoire.SelectedIndex != -1 && lbRepertoire.SelectedIndex < _contactList.Count)
			{
				PlaySound(SoundManager.Sound.CLICKED);
				// The contact is read from _contactList at the row index, which FillListBox kept
				// in the same order.
				_selectedContact = (JobLib.Contact)_contactList[lbRepertoire.SelectedIndex];
			}
			else
			{
				lbRepertoire.SelectedIndex = -1;
				_selectedContact = null;
			}
		}

		private void pbRepertoireCall_Click(object sender, EventArgs e)
		{
			// The DBB calls a phone book entry by its index.
			if (_selectedContact != null)
				ShowCalling(_selectedContact.Num, ConnectionMgr.GetConnectionMgr().DbbPhoneCallRepertory(_selectedContact.Index));
			else
				PlaySound(SoundManager.Sound.INVALID);
		}

		#endregion

		#region Phone settings

		/// <summary>
		/// DbbPhoneGetVolumes gives gain, micro and speaker in SetVolumes' order; the gain is kept.
		/// </summary>
		private void SetPhoneVolumes(int microVol, int speakerVol)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// The new values are stored before the DBB is asked, so later buttons build on them
			// even when the DBB does not apply them.
			_microVol = microVol;
			_speakerVol = speakerVol;
			ConnectionMgr conMgr = ConnectionMgr.GetConnectionMgr();
			int[] volumes = conMgr.DbbPhoneGetVolumes();
			// Example: with _microVol 3, bSpeaker5 stores 5 and, if DbbPhoneGetVolumes gives {g,
			// m, s}, calls SetVolumes(g, 3, 5); a null array only logs the error.
			if (volumes == null || !conMgr.SetVolumes(volumes[0], _microVol, _speakerVol))
				Logger.Error("SetPhoneVolumes(" + _microVol + ", " + _speakerVol + ") not applied by the DBB");
		}

		/// <summary>
		/// The micro buttons choose the min or max volume; speaker buttons 1 and 9 use the min and
		/// max fields, and 2 to 8 pass their own number.
		/// </summary>
		private void bMicro1_Click(object sender, EventArgs e) { SetPhoneVolumes(_microMinVol, _speakerVol); }
		private void bMicro2_Click(object sender, EventArgs e) { SetPhoneVolumes(_microMaxVol, _speakerVol); }
		private void bSpeaker1_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, _speakerMinVol); }
		private void bSpeaker2_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 2); }
		private void bSpeaker3_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 3); }
		private void bSpeaker4_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 4); }
		private void bSpeaker5_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 5); }
		private void bSpeaker6_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 6); }
		private void bSpeaker7_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 7); }
		private void bSpeaker8_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, 8); }
		private void bSpeaker9_Click(object sender, EventArgs e) { SetPhoneVolumes(_microVol, _speakerMaxVol); }

		private void pbPhoneSettingsBack_Click(object sender, EventArgs e)
		{
			PlaySound(SoundManager.Sound.CLICKED);
			// Closes the settings; the volumes already applied by each button stay set.
			HidePanel(pnPhoneSettings);
		}

		private void pbPhoneSettingsFwd_Click(object sender, EventArgs e)
		{
			// Each volume button applies at once; forward closes the settings.
			PlaySound(SoundManager.Sound.CLICKED);
			HidePanel(pnPhoneSettings);
		}

		#endregion
	}
}
