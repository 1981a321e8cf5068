/*
 * Gates the application on a device licence checked against a web service. Reading the config
 * enables the manager and wires it into the main form. At application start it loads the stored
 * licence, asks the service when that licence is invalid, and either unlocks the form or shows a
 * request form. A timer then re-polls the service. Each answer moves the shared _state between
 * Licensed, RequestingLicense and LicenseRequested, and drives locking, unlocking and persistence
 * of the licence XML through the main form.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using CompactConnectionManager;
using CompactLogManager;
using CompactUtilities;

using CompactFormManager;

using LicenseManager.Library;

namespace LicenseManager {
	public class LicenceMgr {
		private readonly IMainForm _mainForm;

		// config
		private bool _enabled;
		private TimeSpan _validity = TimeSpan.Zero;
		/// <summary>
		/// Both frequencies stay -1 until ReadConfig runs. They are passed to the timer in seconds.
		/// </summary>
		private int _checkFrequencyLicensed = -1;
		private int _checkFrequencyNotLicensed = -1;
		private string _checkLicenseWsUrl;
		private string _licenseType;

		// elements du mainform
		private LicenseInfo _info;
		/// <summary>
		/// Created only when licensing is enabled. TimerElapsed is its callback.
		/// </summary>
		private Library.TimerWrapper _checkTimer;

		// forms
		private IPanel _checkingLicensePanel;
		private ILicenseRequestForm _requestForm;
		private IWaitingLicensePanel _waitingLicensePanel;

		// ws credentials
		private string _wsUsername;
		private string _wsPassword;

		/// <summary>
		/// Stays None until OnInitApplicationStarted sets it. TimerElapsed branches on it.
		/// </summary>
		private State _state;
		/// <summary>
		/// Ensures the unauthenticated message category is registered with the connection manager
		/// only once.
		/// </summary>
		private bool _connMgrInitDone;

		private string _deviceName;
		private string _deviceReference;

		public LicenceMgr(IMainForm mainform) {
			_mainForm = mainform;
			mainform.OnReadConfig += ReadConfig;
		}

		private void ReadConfig(XmlDocument config) {
			XmlNode node = config.DocumentElement.SelectSingleNode("licenseMgr");
			if(node != null) {
				// licenseMgr/enabled
				XmlHelper.ConvertOptionalNodeText(node, "enabled", Convert.ToBoolean, ref _enabled);

				// When disabled, no panels, handlers or timer are created, so none of the other
				// methods ever run.
				if(_enabled) {
					_mainForm.MustShowPanelCannotWork = false;

					// licenseMgr/validityDays
					int days = 0;
					XmlHelper.ConvertSingleNodeText(node, "validityDays", Convert.ToInt32, out days);
					_validity = new TimeSpan(days, 0, 0, 0);

					// licenseMgr/checkFrequencyLicensedMinutes
					XmlHelper.ConvertSingleNodeText(node, "checkFrequencyLicensedMinutes", Convert.ToInt32, out _checkFrequencyLicensed);
					// Minutes are turned into seconds so that both intervals share one unit. For
					// example, 15 minutes becomes 900.
					_checkFrequencyLicensed *= 60;

					// licenseMgr/checkFrequencyNotLicensedSeconds
					XmlHelper.ConvertSingleNodeText(node, "checkFrequencyNotLicensedSeconds", Convert.ToInt32, out _checkFrequencyNotLicensed);

					// licenseMgr/webserviceUrl
					_checkLicenseWsUrl = XmlHelper.SelectSingleNodeText(node, "webserviceUrl");

					// licenseMgr/webserviceUsername
					_wsUsername = XmlHelper.SelectSingleNodeText(node, "webserviceUsername");

					// licenseMgr/webservicePassword
					_wsPassword = XmlHelper.SelectSingleNodeText(node, "webservicePassword");

					// licenseMgr/licenseType
					_licenseType = XmlHelper.SelectSingleNodeText(node, "licenseType");
					if(string.IsNullOrEmpty(_licenseType))
						throw new ApplicationException("licenseMgr/licenseType cannot be empty");

					// The panels and the form must exist before their buttons are hooked up below.
					_mainForm.CreateLicensePanels(out _checkingLicensePanel, out _requestForm, out _waitingLicensePanel);

					_requestForm.OkButton.Click += RequestForm_OkButton_Click;
					_requestForm.bClose.Click += bClose_Click;
					_waitingLicensePanel.bResend.Click += WaitingPanel_bResend_Click;
					_waitingLicensePanel.bClose.Click += bClose_Click;
					_waitingLicensePanel.bBack.Click += bWaitingLicenseBack_Click;

					_mainForm.OnInitApplicationStarted += OnInitApplicationStarted;
					_checkTimer = new Library.TimerWrapper(TimerElapsed);
				}
			}
			else _enabled = false;

			Logger.Debug("LicenseMgr : licenseMgr/enabled: " + _enabled);
		}

		private void OnInitApplicationStarted() {
			LicenseInfo info = GetLicenseInfo();
			// An invalid local licence triggers an immediate web-service check while the form
			// stays locked. A valid one skips that check.
			bool isCurrentLicenseValid = info.IsValid;
			bool doStartChecker;

			if(!isCurrentLicenseValid) {
				Logger.Debug("LicenseMgr : Checking license at start : local license is not valid : received on " + info.Datetime + " for " + info.Validity);
				_state = State.CheckingLicense;
				_checkingLicensePanel.Show();
				MainformLockLicense();

				LicenseInfo checkInfo = CheckLicenseInfo();
				// A null result means the service gave no usable answer, either from an error or
				// from UNKNOWN. It is treated like a refusal, but nothing is stored.
				if(checkInfo != null && checkInfo.IsValid) {
					// l'ancienne licence faisant foi écrasée par la licence à jour
					Logger.Debug("LicenseMgr : new valid license received from web service at start");
					isCurrentLicenseValid = true;
					doStartChecker = true;
					SetLicenseInfo(checkInfo);
					_checkingLicensePanel.Hide();
					MainformUnlockLicense();
					_state = State.Licensed;
					}
				else {
					// info n'est pas valide ou le DS n'a pas répondu
					if(checkInfo != null) SetLicenseInfo(checkInfo);
					Logger.Debug("LicenseMgr : new license received from web service at start is invalid : showing request form (info is null? " + (checkInfo == null) + ")");
					ShowRequestForm();
					doStartChecker = false;
					}
				}
			else {
				// la licence est déjà valide : on ne fait pas de vérifications supplémentaires
				Logger.Debug("LicenseMgr : Checking license at start : license is valid since " + info.Datetime + " for " + info.Validity);
				doStartChecker = true;
				_state = State.Licensed;
				}

			// No timer runs while the request form is up. The OK click on that form starts it.
			if(doStartChecker) StartCheckerTimer(isCurrentLicenseValid);
			}

		private void MainformLockLicense() {
			Logger.Debug("LicenseMgr : locking mainform due to license");
			_mainForm.MustShowPanelCannotWork = false;
			// Locking logs the user off and stops messenger synchronisation until a licence is
			// granted.
			_mainForm.ForceLogOffIfLogged();
			_mainForm.MessengerSynchroEnabled = false;
			_mainForm.LockLicense();
			}
		private void MainformUnlockLicense() {
			Logger.Debug("LicenseMgr : unlocking mainform due to license");
			_mainForm.MessengerSynchroEnabled = true;
			_mainForm.MustShowPanelCannotWork = true;
			_mainForm.UnlockLicense();
			}

		private LicenseInfo GetLicenseInfo() {
			// Lazily built once from the XML the main form holds. Later calls return the cached
			// object, which SetLicenseInfo replaces.
			if(_info == null) {
				string content = _mainForm.LicenseInfo;
				_info = new LicenseInfo(content, _validity);
				}
			return _info;
			}

		private void ShowRequestForm() {
			// request form
			_requestForm.DeviceSerial.Text = "SN : " + _mainForm.GetDeviceSerial();
			// The name and reference are cleared on every showing, so each request is typed
			// afresh.
			_requestForm.DeviceName.Text = string.Empty;
			_requestForm.DeviceReference.Text = string.Empty;

			_requestForm.Show();

			_state = State.RequestingLicense;
			}

		private void SetLicenseInfo(LicenseInfo info) {
			_info = info;
			// The cache and the main form's stored XML are updated together, so both always hold
			// the same licence.
			_mainForm.LicenseInfo = info.ToXml();
			}

		private LicenseInfo CheckLicenseInfo() {
			try {
				// This is a process-wide ServicePointManager setting. It stops the HTTP client
				// from waiting for a 100-Continue reply before sending the request body.
				System.Net.ServicePointManager.Expect100Continue = false;
				var ws = new TrackAndTraceDataWebService.TrackAndTraceData();
				ws.Url = _checkLicenseWsUrl;
				ws.UserCredentialsValue = new TrackAndTraceDataWebService.UserCredentials { Username = _wsUsername, Password = _wsPassword };
				var retval = ws.IsAuthorizedV2(_mainForm.GetDeviceSerial(), _licenseType);
				// LICENSED gives a valid-flagged info and any other known status gives an invalid
				// one. UNKNOWN gives null. Exceptions below also give null.
				var info = retval != TrackAndTraceDataWebService.LicenseStatus.UNKNOWN ? new LicenseInfo(retval == TrackAndTraceDataWebService.LicenseStatus.LICENSED, _validity) : null;
				Logger.Debug("LicenseMgr : checking license with web service " + _checkLicenseWsUrl + ": status : " + retval);
				return info;
				}
			catch(Exception e) {
				Logger.Error("LicenceMgr - CheckLicenseInfo : ERROR : " + e);
				}

			return null;
			}

		private void StartCheckerTimer(bool valid) {
			// True selects the long licensed interval. False selects the short polling interval
			// used while a licence is missing or pending.
			int interval = valid ? _checkFrequencyLicensed : _checkFrequencyNotLicensed;
			Logger.Debug("LicenseMgr : start license timer with interval " + interval);
			_checkTimer.Start(interval);
			}

		private void TimerElapsed() {
			// timer elapsed : demande de vérification de la licence
			LicenseInfo info = CheckLicenseInfo();
			// If the service is unreachable, the cached licence is re-evaluated instead. A stored
			// licence can therefore lapse against its validity period without any server reply.
			if(info == null) {
				info = GetLicenseInfo();
				Logger.Debug("LicenseMgr : no info received from ws : using current info : valid?" + info.IsValid + " since " + info.Datetime + " for " + info.Validity);
				}

			if(info.IsValid) {
				switch(_state) {
					// The timer keeps its current licensed interval. Only the stored info is
					// refreshed.
					case State.Licensed:
						SetLicenseInfo(info);
						break;
					case State.LicenseRequested:
						_waitingLicensePanel.Hide();
						_requestForm.Hide();
						UnlockLicense(info);
						// The timer was polling at the not-licensed interval, so it is restarted
						// at the licensed one.
						StartCheckerTimer(true);
						break;
					default:
						Logger.Error("LicenceMgr - TimerElapsed : license granted in unexpected state : " + GetStateString());
						// The timer is not restarted here. It continues with whatever interval it
						// already had.
						UnlockLicense(info);
						break;
					}
				}
			else {
				SetLicenseInfo(info);
				switch(_state) {
					// A pending request keeps waiting. The timer continues polling at the short
					// interval.
					case State.LicenseRequested:
						break;
					default:
						if(_state != State.Licensed) Logger.Error("LicenceMgr - TimerElapsed : license revoked in unexpected state : " + GetStateString());
						MainformLockLicense();
						ShowRequestForm();
						// The timer stops after a revocation. It restarts only when the user
						// submits a new request.
						_checkTimer.Stop();
						break;
					}
				}
			}

		private string GetStateString() {
			switch(_state) {
				case State.CheckingLicense: return "CheckingLicense";
				case State.Licensed: return "Licensed";
				case State.LicenseRequested: return "LicenseRequested";
				case State.None: return "None";
				case State.RequestingLicense: return "RequestingLicense";
				// Falls back to the enum's own name for any value without an explicit case.
				default: return _state.ToString();
				}
			}

		private void UnlockLicense(LicenseInfo info) {
			// The state is set before the main form is unlocked, so a timer tick during unlock
			// already sees Licensed.
			_state = State.Licensed;
			SetLicenseInfo(info);
			MainformUnlockLicense();
			}

		private void RequestForm_OkButton_Click(object sender, EventArgs e) {
			SoundManager.PlaySound(SoundManager.Sound.Click);

			_deviceName = _requestForm.DeviceName.Text;
			_deviceReference = _requestForm.DeviceReference.Text;

			// Both fields are required. An empty one only shows a message and leaves the state and
			// the timer unchanged.
			if(string.IsNullOrEmpty(_deviceName) || string.IsNullOrEmpty(_deviceReference)) {
				ConfirmFormLauncher.ShowConfirmMsgWithClick("FillInInfoAsked", true, SoundManager.Sound.Bad);
				}
			else {
				Logger.Debug("LicenseMgr : sending license request for " + _deviceName + " / " + _deviceReference);
				SendLicenseRequest();
				_state = State.LicenseRequested;

				// Polls at the not-licensed interval until TimerElapsed sees a valid licence.
				StartCheckerTimer(false);

				_waitingLicensePanel.Show();
				}
			}

		private void SendLicenseRequest() {
			string projectName = _mainForm.GetProjectName();
			string deviceSerial = _mainForm.GetDeviceSerial();
			object[] data = Library.LicenseRequestDatamessage.GetData(_deviceName, _deviceReference, deviceSerial, projectName, _licenseType);

			if(!_connMgrInitDone) {
				// The category is allowed without authentication before the first send, because
				// the device has no licence yet.
				CompactConnectionManager.ConnectionMgr.GetConnectionMgr().AddUnauthenticatedCategoryAllowed("LicenseApplication");
				_connMgrInitDone = true;
				}

			ConnectionMgr.GetConnectionMgr().SendMessageNow(_mainForm.GetAckDataMsg("LicenseApplication", data));
			}

		private void WaitingPanel_bResend_Click(object sender, EventArgs e) {
			SoundManager.PlaySound(SoundManager.Sound.Click);
			// Resends the name and reference captured at the last OK click. The request form's
			// current text is not read again.
			SendLicenseRequest();
			}

		private void bClose_Click(object sender, EventArgs e) {
			SoundManager.PlaySound(SoundManager.Sound.Click);
			_mainForm.CloseApp();
			}

		private void bWaitingLicenseBack_Click(object sender, EventArgs e) {
			SoundManager.PlaySound(SoundManager.Sound.Click);
			// Only the panel is hidden. The state stays LicenseRequested and the timer keeps
			// polling.
			_waitingLicensePanel.Hide();
			}

		private enum State {
			/// <summary>
			/// Default value of _state before start-up sets it.
			/// </summary>
			None,
			Licensed,
			CheckingLicense,
			RequestingLicense,
			LicenseRequested,
			}
		}
	}
