/*
 * Classifies the latest GPS fix as UNKNOWN, STOPPED or DRIVING and raises an event only when that
 * classification changes. A one-shot timer is created idle and is armed only once SetGpsEngine
 * accepts an engine. Each tick reads the engine's last position, derives a state, and then re-arms
 * itself in a finally block, so the checks keep running after a failure. The check interval,
 * maximum fix age and debug logging come from synchronized parameters that are read again on every
 * tick.
 */
using System;
using CompactUtilities.SynchronizedParameters;
using ServiceLocation.Services;

namespace CompactPositionManager
{
	public class XPFPositionManager : IPositionManager
	{
		#region singleton
		private static XPFPositionManager _instance = null;
		private static readonly object _instanceLock = new object();

		/// <summary>
		/// The single-argument Timer constructor leaves the timer disabled, so no tick can run
		/// before ScheduleStateCheck is called.
		/// </summary>
		private XPFPositionManager()
		{
			_trCheckState = new System.Threading.Timer(trCheckState_Elapsed);
		}

		/// <summary>
		/// The lock makes sure that concurrent first accesses still create only one instance.
		/// </summary>
		public static XPFPositionManager Instance
		{
			get
			{
				lock (_instanceLock)
				{
					if (_instance == null)
					{
						_instance = new XPFPositionManager();
					}
					return _instance;
				}
			}
		}
		#endregion singleton

		System.Threading.Timer _trCheckState;
		/// <summary>
		/// Set once by SetGpsEngine; the timer is not armed before then, so the tick never runs
		/// against a null engine.
		/// </summary>
		private IGpsEngine _gps;
		/// <summary>
		/// Compared in SetState so that subscribers hear only about transitions, not about every
		/// tick.
		/// </summary>
		private PositionState _currentState;
		private event Action<PositionState> GpsStatusChanged;
		/// <summary>
		/// Exposes the private event only through IPositionManager; SetState is the one place that
		/// raises it.
		/// </summary>
		event Action<PositionState> IPositionManager.GpsStatusChanged
		{
			add
			{
				GpsStatusChanged += value;
			}
			remove
			{
				GpsStatusChanged -= value;
			}
		}

		/// <summary>
		/// Delay in milliseconds before the next check; with the default 20000, a check runs about
		/// every 20 seconds.
		/// </summary>
		private SynchedParameter<int> _checkInterval = new SynchedParameter<int>("15002_checkStateIntervalMs", Convert.ToInt32, ParameterType.DEVICE_OR_PROJECT, 20000);
		/// <summary>
		/// A fix counts as UNKNOWN once its age is above this value; with the default, a fix 121 s
		/// old is stale and one exactly 120 s old is still good.
		/// </summary>
		private SynchedParameter<int> _maxAgeSeconds = new SynchedParameter<int>("15002_maxAgeSeconds", Convert.ToInt32, ParameterType.DEVICE_OR_PROJECT, 120);
		private SynchedParameter<bool> _logEnabled = new SynchedParameter<bool>("15002_logCheckState", Convert.ToBoolean, ParameterType.DEVICE_OR_PROJECT, false);

		private void trCheckState_Elapsed(object o)
		{
			try
			{
				var lastPos = _gps.GetLastPosition();
				if (lastPos == null)
				{
					Log("trCheckState_Elapsed : position is null");
					SetState(PositionState.UNKNOWN);
				}
				else
				{
					// The age is measured against DateTime.UtcNow, so DateTimeSat must be in UTC
					// for the comparison to be right.
					double age = (DateTime.UtcNow - lastPos.DateTimeSat).TotalSeconds;
					if (age > _maxAgeSeconds.Value)
					{
						Log("trCheckState_Elapsed : position too old: now - {0} > {1} seconds", lastPos.DateTimeSat, _maxAgeSeconds.Value);
						SetState(PositionState.UNKNOWN);
					}
					else
					{
						Log("trCheckState_Elapsed : good position at {0} with speed {1}", lastPos.DateTimeSat, lastPos.Speed);
						// Only a speed of exactly 0.0 counts as STOPPED. Any other value, even a
						// tiny one, is DRIVING.
						SetState((lastPos.Speed == 0.0 ? PositionState.STOPPED : PositionState.DRIVING));
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, because it would otherwise escape on
				// the timer thread.
				CompactLogManager.Logger.Error("XPFPositionManager.trCheckState_Elapsed : ERROR : " + ex);
			}
			finally
			{
				// Re-arming in finally keeps monitoring alive; without it, a single exception or a
				// null engine call would stop all further checks.
				ScheduleStateCheck();
			}
		}

		private void ScheduleStateCheck()
		{
			// A period of -1 means there are no periodic callbacks, so ticks never overlap, and a
			// changed interval takes effect at the next re-arm.
			_trCheckState.Change(_checkInterval.Value, -1); //execute only once!
		}

		private void SetState(PositionState state)
		{
			// The log entry and the assignment happen on every tick, but the event fires only when
			// the state differs.
			bool change = state != _currentState;
			Log("SetState : {0} -> {1}", _currentState, state);
			_currentState = state;

			// Handlers run on the timer's thread, not on the UI thread.
			if (change && GpsStatusChanged != null)
				GpsStatusChanged(_currentState);
		}

		private void Log(string fmt, params object[] parameters)
		{
			// While logging is disabled, no formatting work is done.
			if (_logEnabled.Value)
			{
				// String.Format is skipped when there are no arguments, so a message containing
				// literal braces is not parsed as a format string.
				if (parameters.Length > 0)
					fmt = string.Format(fmt, parameters);
				CompactLogManager.Logger.Debug("XPFPositionMgr - " + fmt);
			}
		}

		/// <summary>
		/// Accepts only the first non-null engine and returns false for null or for any
		/// replacement. On success it arms the first check, which runs after one interval.
		/// </summary>
		public bool SetGpsEngine(IGpsEngine gps)
		{
			if (gps == null)
			{
				CompactLogManager.Logger.Error("XPFPositionManager.SetGpsEngine : gps cannot be null\r\n" + Environment.StackTrace);
				return false;
			}

			if (_gps != null)
			{
				CompactLogManager.Logger.Error("XPFPositionManager.SetGpsEngine : current gps engine is not null! It's a " + _gps.GetType().FullName + " that cannot be replaced by a " + gps.GetType().FullName + "\r\n" + Environment.StackTrace);
				return false;
			}
			_gps = gps;
			ScheduleStateCheck();
			return true;
		}

	}
}
