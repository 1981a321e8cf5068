/*
 * Watches incoming GPS positions and raises enter and leave events for geofencing zones loaded
 * from the database. A single instance is created by the parameterized GetGeofencingMgr, which
 * subscribes to PositionMgr's new-position event and loads the zones.
 * EnableGeofencing(IGeofencingable) must also be called, or every position is treated as being in
 * the UNKNOWN state and no zone is tested. Each position goes through Geofencing, which skips a
 * set number of positions between tests. TestGeofencingZones then compares each zone's inside or
 * outside result with the last known state, kept in _geofencingStatusList or stored in the
 * database. GeofencingStatus decides, using the duration and percentage settings, when a change is
 * confirmed; the state is then saved and the event raised on a thread-pool thread.
 */
using System;
using System.Collections;

using CompactDatabaseManager;
using CompactLogManager;
using CompactPositionManager;
using CompactThreadHandler;

namespace CompactGPSManager
{
    /// <summary>
    /// Geofencing manager : this component detects if a gps position is inside a zone of geofencing.
    /// If so, the geofencing proceedings are launched : 
    /// - send an event to the application
    /// - save the state (ENTERING_ZONE / LEAVING_ZONE) in dB
    ///
    /// To use the geofencing, register to the events EnterGeofencingZoneNotifier and LeaveGeofencingZoneNotifier
    /// </summary>

    public class GeofencingMgr
    {
        /// <summary>
        /// Thrown when the parameterless accessor is used before the instance exists, and used
        /// internally by GeofencingError for logging. The message gets a leading CRLF.
        /// </summary>
        public class GeofencingException : Exception
        {
            public GeofencingException() : base() { }
            public GeofencingException(string message) : base(String.Concat("\r\n", message)) { }
        }

        #region VARIABLES

        const bool _THROW_ERROR = true;

        private DbHelperMgr _dbMgr;
        /// <summary>
        /// Replaced wholesale by GetGeofencingZones and iterated through Clone, so readers never
        /// enumerate the live list.
        /// </summary>
        private GeoFencingList _geofencingList = new GeoFencingList();
        private GeoFencingList _geofencingFilteredList = new GeoFencingList();
        private bool _geofencingEnabled = true;
        /// <summary>
        /// Keyed by zone Id with GeofencingStatus values. An entry is added the first time a zone
        /// is tested, and from then on in-memory state takes precedence over the database.
        /// </summary>
        private Hashtable _geofencingStatusList = new Hashtable();
        private IGeofencingable _geofencingable = null;

        /// <summary>
        /// After each tested position, the next N positions are skipped. For example, with N = 2
        /// the sequence is test, skip, skip, test. The counter starts at -1, so the first position
        /// is always tested.
        /// </summary>
        private int _numberGpsPosToDrop = -1;           // get 1 gps position, drop numberGpsPosToDrop position
        private int _counterGpsPosToDrop = -1;
        private int _interval = -1;                     // in milliseconds
        private int _geofencingDuration = -1;           // in second
        private int _geofencingPercentage = -1;         
        /// <summary>
        /// Acts as a reentrancy flag: a position that arrives while a test is still running is
        /// dropped, not queued.
        /// </summary>
        private bool _geofencingRunning = false;
        private bool _filteredGeofencing = false;

        #endregion

        #region SINGLETON
        private static GeofencingMgr _geofencingMgr = null;
        //////////////////////////////////////////////////////////////////////////////////////////
	    private GeofencingMgr(int numberGpsPosToDrop, int interval, DBHelperBase db, int geofencingDuration, int geofencingPercentage)
        {
            // The constructor subscribes to new positions and reads the zones at once, so the
            // database must be reachable when the instance is first created.
            _dbMgr = new DbHelperMgr(db);
            _numberGpsPosToDrop = numberGpsPosToDrop;
            _interval = interval;
            _geofencingDuration = geofencingDuration;
            _geofencingPercentage = geofencingPercentage;
            PositionMgr.GetPositionMgr().NewGPSPositionNotifier += new OnNewGPSPositionEventHandler(OnNewGPSPositionEvent);
            GetGeofencingZones();
        }
        /////////////////////////////////////////
        public static GeofencingMgr GetGeofencingMgr()
        {
            // The parameterless accessor works only after the parameterized overload has created
            // the instance.
            if (_geofencingMgr == null)
                throw new GeofencingException("The first time, you must use GeofencingMgr(int numberGpsPosToDrop, DBHelperBase db, int geofencingDuration, int geofencingPercentage)");

            return _geofencingMgr;
        }
        /////////////////////////////////////////
        public static GeofencingMgr GetGeofencingMgr(int numberGpsPosToDrop, int interval, DBHelperBase db, int geofencingDuration, int geofencingPercentage)
        {
            // The first call creates the instance. Later calls must pass the same drop count,
            // connection string, connector type, duration and percentage, or they throw. interval
            // is not compared, so a differing value is accepted and has no effect.
            if (_geofencingMgr == null)
                _geofencingMgr = new GeofencingMgr(numberGpsPosToDrop, interval, db, geofencingDuration, geofencingPercentage);
            else
            {
                // Verify if it's the same numberGpsPosToDrop, db, duration and percentage
                if (_geofencingMgr._numberGpsPosToDrop != numberGpsPosToDrop || _geofencingMgr._dbMgr.ConnectionString != db.ConnectionString || _geofencingMgr._dbMgr.ConnectorType != db.ConnectorType
                    || _geofencingMgr._geofencingDuration != geofencingDuration || _geofencingMgr._geofencingPercentage != geofencingPercentage)
                {
                    throw new Exception("The specified numberGpsPosToDrop, db, duration or percentage is not correct");
                }
            }

            return _geofencingMgr;
        }

        #endregion
        #region Geofencing

        private bool Geofencingable
        {
            // This becomes true once EnableGeofencing(IGeofencingable) has been given a non-null
            // instance; it gates GetCurrentGpsState.
            get { return (_geofencingable != null); }
        }

        public GeoFencingList GeofencingZones
        {
            get { return _geofencingList; }
        }

        /////////////////////////////////////////
        //                An ENTRY has been detected
        /////////////////////////////////////////
        #region OnEntryvoid

        private void OnEnteringGeofencingZoneThread(object param)
        {
            // Thread-pool entry point: the parameter is an object array with the zone at index 0.
            object[] p = (object[])param;
            OnEnteringGeofencingZone((GeoFencing)p[0]);
        }

        //-----------------------------------------

        public delegate void EnterGeofencingZoneEventHandler(GeoFencing geofencing);
        public event EnterGeofencingZoneEventHandler EnterGeofencingZoneNotifier;

        //-----------------------------------------

        protected virtual void OnEnteringGeofencingZone(GeoFencing geofencing)
        {
            // Runs on a thread-pool thread started by StartGeofencingEvent, so subscribers must
            // not assume they are on the position thread.
            if (EnterGeofencingZoneNotifier != null)
                EnterGeofencingZoneNotifier(geofencing);
        }

        #endregion
        /////////////////////////////////////////
        //                A LEAVE has been detected
        /////////////////////////////////////////

        #region OnLeavingvoid
        private void OnLeavingGeofencingZoneThread(object param)
        {
            object[] p = (object[])param;
            OnLeavingGeofencingZone((GeoFencing)p[0]);
        }

        //-----------------------------------------

        public delegate void LeaveGeofencingZoneEventHandler(GeoFencing geofencing);
        public event LeaveGeofencingZoneEventHandler LeaveGeofencingZoneNotifier;

        //-----------------------------------------

        protected virtual void OnLeavingGeofencingZone(GeoFencing geofencing)
        {
            if (LeaveGeofencingZoneNotifier != null)
                LeaveGeofencingZoneNotifier(geofencing);
        }

        #endregion

	    /////////////////////////////////////////
        //                Update DB
        /////////////////////////////////////////

        #region OngeofencingUpdateDB

        private void OnGeofencingUpdateDBThread(object param)
        {
            // Unpacks the bool put in the object array by UpdateDB.
            object[] p = (object[])param;
            OnGeofencingUpdateDB((bool)p[0]);
        }

        //-----------------------------------------

        public delegate void GeofencingUpdateDBEventHandler(bool resetSynchroNeeded);
        public event GeofencingUpdateDBEventHandler GeofencingUpdateDBNotifier;

        //-----------------------------------------

        protected virtual void OnGeofencingUpdateDB(bool resetSynchroNeeded)
        {
            if (GeofencingUpdateDBNotifier != null)
                GeofencingUpdateDBNotifier(resetSynchroNeeded);
        }
        #endregion
        ///////////////////////////////////////////
        #endregion

        /////////////////////////////////////////
        //                Call API
        /////////////////////////////////////////
        #region callAPI
        public void DisableGeofencing()
        {
            _geofencingEnabled = false;
        }
        public void EnableGeofencing()
        {
            _geofencingEnabled = true;
        }

        public void EnableFullGeofencing()
        {
            // Turns off filtering so that the full database list is tested again; the filtered
            // list itself is kept.
            DisableFilteredGeofencing();
            _geofencingEnabled = true;
        }


        public void DisableFilteredGeofencing()
        {
            _filteredGeofencing = false;
        }
        public void EnableFilteredGeofencing(GeoFencingList geofencingToTestList)
        {
            // Also enables geofencing. The given list is stored by reference and replaces any
            // earlier filtered list, while the full list stays as it is.
            EnableGeofencing();
            _filteredGeofencing = true;
            _geofencingFilteredList = geofencingToTestList;
        }

        public void GetGeofencingZones()
        {
            // Reloads every zone from the database, replacing the previous list reference.
            _geofencingList = _dbMgr.GetGeofencingZones();
        }

        // Get zones according to a specific category
        public GeoFencingList GetFilteredList(string category)
        {
            GeoFencingList gF = new GeoFencingList();
            GeoFencingList tmp = GeofencingZones.Clone();

            foreach (GeoFencing g in tmp)
            {
                // Uses C# string equality, which is exact and case-sensitive, so 'Depot' and
                // 'depot' are different categories.
                if (g.Category == category)
                {
                    gF.Add(g);
                }
            }

            return gF;
        }


        // Get zones whose reference is in the given list
        public GeoFencingList GetFilteredList(ArrayList referenceList)
        {
            GeoFencingList gF = new GeoFencingList();
            GeoFencingList tmp = GeofencingZones.Clone();

            foreach (GeoFencing g in tmp)
            {
                // Membership uses each element's Equals, so references must have the same type and
                // value as g.Reference.
                if (referenceList.Contains(g.Reference))
                {
                    gF.Add(g);
                }
            }

            return gF;
        }

        public bool UpdateDB()
        {
            // When the database reports that a reset is needed, subscribers are notified
            // asynchronously. The notifier argument is always false here, while the method itself
            // returns true.
            bool resetSynchroNeeded = _dbMgr.UpdateDB();

            if (resetSynchroNeeded)
            {
                bool _reset = false;
                ThreadHelper.PutInThreadPool(new MethodCall(OnGeofencingUpdateDBThread), new object[] { _reset }, "OnGeofencingUpdateDB");
            }

            return resetSynchroNeeded;
        }
        #endregion

        // Called when GpsPosition is received by the GpsMgr api
        private void OnNewGPSPositionEvent(GPSPosition p)
        {
            Geofencing(p);
        }

        // Indeed, the geofencing() method is called by the PosMgr class
        public void Geofencing(GPSPosition position)
        {
            // Does nothing while geofencing is disabled or while another test is running.
            if (_geofencingEnabled && _geofencingRunning == false)
            {
                _geofencingRunning = true;

                try
                {
                    // Compute only each "n" positions (must have been defined !!)

                    if (_counterGpsPosToDrop > 0)
                    {
                        // This position is skipped and only the countdown advances.
                        _counterGpsPosToDrop--;
                    }
                    else
                    {
                        // Test geofencing only when the position state is known
                        if (this.GetCurrentGpsState() != PositionMgr.PositionState.UNKNOWN)
                        {
                            TestGeofencingZones(position, _filteredGeofencing == true ? _geofencingFilteredList : _geofencingList);
                        }

                        // Reset counter for the new position
                        _counterGpsPosToDrop = _numberGpsPosToDrop;
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and not rethrown, so one failing zone check never breaks
                    // the caller's position event.
                    Logger.Error("GeofengingMgr - Geofencing() ERROR : " + e.ToString());
                }
                finally
                {
                    // The guard is always released, even after an exception, so the next position
                    // can be tested.
                    _geofencingRunning = false;
                }
            }

        }

        /// <summary>
        /// For each zone, inside or outside is compared with the last state. The first time a zone
        /// is seen, only its status is recorded and no event fires. After that, NeedGeofencingEvent
        /// decides whether the change is confirmed; if so, the state is saved, the status reset and
        /// the event raised.
        /// </summary>
        private void TestGeofencingZones(GPSPosition position, GeoFencingList list)
        {
            GeoFencingList tmp = list.Clone();

            foreach (GeoFencing g in tmp)
            {
                bool insideZone = g.IsInsideZone(position);
                object[] param = IsGeofencingStateChanged(g, insideZone);
                bool stateChanged = (bool)param[0];
                string geofencingState = (string)param[1];
                // An empty state string, returned when nothing changed, maps to LEAVING_ZONE here.
                GeofencingStatus.State enteringState = geofencingState == "GEOFENCING_ENTERING_ZONE" ? GeofencingStatus.State.ENTERING_ZONE : GeofencingStatus.State.LEAVING_ZONE;
                if (_geofencingStatusList.Contains(g.Id))
                {
                    GeofencingStatus gStatus = (GeofencingStatus)_geofencingStatusList[g.Id];
                    if (gStatus.NeedGeofencingEvent(stateChanged, enteringState, _geofencingDuration, _geofencingPercentage))
                    {
                        _dbMgr.UpdateGeofencingZoneState(g.Id, geofencingState);
                        gStatus.ResetStatus();
                        // The event direction is read from the status object after ResetStatus,
                        // while the database receives the string from IsGeofencingStateChanged.
                        StartGeofencingEvent(g, gStatus.GeofencingState == GeofencingStatus.State.ENTERING_ZONE ? "GEOFENCING_ENTERING_ZONE" : "GEOFENCING_LEAVING_ZONE"); 
                    }
                }
                else
                {
                    _geofencingStatusList.Add(g.Id, new GeofencingStatus(enteringState, stateChanged));
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any zone contains the position, and false for an empty list. It
        /// does not touch the stored states or raise events.
        /// </summary>
        public bool IsInsideZone(GPSPosition position, GeoFencingList list)
        {
            bool insideZone = false;
            GeoFencingList tmp = list.Clone();

            foreach (GeoFencing g in tmp)
            {
                insideZone = g.IsInsideZone(position);
                if (insideZone)
                    break;
            }

            return insideZone;
        }

        private object[] IsGeofencingStateChanged(GeoFencing geoFencing, bool insideZone)
        {
            bool stateChanged = false;
            string geofencingState = string.Empty;
            string geofencingPreviousState = string.Empty;

            if (_geofencingStatusList.Contains(geoFencing.Id))
            {
                GeofencingStatus gStatus = (GeofencingStatus)_geofencingStatusList[geoFencing.Id];
                // A pending, unconfirmed change means the previous state is the opposite of the
                // one recorded. For example, a recorded ENTERING_ZONE with StateChanged set yields
                // GEOFENCING_LEAVING_ZONE.
                if (gStatus.StateChanged)
                    geofencingPreviousState = gStatus.GeofencingState == GeofencingStatus.State.ENTERING_ZONE ? "GEOFENCING_LEAVING_ZONE" : "GEOFENCING_ENTERING_ZONE";
                else
                    geofencingPreviousState = gStatus.GeofencingState == GeofencingStatus.State.ENTERING_ZONE ? "GEOFENCING_ENTERING_ZONE" : "GEOFENCING_LEAVING_ZONE";
            }
            else
            {
                // verify if the state has been already saved in GEOFENCING TREATED table
                geofencingPreviousState = _dbMgr.GetGeofencingZoneState(geoFencing.Id);
            }

            // A transition exists when the position is outside and the previous state is not
            // LEAVING, or inside and the previous state is not ENTERING. An empty previous state
            // counts as a transition either way.
            if ((insideZone == false && geofencingPreviousState != "GEOFENCING_LEAVING_ZONE")
                || (insideZone == true && geofencingPreviousState != "GEOFENCING_ENTERING_ZONE"))
            {
                // send event and save state to DB
                geofencingState = insideZone == true ? "GEOFENCING_ENTERING_ZONE" : "GEOFENCING_LEAVING_ZONE";

                // With no known previous state, being outside is silently stored as the initial
                // LEAVING state without marking a change, while being inside counts as a change.
                if (geofencingPreviousState != string.Empty)
                    stateChanged = true;
                else if (insideZone == false)
                    _dbMgr.InsertGeofencingTreated(geoFencing.Id, geofencingState);
                else
                    stateChanged = true;

                Logger.Debug("'" + geoFencing.Name + "' : " + geofencingState);
            }

            // Returns a pair of the change flag and the new state string; the string is empty when
            // there is no transition.
            return new object[] { stateChanged, geofencingState };
        }

        private void StartGeofencingEvent(GeoFencing geofencing, string state)
        {
            try
            {
                // Any other state string is ignored. Dispatching through the thread pool keeps
                // subscriber work off the position-processing path.
                switch (state)
                {
                    case "GEOFENCING_ENTERING_ZONE":
                        ThreadHelper.PutInThreadPool(new MethodCall(OnEnteringGeofencingZoneThread), new object[] { geofencing }, "OnEnteringGeofencingZoneThread");
                        break;

                    case "GEOFENCING_LEAVING_ZONE":
                        ThreadHelper.PutInThreadPool(new MethodCall(OnLeavingGeofencingZoneThread), new object[] { geofencing }, "OnLeavingGeofencingZoneThread");
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Error("StartGeofencingEvent() : " + e.ToString());
            }
        }

        /////////////////////////////////////////
        //              PM compability
        /////////////////////////////////////////

        #region PM compability

        public void EnableGeofencing( IGeofencingable geofence )
        {
            // Required before any zone is tested, because GetCurrentGpsState returns UNKNOWN while
            // this is null.
            _geofencingable = geofence;
        }

        private CompactPositionManager.PositionMgr.PositionState GetCurrentGpsState()
        {
            // Without an interface, this logs an error on every position and reports UNKNOWN,
            // which blocks all testing.
            if( Geofencingable )
                return _geofencingable.GetCurrentPositionState();
            else
            {
                Logger.Error( "GeofencingMgr - GetCurrentGpsState() ERROR : EnableGeofencing() was not done => _geofencing interface is null." );
                return CompactPositionManager.PositionMgr.PositionState.UNKNOWN;
            }
        }
        #endregion PM compabilty

        /////////////////////////////////////////
        //              ERROR 
        /////////////////////////////////////////

        #region Error

        public static void GeofencingError(string msg)
        {
            // Wraps the message with a placeholder exception so that the two-argument overload can
            // log it the same way.
            GeofencingError(msg, new GeofencingException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
        }
        //////////////////////////////////////////
        public static void GeofencingError(string msg, Exception ex)
        {
            // Builds the message, then throws and catches it only to log it, so nothing ever
            // propagates to the caller. A DbRebootingException is logged at Debug level and
            // everything else at Error.
            string exceptionMsg = "CompactGPSManager - GeofencingMgr - " + msg + " - " + "\r\n" + "\r\n" + "EXCEPTION : " + ex.ToString();

            try
            {
                throw new GeofencingException(exceptionMsg);
            }
            catch(Exception e)
            {
                if (ex.GetType() == typeof(CompactDatabaseManager.DBHelperBase.DbRebootingException))
                    Logger.Debug(e.ToString());
                else
                    Logger.Error(e.ToString());
            }
        }
        #endregion Error
    }
}
