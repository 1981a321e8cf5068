using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactFormManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactPositionManager;
using CompactUtilities;
using JobLib;
using XPFCore.Media;

namespace MobileProject
{
	public partial class MainFormBase
	{
		#region Application events and actions

		/// <summary>
		/// Queued in the ordered "ApplicationEvent" group as { keyname, value, date }.
		/// </summary>
		protected void SendApplicationEvent(ApplicationEvent applicationEvent)
		{
			Logger.In();
			object[] data = { applicationEvent.Keyname, applicationEvent.Value, applicationEvent.Date };
			ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckOrderedDataMsg(_applicationEventCategoryName, data, _applicationEventGroupCode, _applicationEventGroupName));
		}

		protected void SetLastAction()
		{
			_lastActionDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
			_lastActionTickCount = Environment.TickCount;
		}

		/// <summary>
		/// A module button counts as a user action; it is refused (with the locked message) while a
		/// locking panel is shown.
		/// </summary>
		protected bool OnPbModuleClick()
		{
			Logger.In();
			SetLastAction();
			return !IsLocked(true);
		}

		/// <summary>
		/// Hands a command to the screen logic of the main form.
		/// </summary>
		protected void ActionManager(Command command)
		{
			Logger.In();
			SetLastAction();
			switch (command)
			{
				case Command.SELECT: _this.OnSelectCommand(string.Empty); break;
				case Command.BACK: _this.OnBackCommand(); break;
				case Command.FORWARD: _this.OnForwardCommand(); break;
				case Command.SEARCH: _this.OnSearchCommand(); break;
				case Command.DETAILS: _this.OnDetailsCommand(); break;
				case Command.PHOTO_CANCELED: _this.OnPhotoCanceledCommand(); break;
				case Command.BTN_LEFT: _this.OnBtnLeftCommand(); break;
				case Command.NAVIGATE: _this.OnNavigateCommand(); break;
				case Command.STOP: _this.OnStopCommand(); break;
				case Command.PROBLEM: _this.OnProblemCommand(); break;
				case Command.LOADCAPACITY: _this.GoToLoadCapacityScreen(); break;
				default:
					Logger.Error("ActionManager : command '" + command + "' is not managed");
					break;
			}
		}

		/// <summary>
		/// True when the panel is the one shown: the shown panel of its container, or visible when
		/// it has no container.
		/// </summary>
		protected bool IsOnPanel(Panel panel)
		{
			if (panel.Container != null)
				return panel.Container.GetShownPanel() == panel;
			return panel.Visible;
		}

		protected bool IsOnPictureScreen()
		{
			return _pictureRunning;
		}

		/// <summary>
		/// The label's name is its translation key, as for the form's other controls.
		/// </summary>
		protected void TranslateTitle(Label label)
		{
			label.Text = Translate(label.Name);
		}

		protected void PlaySound()
		{
			PlaySound(SoundManager.Sound.CLICK);
		}

		private void DisplayADR(bool onDetailsPlanning = true, bool playSound = false)
		{
			DisplayADROrRefund(false, onDetailsPlanning, playSound);
		}

		/// <summary>
		/// Details-planning form: the notice is laid out for that screen and, when asked, a warning
		/// sounds if a notice is shown.
		/// </summary>
		private bool DisplayADROrRefund(bool refund = true, bool onDetailsPlanning = true, bool playSound = false)
		{
			bool shown = DisplayADROrRefund(refund, onDetailsPlanning);
			if (shown && playSound)
				PlaySound(SoundManager.Sound.WARNING);
			return shown;
		}

		public virtual void EndJob(JobState finishedJobState)
		{
			Logger.In();
			GoToJobScreen();
		}

		#endregion

		#region Login

		/// <summary>
		/// Logged when every entity that the product's login asks for is set; without a product
		/// configuration a driver must be set.
		/// </summary>
		protected virtual bool DeviceIsLogged()
		{
			if (!IsProduct)
				return DriverId != -1;
			return (!ProductConfig.LoginDriverEnabled || DriverId != -1)
				&& (!ProductConfig.LoginVehicleEnabled || VehicleId != -1)
				&& (!ProductConfig.LoginTripEnabled || PlanningId != string.Empty);
		}

		/// <summary>
		/// The same test on the recovered state, read before RetrieveSelectedLoginEntity drops the
		/// entities that no longer exist.
		/// </summary>
		protected virtual bool DeviceWasLogged()
		{
			return DeviceIsLogged();
		}

		/// <summary>
		/// Reloads the logged entities from their persisted ids; an id whose entity is gone is
		/// cleared.
		/// </summary>
		protected void RetrieveSelectedLoginEntity()
		{
			Logger.In();
			_selectedDriver = DriverId != -1 ? _dbMobile.GetDriverById(DriverId) : null;
			if (_selectedDriver == null)
				DriverId = -1;
			_selectedVehicle = VehicleId != -1 ? _dbMobile.GetVehicleById(VehicleId) : null;
			if (_selectedVehicle == null)
				VehicleId = -1;
			SelectedTrailer = TrailerId != -1 ? _dbMobile.GetTrailerById(TrailerId) : null;
			if (SelectedTrailer == null)
				ResetLoginTrailer();
		}

		protected virtual void OnWasLoggedButNotLoggedAnymoreAtRecoverState()
		{
			Logger.In();
			ShowConfirmMsg("msgNotLoggedAnymore", SoundManager.Sound.WARNING);
		}

		/// <summary>
		/// Login screen (and vehicle km screen) forward. complete is false when the vehicle km
		/// screen still has to follow: the entities are checked, then that screen is shown.
		/// </summary>
		protected void SignIn(bool complete = true)
		{
			Logger.In();
			// driver, password, vehicle, trailer, trip
			object[] data = _loginModule.GetLoginData();
			string trip = ((string)data[4]).Trim();
			Driver driver = null;
			Vehicle vehicle = null;
			if (ProductConfig.LoginDriverEnabled)
			{
				driver = ProductConfig.DriverNeedsPassword
					? _dbMobile.GetDriverByLogin((string)data[0], (string)data[1])
					: _dbMobile.GetDriverByLogin((string)data[0]);
				if (driver == null)
				{
					ShowConfirmMsg("msgUnknownDriver", SoundManager.Sound.ERROR);
					return;
				}
			}
			if (ProductConfig.LoginVehicleEnabled)
			{
				vehicle = _dbMobile.GetVehicleByRef((string)data[2]);
				if (vehicle == null)
				{
					ShowConfirmMsg("msgUnknownVehicle", SoundManager.Sound.ERROR);
					return;
				}
			}
			if (ProductConfig.LoginTrailerEnabled && (string)data[3] == string.Empty)
				ResetLoginTrailer();
			else if (ProductConfig.LoginTrailerEnabled && !CheckAndGetTrailer((string)data[3]))
				return;
			if (ProductConfig.LoginTripEnabled && trip == string.Empty)
			{
				ShowConfirmMsg("msgTripEmpty", SoundManager.Sound.ERROR);
				return;
			}
			if (!complete)
			{
				PlaySound(SoundManager.Sound.CLICK);
				_this.GoToVehicleKmScreen();
				return;
			}
			int km = -1;
			if (ProductConfig.VehicleKmEnabled)
			{
				string kmText = ((string)_vehicleKmModule.GetLoginData()[0]).Trim();
				if ((kmText != string.Empty || ProductConfig.VehicleKmMandatory) && !int.TryParse(kmText, out km))
				{
					ShowConfirmMsg("msgBadVehicleKm", SoundManager.Sound.ERROR);
					return;
				}
			}

			_selectedDriver = driver;
			_selectedVehicle = vehicle;
			DriverId = driver != null ? driver.Id : -1;
			VehicleId = vehicle != null ? vehicle.Id : -1;
			Km = km;
			PlanningId = trip;
			if (SelectedTrailer != null)
			{
				TrailerId = SelectedTrailer.Id;
				TrailerRef = SelectedTrailer.Reference;
			}
			SendLogin(DriverId, VehicleId, TrailerId, TrailerRef, Km);
			// The first login starts the undefined job that the start recovers while logged in.
			if (_jobMgrEnabled && CurrentJobBase == null)
				JobMgr.StartUndefinedJob();
			ComingFromLogin = true;
			PlaySound(SoundManager.Sound.SUCCESS);
			ApplicationStarted();
			if (!_jobMgrEnabled)
				_this.GoToMenu();
		}

		/// <summary>
		/// Finds the trailer by reference and keeps it as the selected trailer.
		/// </summary>
		protected bool CheckAndGetTrailer(string trailerRef)
		{
			Logger.In();
			Trailer trailer = _dbMobile.GetTrailerByRef(trailerRef);
			if (trailer == null)
			{
				ShowConfirmMsg("msgUnknownTrailer", SoundManager.Sound.ERROR);
				return false;
			}
			SelectedTrailer = trailer;
			return true;
		}

		/// <summary>
		/// Queued in the ordered login group as { driver, vehicle, trailer id, trailer ref, km, date };
		/// -1 leaves a field out.
		/// </summary>
		protected void SendLogin(int driverId, int vehicleId, int trailerId, string trailerRef, int km)
		{
			Logger.In();
			object[] data = { driverId, vehicleId, trailerId, trailerRef, km, TimeZoneHelper.TimeZoneHelper.DateTimeNow() };
			ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckOrderedDataMsg(_loginCategoryName, data, _loginMgtGroupCode, _loginMgtGroupName));
		}

		/// <summary>
		/// Same group as the login, as { driver, vehicle, trailer id, trailer ref, date }.
		/// </summary>
		private void SendLogOff(int driverId, int vehicleId, int trailerId, string trailerRef)
		{
			Logger.In();
			object[] data = { driverId, vehicleId, trailerId, trailerRef, TimeZoneHelper.TimeZoneHelper.DateTimeNow() };
			ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckOrderedDataMsg(_logoffCategoryName, data, _loginMgtGroupCode, _loginMgtGroupName));
		}

		protected void SendLogOffTrailer()
		{
			SendLogOff(-1, -1, TrailerId, TrailerRef);
		}

		protected void ResetLoginTrailer()
		{
			Logger.In();
			TrailerId = -1;
			TrailerRef = string.Empty;
			SelectedTrailer = null;
		}

		protected void ResetLogin()
		{
			Logger.In();
			_selectedDriver = null;
			_selectedVehicle = null;
			DriverId = -1;
			VehicleId = -1;
			Km = -1;
			PlanningId = string.Empty;
			ComingFromLogin = false;
			ResetLoginTrailer();
			if (IsProduct && LoginPanel != null)
				_loginModule.ResetTextBox();
			if (IsProduct && VehicleKmPanel != null)
				_vehicleKmModule.ResetTextBox();
		}

		/// <summary>
		/// The log off button: the parking is asked first when parking is enabled.
		/// </summary>
		protected void LogOffClicked()
		{
			Logger.In();
			PlaySound(SoundManager.Sound.CLICK);
			if (_jobMgrEnabled && JobMgrConfig.ParkingEnabled)
				SelectParking();
			else
				DoLogOff(false, false);
		}

		/// <summary>
		/// forced: asked by the application, not by the driver (no sound). A parking chosen just
		/// before is sent first.
		/// </summary>
		protected void DoLogOff(bool forced, bool checkOut)
		{
			Logger.In();
			if (_jobMgrEnabled && JobMgrConfig.ParkingEnabled && _selectedParkingElt.Id != -1)
			{
				SendParking();
				_selectedParkingElt = new MobileListElement();
			}
			SendLogOff(DriverId, VehicleId, TrailerId, TrailerRef);
			ResetLogin();
			if (_jobMgrEnabled)
			{
				_jobManagerGeneralTimerTickEnabled = false;
				StopInactivityTimer();
			}
			ManageSynchro(false);
			SetButtonAccess();
			if (!forced)
				PlaySound(SoundManager.Sound.SUCCESS);
			if (checkOut)
				CheckOut("LogOff");
			else
				_this.GoToLoginScreen();
		}

		#endregion

		#region Parameters (IParametersProvider, ModuleBase.IUser)

		public event System.Action<bool> OnGetParameters;
		public event System.Action<bool> OnGetDeviceParameters;

		/// <summary>
		/// The modules and the synchronized parameters read the project parameters again.
		/// </summary>
		private void GetParameters(bool refresh)
		{
			Logger.In();
			_moduleMgr.GetParameters(refresh);
			if (OnGetParameters != null)
				OnGetParameters(refresh);
		}

		private void GetDeviceParameters(bool refresh = false)
		{
			Logger.In();
			_moduleMgr.GetDeviceParameters(refresh);
			if (OnGetDeviceParameters != null)
				OnGetDeviceParameters(refresh);
		}

		private void GetDeviceInfo(bool refresh = false)
		{
			Logger.In();
			_moduleMgr.GetDeviceInfo(refresh);
		}

		public string GetDeviceParameterString(string paramName)
		{
			Logger.In();
			return _dbMobile.GetDeviceParameterString(paramName);
		}

		/// <summary>
		/// The device value wins; the project value is used when it is empty.
		/// </summary>
		public string GetDeviceOrProjectParameterString(string paramName)
		{
			string value = GetDeviceParameterString(paramName);
			return string.IsNullOrEmpty(value) ? GetParameterString(paramName) : value;
		}

		#endregion

		#region IJob

		public string GetDbbName()
		{
			return ConnectedDbbName;
		}

		public PositionMgr.PositionState GetGpsState()
		{
			return _gpsPosition ? _currentPositionState : PositionMgr.PositionState.UNKNOWN;
		}

		public int GetDriverId()
		{
			return DriverId;
		}

		public int GetVehicleId()
		{
			return VehicleId;
		}

		public int GetTrailerId()
		{
			return TrailerId;
		}

		public bool PositionMgrEnabled()
		{
			return _gpsPosition;
		}

		#endregion

		#region Messenger

		/// <summary>
		/// A messenger is active when the configuration declares its synchro.
		/// </summary>
		protected bool IsTAndTMessengerActive()
		{
			return _synchroStatusList.Contains(_tAndTMessengerSyncName);
		}

		protected bool IsCustomMessengerActive()
		{
			return _synchroStatusList.Contains(_customMessengerSyncName);
		}

		protected virtual void OnCustomMessengerSetReadMessages(ArrayList serverIds)
		{
			Logger.In();
		}

		protected void ResetReply()
		{
			Logger.In();
			_replyMsgId = -1;
			InitMessage();
		}

		/// <summary>
		/// onMessageScreen: the message screen is shown (in reply or confirm mode). With the confirm
		/// form the driver is asked to read the messages.
		/// </summary>
		private void NewMsgReceived(int nbNewMsg, bool onMessageScreen = false)
		{
			Logger.In();
			PlaySound(SoundManager.Sound.PLING);
			if (_messengerShowConfirmForm)
			{
				ShowYesNoMsg(Translate("msgNewMessages") + " : " + nbNewMsg, false, SoundManager.Sound.NOTIFY, result =>
				{
					if (result != DialogResult.Yes)
						return;
					if (onMessageScreen)
						ResetReply();
					else
						GoToMessageScreen();
				});
			}
		}

		#endregion

		#region Mobile lists

		public MobileListElement GetMobileListElt(string groupName, string code)
		{
			Logger.In();
			return _listMgr.GetMobileListElt(groupName, code);
		}

		public MobileListElement GetPresavedMessageMobileListElt(string presavedMessageCode)
		{
			Logger.In();
			return _listMgr.GetPresavedMessageMobileListElt(presavedMessageCode);
		}

		protected virtual void GetCustomMobileList()
		{
			Logger.In();
		}

		protected virtual void FillCustomListBox()
		{
			Logger.In();
		}

		private void FillListBoxMessage()
		{
			Logger.In();
			StandardFillListBox(lbPresavedMsg, vsPresavedMsg, _messageList);
		}

		private void FillListBoxProblem()
		{
			Logger.In();
			FillListBox(_this.GetListBoxProblem(), _this.GetVScrollBarProblem(), _problemList);
			if (_this.IsOnProblemScreen())
				_selectedProblemElt = new MobileListElement();
		}

		private void FillListBoxWaitingReason()
		{
			Logger.In();
			StandardFillListBox(_this.GetListBoxWaitingReason(), _this.GetVScrollBarWaitingReason(), _waitingReasonList);
			if (_this.IsOnWaitingReasonScreen())
				_selectedWaitingReasonElt = new MobileListElement();
		}

		protected string GetTranslatedMobileListElementCodeForListBox(MobileListElement mle)
		{
			return ListBoxHelper.GetTranslatedMobileListElementCodeForListBox(mle, new ListBoxHelper.Translate(Translate));
		}

		private void RefreshMobileList()
		{
			Logger.In();
			InitMobileList();
		}

		#endregion

		#region Synchronization

		/// <summary>
		/// Project hook after an incremental synchronization (or a server id assignment).
		/// </summary>
		protected virtual void RefreshModuleManager(RefreshType refreshType, string synchroName)
		{
			Logger.In();
		}

		/// <summary>
		/// Project hook after a full resynchronization of a synchro.
		/// </summary>
		protected virtual void ResetApplicationBase(string synchroName)
		{
			Logger.In();
		}

		private void RefreshTranslation()
		{
			Logger.In();
			_languageList = _translationMgr.FillInTranslation();
			foreach (ComboBox cbLanguage in _languageCombos)
				FillInLanguageList(cbLanguage);
			TranslateAll();
		}

		/// <summary>
		/// Asks the server for the files that are out of date, as { key, last write time } each.
		/// </summary>
		private void OnSynchroNeeded(CompactFileSynchroManager.FileToSynchronizeList filesToAsk)
		{
			Logger.In();
			object[] data = new object[filesToAsk.Count];
			for (int i = 0; i < filesToAsk.Count; i++)
				data[i] = new object[] { filesToAsk[i].Key, filesToAsk[i].LastWriteTime };
			ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("AskFile", data, true));
		}

		/// <summary>
		/// Shows the last ping (see SetLastPingTimeBase) on the options screen.
		/// </summary>
		protected virtual void SetLastPing()
		{
			Logger.In();
			ManageSyncEvent(ShowLastPing, "ShowLastPing");
		}

		private void ShowLastPing(object o)
		{
			_this.GetLabelLastPing().Text = LastPing;
		}

		#endregion

		#region Navigation

		/// <summary>
		/// Opens the navigation with no destination.
		/// </summary>
		public void Navigate()
		{
			Navigate(string.Empty);
		}

		public void Navigate(string street, string zipcode, string city, string country)
		{
			Navigate(street, string.Empty, zipcode, city, country);
		}

		public void Navigate(string street, string zipcode, string city, string country, int longitude, int latitude)
		{
			Navigate(street, string.Empty, zipcode, city, country, longitude, latitude);
		}

		/// <summary>
		/// Coordinates in millionths of a degree; the address is used unless both are positive.
		/// </summary>
		public void Navigate(string street, string num, string zipcode, string city, string country, int longitude, int latitude)
		{
			if (longitude > 0 && latitude > 0)
				Navigate((latitude / 1000000.0).ToString(CultureInfo.InvariantCulture) + "," + (longitude / 1000000.0).ToString(CultureInfo.InvariantCulture));
			else
				Navigate(street, num, zipcode, city, country);
		}

		#endregion

		#region Pictures

		protected virtual void PictureSaved(XPFImageFile picture)
		{
			Logger.In();
		}

		protected virtual void PictureTaken(Control callerControl, System.IO.FileInfo fi)
		{
			Logger.In();
		}

		/// <summary>
		/// The job always gets a PICTURE info; the bytes go in a picture message now, or inside
		/// that info.
		/// </summary>
		protected void SendPictureNowOrInJobInfo(XPFImageFile picture, bool now)
		{
			Logger.In();
			if (now)
				SendPictureMsgV2(picture.Bytes, TimeZoneHelper.TimeZoneHelper.DateTimeNow(), picture.FileName);
			AddJobInfo("PICTURE", PictureJobInfo.CreatePictureXml(picture, now), TimeZoneHelper.TimeZoneHelper.DateTimeNow());
		}

		#endregion
	}
}
