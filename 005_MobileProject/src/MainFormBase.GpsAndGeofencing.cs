using System;
using CompactConnectionManager;
using CompactGPSManager;
using CompactLogManager;
using CompactPositionManager;
using CompactThreadHandler;

namespace MobileProject
{
	public partial class MainFormBase
	{
		#region GPS

		private void OnGPSConnectedEvent()
		{
			Logger.In();
			ManageSyncEvent(GPSConnected, "GPSConnected");
		}

		private void GPSConnected(object o)
		{
			_currentPositionState = _posMgr.CurrentPositionState;
			ShowGpsState();
		}

		private void OnGPSLostEvent()
		{
			Logger.In();
			ManageSyncEvent(GPSLost, "GPSLost");
		}

		private void GPSLost(object o)
		{
			OnGPSLost();
		}

		/// <summary>
		/// Without a GPS the position state is unknown.
		/// </summary>
		private void OnGPSLost()
		{
			Logger.In();
			_currentPositionState = PositionMgr.PositionState.UNKNOWN;
			ShowGpsState();
		}

		/// <summary>
		/// The three title panels overlap; the one of the current state is brought to the front.
		/// </summary>
		private void ShowGpsState()
		{
			switch (_currentPositionState)
			{
				case PositionMgr.PositionState.DRIVING:
					pnGpsStateDriving.BringToFront();
					break;
				case PositionMgr.PositionState.STOPPED:
					pnGpsStateStopped.BringToFront();
					break;
				default:
					pnGpsStateUnknown.BringToFront();
					break;
			}
		}

		private void InitTimerGPSData()
		{
			Logger.In();
			_trGPSRefresh = ThreadHelper.CreateTimer(GPSRefreshTick, _GPSRefreshInterval, "GPSRefreshTick");
			_trGPSRefresh.Start();
		}

		private void StopGPSRefresh()
		{
			Logger.In();
			if (_trGPSRefresh != null)
				_trGPSRefresh.Stop();
		}

		/// <summary>
		/// Keeps each new position for the GPS data messages (when GPS data is on) and follows the
		/// position state: title panels and job phases.
		/// </summary>
		private void GPSRefreshTick(object o)
		{
			GPSPosition position = _posMgr.GetLastPosition();
			if (GPSData && position != null && (_lastGpsP == null || !position.IsEqual(_lastGpsP)))
			{
				_gpsPositionsToSend.Add(position);
				_lastGpsP = position;
			}
			PositionMgr.PositionState state = _posMgr.CurrentPositionState;
			if (state != _currentPositionState)
			{
				_previousPositionState = _currentPositionState;
				_currentPositionState = state;
				ManageSyncEvent(GPSStateChanged, "GPSStateChanged");
				if (_jobMgrEnabled)
					JobManagerManageChangedState(state);
			}
		}

		private void GPSStateChanged(object o)
		{
			ShowGpsState();
		}

		/// <summary>
		/// Sends the kept positions in one "GpsData" message before a poll, each as
		/// { device, date, latitude, longitude, speed, altitude, quality, heading, state, driver,
		/// vehicle, trailer }.
		/// </summary>
		private void SendGpsData()
		{
			lock (_sendGpsData)
			{
				if (_gpsPositionsToSend.Count == 0)
					return;
				object[] data = new object[_gpsPositionsToSend.Count];
				string state = PositionMgr.PositionStateToString(_currentPositionState);
				for (int i = 0; i < data.Length; i++)
				{
					GPSPosition p = _gpsPositionsToSend.GetItem(i);
					object[] position = new object[_NB_PARAMS_GPSDATA];
					position[0] = p.DeviceId;
					position[1] = p.DateTimeSat;
					position[2] = p.Point.Latitude;
					position[3] = p.Point.Longitude;
					position[4] = p.Speed;
					position[5] = p.Altitude;
					position[6] = p.Quality;
					position[7] = p.Heading;
					position[8] = state;
					position[9] = DriverId;
					position[10] = VehicleId;
					position[11] = TrailerId;
					data[i] = position;
				}
				ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("GpsData", data));
				_gpsPositionsToSend.Clear();
			}
		}

		#endregion

		#region Geofencing

		protected virtual void OnEnteringGeofencingZoneEvent(GeoFencing geofencing)
		{
			Logger.Debug("Entering geofencing zone " + geofencing.Id + " '" + geofencing.Name + "'");
		}

		protected virtual void OnLeavingGeofencingZoneEvent(GeoFencing geofencing)
		{
			Logger.Debug("Leaving geofencing zone " + geofencing.Id + " '" + geofencing.Name + "'");
		}

		/// <summary>
		/// The zones are downloaded again when the geofencing database asks for it.
		/// </summary>
		private void OnGeofencingUpdateDBEvent(bool resetSynchroNeeded)
		{
			Logger.In();
			if (resetSynchroNeeded)
				ResetSynchro(_tAndTGeofencingSyncName);
		}

		#endregion

		#region Form timers

		private void StartGeneralTimer()
		{
			Logger.In();
			trGeneral.Enabled = true;
			trSystemTime.Enabled = true;
		}

		#endregion

		#region Start

		/// <summary>
		/// Options screen: device, last ping, APN list, and the buttons this configuration offers.
		/// </summary>
		private void InitializeOptions()
		{
			Logger.In();
			_this.GetLabelSerial().Text = Code;
			_this.GetLabelDeviceName().Text = _deviceName;
			_this.GetLabelLastPing().Text = LastPing;
			_this.GetLabelApn().Visible = _apnListEnabled;
			_this.GetComboBoxApn().Visible = _apnListEnabled;
			if (_apnListEnabled)
				FillInApnList(_this.GetComboBoxApn());
			_this.GetButtonGps().Visible = _gpsPosition;
			_this.GetButtonLogOff().Visible = IsProduct && LoginPanel != null;
			_this.InitCustomOptions();
		}

		/// <summary>
		/// Applies again the specific-log switches that the remote commands persisted.
		/// </summary>
		private void RecoverLoggersState()
		{
			Logger.In();
			using (ThreadLock.Lock(_enabledLoggers.SyncRoot))
			{
				foreach (string logTypeStr in _enabledLoggers)
					SpecificLogger.EnableLogging(SpecificLogger.StringToType(logTypeStr));
			}
			if (SpecificLogOnlyWhenFlush)
				SpecificLogger.EnableLogOnlyWhenFlush();
		}

		#endregion
	}
}
