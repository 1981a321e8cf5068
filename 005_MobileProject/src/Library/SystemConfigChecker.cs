/*
 * Watches whether mobile data and GPS are usable. When either is not, it shows a confirm message,
 * and OK on that message opens the matching Android settings screen. Setup happens in
 * OnReadConfig, which subscribes to application start only when the XML enables the feature; at
 * start a routine check runs at once. Two one-shot timers then take turns. The routine timer
 * re-arms itself at the long interval while all is fine. The aggressive timer re-arms itself at
 * the short interval while a message is open, and it cancels that message once the condition
 * clears. Both timer callbacks run their checks on the main thread and share _msgHandle and
 * _msgIsForData.
 */
using Android.Content;
using Android.Locations;
using Android.Net;
using Android.OS;
using CompactFormManager;
using CompactFormManager.Handles;
using CompactLogManager;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using MobileProject.Library;
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Timer = System.Threading.Timer;

namespace MobileProject.Library
{
	/// <summary>
	/// Class who detect if some requirements for the app are not met (such as internet connexion, or gps is disabled and propose to launch the appropriate config screen.
	/// </summary>
	internal class SystemConfigChecker
	{
		#region FIELDS
		/// <summary>
		/// Source of the config and application-start events, the system services, the content
		/// resolver, and the launching of settings activities.
		/// </summary>
		private readonly MainFormBase _mainform;
		/// <summary>
		/// Both intervals are in seconds and are turned into milliseconds only when a timer is
		/// armed.
		/// </summary>
		private SynchedParameter<int> _intervalLong;
		private SynchedParameter<int> _intervalShort;
		/// <summary>
		/// Only RoutineCheck reads these switches; AggressiveCheck re-tests whichever condition the
		/// open message is about, whatever the switches now say.
		/// </summary>
		private SynchedParameter<bool> _checkData;
		private SynchedParameter<bool> _checkGps;
		//
		private Timer _trRoutine;
		/// <summary>
		/// Created disarmed and armed only by PostAggressiveCheck, so it runs only after a message
		/// has been shown or found open.
		/// </summary>
		private Timer _trAggressive;
		/// <summary>
		/// Non-null while a confirm message is on screen, so at most one message shows at a time.
		/// It is cleared by the click callback, by AggressiveCheck when the condition clears, or by
		/// RoutineCheck's catch.
		/// </summary>
		private ConfirmMsgHandle _msgHandle;
		/// <summary>
		/// Tells AggressiveCheck which condition to re-test: true for data, false for GPS.
		/// </summary>
		private bool _msgIsForData;
		#endregion FIELDS

		public SystemConfigChecker(MainFormBase mainform)
		{
			_mainform = mainform;
			// Subscribing here means nothing is scheduled until the config has been read.
			_mainform.OnReadConfig += OnReadConfig;
		}

		#region INIT
		/// <summary>
		/// If the systemConfigChecker node is missing or enabled is false, no parameters are built
		/// and no timers are ever created.
		/// </summary>
		private void OnReadConfig(XmlDocument config)
		{
			bool enabled = false;
			var node = config.DocumentElement.SelectSingleNode("systemConfigChecker");
			if (node != null)
			{
				node.ConvertSingleNodeText<bool>("/*/systemConfigChecker/enabled", Convert.ToBoolean, out enabled);
				if (enabled)
				{
					_intervalLong = ReadInterval(node, true);
					_intervalShort = ReadInterval(node, false);
					_checkData = new SynchedParameter<bool>("15003checkData", Convert.ToBoolean, ParameterType.DEVICE_OR_PROJECT, true);
					_checkGps = new SynchedParameter<bool>("15003checkGPS", Convert.ToBoolean, ParameterType.DEVICE_OR_PROJECT, true);
					_mainform.OnApplicationStarted += Mainform_OnApplicationStarted;
				}
			}
		}

		/// <summary>
		/// The XML value is only the default of the synchronized parameter. isLong picks both the
		/// element name and the parameter name; for example, true reads intervalLong.
		/// </summary>
		private static SynchedParameter<int> ReadInterval(XmlNode root, bool isLong)
		{
			int value;
			string sXml = isLong ? "intervalLong" : "intervalShort";
			string paramName = isLong ? "15003intervalLongSec" : "15003intervalShortSec";
			root.ConvertSingleNodeText<int>("/*/systemConfigChecker/" + sXml, Convert.ToInt32, out value);
			return new SynchedParameter<int>(paramName, Convert.ToInt32, ParameterType.PROJECT, value);
		}
		#endregion INIT

		#region TIMERS
		private void Mainform_OnApplicationStarted(bool atStart)
		{
			// Only the first start (atStart true) creates the timers, so later starts do not
			// replace them.
			if (atStart)
			{
				// Due 0 and period -1: fires once right away; every later run is re-armed through
				// Change.
				_trRoutine = new Timer(OnRoutineTick, null, 0, -1);
				_trAggressive = new Timer(OnAggressiveTick, null, -1, -1);
			}
		}

		private void OnRoutineTick(object state)
		{
			// Timer callbacks come on a pool thread, while the dialog and shared fields are
			// handled on the main thread.
			Utility.InvokeOnMainThread(RoutineCheck);
		}
		private void RoutineCheck()
		{
			try
			{
				if (_msgHandle == null)
				{
					DataConfigured reason;
					// Data is tested before GPS, so if both fail only the data message shows; GPS
					// is reported in a later round. The lambda captures reason, so OK opens the
					// screen for the cause found when the message was shown.
					if (_checkData.Value && !IsDataConfigured(out reason))
					{
						Log("RoutineCheck : data not ok: " + reason);
						_msgHandle = ConfirmFormLauncher.ShowConfirmMsgWithClick("msgDataNotConfigured", true, SoundManager.Sound.CONFIRM, -1,
							obj =>
							{
								// The handle is cleared before anything else, so the rescheduled
								// routine check may show a new message.
								_msgHandle = null;
								if (obj == DialogResult.OK)
								{
									ShowDataConfig(reason);
								}
								PostRoutineCheck();
							});
						_msgIsForData = true;
						// While the message is open, the short timer polls the same condition so
						// the message can be withdrawn by itself.
						PostAggressiveCheck();
					}
					else if (_checkGps.Value && !IsGpsConfigured())
					{
						Log("RoutineCheck : gps not ok");
						_msgHandle = ConfirmFormLauncher.ShowConfirmMsgWithClick("msgGpsNotConfigured", true, SoundManager.Sound.CONFIRM, -1,
							obj =>
							{
								_msgHandle = null;
								if (obj == DialogResult.OK)
								{
									ShowGpsConfig();
								}
								PostRoutineCheck();
							});
						_msgIsForData = false;
						PostAggressiveCheck();
					}
					else
					{
						Log("RoutineCheck : all is ok");
						PostRoutineCheck();
					}
				}
				else
				{
					// A message still open hands control back to the short-interval polling.
					Log("RoutineCheck : there is a current message : post aggressive check");
					PostAggressiveCheck();
				}
			}
			catch (Exception e)
			{
				// Clearing the handle lets the next routine run show a fresh message.
				_msgHandle = null;
				Logger.Error("SystemConfigChecker - RoutineCheck : " + e);
				PostRoutineCheck();
			}
		}
		private void OnAggressiveTick(object state)
		{
			Utility.InvokeOnMainThread(AggressiveCheck);
		}
		private void PostRoutineCheck()
		{
			Log("Routine check scheduled in {0}s", _intervalLong.Value);
			// Seconds to milliseconds, one-shot; for example 300 gives a due time of 300000 ms.
			_trRoutine.Change(_intervalLong.Value * 1000, -1);

		}
		private void PostAggressiveCheck()
		{
			Log("Aggressive check scheduled in {0}s", _intervalShort.Value);
			_trAggressive.Change(_intervalShort.Value * 1000, -1);
		}
		#endregion TIMERS

		private static void Log(string fmt,params object[] parameters)
		{
		}
		/// <summary>
		/// Runs while a message may be open. If the condition has cleared it cancels the message;
		/// if not, it polls again. With no message open, it returns to the long interval.
		/// </summary>
		private void AggressiveCheck()
		{
			try
			{
				if (_msgHandle!=null)
				{
					if (_msgIsForData)
					{
						DataConfigured reason;
						if (IsDataConfigured(out reason))
						{
							Log("AggressiveCheck : already notified for data but ok now");
							_msgHandle.Cancel();
							_msgHandle = null;
						}
						else
						{
							Log("AggressiveCheck : already notified for data but still not ok");
							PostAggressiveCheck();
						}
					}
					else
					{
						if (IsGpsConfigured())
						{
							Log("AggressiveCheck : already notified for gps but ok now");
							_msgHandle.Cancel();
							_msgHandle = null;
						}
						else
						{
							Log("AggressiveCheck : already notified for gps but still not ok");
							PostAggressiveCheck();
						}
					}
				}
				else
				{
					Log("AggressiveCheck : no current message shown, post routine check");
					PostRoutineCheck();
				}
			}
			catch (Exception e)
			{
				// A failure keeps polling at the short interval.
				Logger.Error("SystemConfigChecker - AggressiveCheck : "+e);
				PostAggressiveCheck();
			}
		}

		#region DATA CHECK
		/// <summary>
		/// OK_NOT_CONNECTED means no network is active but no setting was found that blocks mobile
		/// data.
		/// </summary>
		public enum DataConfigured
		{
			OK_CONNECTED, 
			AIRPLANE_MODE, 
			DATA_NOT_ENABLED, 
			OK_NOT_CONNECTED, 
			ROAMING_NOT_ENABLED
		}

		/// <summary>
		/// The checks stop at the first decisive step: an active or connecting network gives
		/// OK_CONNECTED; airplane mode on gives false; mobile data off gives false; roaming with
		/// data roaming off gives false; otherwise OK_NOT_CONNECTED. A setting that cannot be read
		/// counts as airplane off, data on and roaming on, so an unknown value never triggers a
		/// prompt.
		/// </summary>
		internal bool IsDataConfigured(out DataConfigured details)
		{
			// network may be available when on wifi
			var connectivityManager = (ConnectivityManager)_mainform.GetSystemService(Context.ConnectivityService);
			if (connectivityManager.ActiveNetworkInfo != null && connectivityManager.ActiveNetworkInfo.IsConnectedOrConnecting)
			{
				details = DataConfigured.OK_CONNECTED;
				return true;
			}

			bool? airplaneMode;
			// From SDK 17 the airplane setting is read from Settings.Global, below that from
			// Settings.System.
			if ((int)Build.VERSION.SdkInt >= 17)
			{
				// -1 is passed as the default and serves as the "not readable" marker.
				var result = global::Android.Provider.Settings.Global.GetInt(_mainform.ContentResolver, "airplane_mode_on", -1);
				if (result == -1)
				{
					Logger.Debug("Could not read airplane mode from global settings\r\n" + System.Environment.StackTrace);
					airplaneMode = null;
				}
				else
				{
					airplaneMode = result == 0 ? false : true;
				}
			}
			else
			{
				var result = global::Android.Provider.Settings.System.GetInt(_mainform.ContentResolver, "airplane_mode_on", -1);
				if (result == -1)
				{
					Logger.Debug("Could not read airplane mode from system settings\r\n" + System.Environment.StackTrace);
					airplaneMode = null;
				}
				else
				{
					airplaneMode = result == 0 ? false : true;
				}
			}
			if (airplaneMode == null)
			{
				Logger.Debug("SystemConfigChecker.IsDataConfigured : airplaneMode is null, assume false");
				airplaneMode = false;
			}
			if (airplaneMode.Value)
			{
				// if airplane mode is on network is never available.
				details = DataConfigured.AIRPLANE_MODE;
				return false;
			}

			bool? mobileDataEnabled = null;
			var resolver = _mainform.ContentResolver;

			// Check mobile_data in Settings.Secure.
			var result1 = global::Android.Provider.Settings.Secure.GetInt(resolver, "mobile_data", -1);
			if (result1 != -1)
			{
				mobileDataEnabled = result1 != 0 ? true : false;
			}
			else
			{
				Logger.Debug("Could not get mobile_data from Settings.Secure.");
				// If the method above doesn't work, try checking Settings.Global.
				if ((int)Build.VERSION.SdkInt >= 17)
				{
					var result2 = global::Android.Provider.Settings.Global.GetInt(resolver, "mobile_data", -1);
					if (result2 != -1)
					{
						mobileDataEnabled = result2 != 0 ? true : false;
					}
				}
			}

			// If mobileDataIsEnabled is still null, try calling getMobileDataEnabled()
			if (mobileDataEnabled == null)
			{
				Logger.Debug("Try to call getMobileDataEnabled through reflection [#15003]");
				// Looked up on the Java class of the connectivity manager at run time, since the
				// method is not part of the bound API.
				var m = connectivityManager.Class.GetMethod("getMobileDataEnabled");
				if (m != null)
				{
					try
					{
						mobileDataEnabled = (bool)m.Invoke(connectivityManager);
					}
					catch (Exception exc)
					{
						Logger.Debug("Error while calling getMobileDataEnabled : " + exc + "\r\nStack: " + System.Environment.StackTrace);
						mobileDataEnabled = null;
					}
				}
				else
				{
					Logger.Debug("method getMobileDataEnabled not found [#15003]");
					mobileDataEnabled = null;
				}
			}
			if (mobileDataEnabled == null)
			{
				Logger.Debug("SystemConfigChecker.IsDataConfigured : mobileDataEnabled is null, assume true");
				mobileDataEnabled = true;
			}
			if (!mobileDataEnabled.Value)
			{
				// data is not allowed to be used instead of wifi
				details = DataConfigured.DATA_NOT_ENABLED;
				return false;
			}

			var telephonyManager = (global::Android.Telephony.TelephonyManager)_mainform.GetSystemService(Context.TelephonyService);
			// The roaming setting matters only while the phone is actually on a roaming network.
			if (telephonyManager.IsNetworkRoaming)
			{
				// data connection is enabled, check if roaming is enabled
				bool? roamingEnabled;
				if ((int)Build.VERSION.SdkInt >= 17)
				{
					// The returned bool is ignored; the nullable out value already carries
					// "unreadable" as null.
					GetBooleanSetting(global::Android.Provider.Settings.Global.GetInt, "data_roaming", out roamingEnabled);
				}
				else
				{
					GetBooleanSetting(global::Android.Provider.Settings.System.GetInt, "data_roaming", out roamingEnabled);
				}
				if (roamingEnabled == null)
				{
					Logger.Debug("SystemConfigChecker.IsDataConfigured : roamingEnabled is null, assume true");
					roamingEnabled = true;
				}
				if (roamingEnabled.Value)
				{
					// data connection is enabled, app is on EDGE,3G or 4G connections, now check roaming.
					details = DataConfigured.OK_NOT_CONNECTED;
					return true;
				}

				details = DataConfigured.ROAMING_NOT_ENABLED;
				return false;
			}

			details = DataConfigured.OK_NOT_CONNECTED;
			return true;
		}
		private delegate int IntSettingGetter(global::Android.Content.ContentResolver resolver, string key, int defaultValue);
		/// <summary>
		/// Turns an integer setting into a nullable bool: -1 gives null and false; any other value
		/// gives true when non-zero, so 1 → true and 0 → false.
		/// </summary>
		private bool GetBooleanSetting(IntSettingGetter getSetting, string key, out bool? value)
		{
			var resolver = _mainform.ContentResolver;
			var result = getSetting(resolver, key, -1);
			if (result == -1)
			{
				value = null;
				return false;
			}

			value = result != 0;
			return true;
		}

		/// <summary>
		/// Start some activity to configure system features
		/// </summary>
		/// <remarks>https://developer.android.com/reference/android/provider/Settings.html#ACTION_DATA_ROAMING_SETTINGS</remarks>
		private void StartActivity(string sIntent)
		{
			var intent = new Intent(sIntent);
			intent.SetFlags(ActivityFlags.NewTask);
			_mainform.StartActivity(intent);
		}

		internal void ShowDataConfig(DataConfigured reason)
		{
			string sIntent;
			// Maps each failure to a settings screen. DATA_NOT_ENABLED opens the general settings
			// on SDK 21 and up and the data roaming screen below that. OK_CONNECTED and
			// OK_NOT_CONNECTED open nothing and are only logged.
			switch (reason)
			{
				case DataConfigured.AIRPLANE_MODE:
					sIntent = "android.settings.AIRPLANE_MODE_SETTINGS";
					break;

				case DataConfigured.DATA_NOT_ENABLED:
					if ((int)Build.VERSION.SdkInt >= 21)
					{
						sIntent = "android.settings.SETTINGS";
					}
					else
					{
						sIntent = "android.settings.DATA_ROAMING_SETTINGS";
					}
					break;

				case DataConfigured.ROAMING_NOT_ENABLED:
					sIntent = "android.settings.DATA_ROAMING_SETTINGS";
					break;

				case DataConfigured.OK_CONNECTED:
				default:
					Logger.Debug("No screen to show to configure data due to reason " + reason);
					return;
			}
			StartActivity(sIntent);
		}
		#endregion DATA CHECK

		#region GPS CHECK
		internal bool IsGpsConfigured()
		{
			var lm = (LocationManager)_mainform.GetSystemService(Context.LocationService);
			// Only the GPS provider counts, so network-only location is reported as not
			// configured.
			return lm.IsProviderEnabled(LocationManager.GpsProvider);
		}
		internal void ShowGpsConfig()
		{
			StartActivity("android.settings.LOCATION_SOURCE_SETTINGS");
		}
		#endregion GPS CHECK
	}
}
