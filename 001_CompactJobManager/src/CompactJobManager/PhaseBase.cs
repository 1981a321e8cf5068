/*
 * Base class for one phase of a job. It records when the phase was worked as a list of closed
 * from/to intervals plus at most one open interval, and keeps a TimeCounter running alongside
 * them. Start opens the first interval and the timer. Suspend, SplitFromTo, Recover, Finish and
 * Cancel close the open interval into the list, and Restart opens a new one. The status becomes
 * Current on start or restart and Done on finish. GetDuration adds up the non-cancelled intervals.
 * The state is flattened into object arrays, whose length lets the readers recognise older
 * layouts, and subclasses supply the concrete serialization, GPS state per type and logging.
 */
using System;
using System.Collections.Generic;
using CompactFormatter;
using CompactUtilities;
using CompactLogManager;
using CompactPositionManager;
using Newtonsoft.Json;
using TimeZoneHelper;

namespace CompactJobManager
{
    public abstract class PhaseBase
    {
        string _type = string.Empty;
        string _defaultDriverDrivingStatus = string.Empty;
        string _defaultDriverStoppedStatus = string.Empty;
        string _name = string.Empty;
        string _description = string.Empty;
        int _sequence = 0;
        StatusCode _status = StatusCode.None;
        /// <summary>
        /// Closed intervals. CloseFromTo appends to this list, and GetDuration reads each entry's
        /// To date.
        /// </summary>
        FromToList _fromTos = new FromToList();
        /// <summary>
        /// The interval currently open; null while the phase is suspended, finished or not yet
        /// started.
        /// </summary>
        FromTo _currentFromTo = null;
        bool _canBeInterrupted = false;
        PhaseStateList _allowedStates = new PhaseStateList();
        /// <summary>
        /// Null until Start creates it, and null again after Reset or Cancel. Suspend, Finish and
        /// Restart call it without a null check, so Start must have run first.
        /// </summary>
        TimeCounter _timeWatcher = null;
        string _defaultDriverStatus = string.Empty;
        PositionMgr.PositionState _gpsState = PositionMgr.PositionState.UNKNOWN;

        /// <summary>
        /// IsAllowed reads BOTH as matching DRIVING or STOPPED.
        /// </summary>
        public enum State
        {
            NONE = 0,
            DRIVING = 10,
            STOPPED = 20,
            BOTH = 30,
        }

        /// <summary>
        /// Start and Restart set Current, Finish sets Done, and Reset returns to None.
        /// </summary>
        public enum StatusCode
        {
            None = 0,
            Current = 10,
            Ignored = 20,
            Done = 30,
        }

        public PhaseBase() : base() { }

        /// <summary>
        /// Creates a phase that has no open interval and no timer, with an empty driver status.
        /// </summary>
        public PhaseBase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, bool canBeInterrupted, PhaseStateList allowedStates)
            : this(sequence, type, defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, StatusCode.None, null, new FromToList(), canBeInterrupted, allowedStates, null, string.Empty)
        {
        }

        /// <summary>
        /// Creates a phase with sequence 0, empty driving and stopped statuses and no allowed
        /// states.
        /// </summary>
        public PhaseBase(string type, string name, string description, FromToList fromTos, string defaultDriverStatus, PositionMgr.PositionState gpsState)
            : this(0, type, string.Empty, string.Empty, name, description, StatusCode.None, null, fromTos, false, new PhaseStateList(), null, defaultDriverStatus, gpsState)
        {
        }

        public PhaseBase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, StatusCode status, FromTo fromTo, FromToList fromTos, bool canBeInterrupted, PhaseStateList allowedStates, TimeCounter timeWatcher)
            : this(sequence, type, defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, status, fromTo, fromTos, canBeInterrupted, allowedStates, timeWatcher, string.Empty)
        { }

        public PhaseBase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, StatusCode status, FromTo fromTo, FromToList fromTos, bool canBeInterrupted, PhaseStateList allowedStates, TimeCounter timeWatcher, string defaultDriverStatus)
            : this(sequence, type, defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, status, fromTo, fromTos, canBeInterrupted, allowedStates, timeWatcher, defaultDriverStatus, PositionMgr.PositionState.UNKNOWN)
        {
            // Replaces the UNKNOWN passed just above with the subclass's value for this type. This
            // virtual call runs before the derived constructor body, so an override cannot rely on
            // fields that the derived constructor sets.
            _gpsState = GetGpsStateForPhaseBase(type);
        }

        public PhaseBase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, StatusCode status, FromTo fromTo, FromToList fromTos, bool canBeInterrupted, PhaseStateList allowedStates, TimeCounter timeWatcher, string defaultDriverStatus, PositionMgr.PositionState gpsState)
        {
            _sequence = sequence;
            _type = type;
            _defaultDriverDrivingStatus = defaultDriverDrivingStatus;
            _defaultDriverStoppedStatus = defaultDriverStoppedStatus;
            _name = name;
            _description = description;
            _status = status;
            _currentFromTo = fromTo;
            _fromTos = fromTos;
            _canBeInterrupted = canBeInterrupted;
            _allowedStates = allowedStates;
            _timeWatcher = timeWatcher;
            _defaultDriverStatus = defaultDriverStatus;
            _gpsState = gpsState;
        }

        public int Sequence { get { return _sequence; } set { _sequence = value; } }
        public string Type { get { return _type; } set { _type = value; } }
        public string DefaultDriverDrivingStatus { get { return _defaultDriverDrivingStatus; } set { _defaultDriverDrivingStatus = value; } }
        public string DefaultDriverStoppedStatus { get { return _defaultDriverStoppedStatus; } set { _defaultDriverStoppedStatus = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Description { get { return _description; } set { _description = value; } }
        public StatusCode Status { get { return _status; } set { _status = value; } }
        /// <summary>
        /// Falls back to the last closed interval when none is open, and gives null when there are
        /// no intervals at all. Callers such as AddJobInfo therefore write to the most recent
        /// period.
        /// </summary>
        public FromTo CurrentFromTo { get { if (_currentFromTo != null) { return _currentFromTo; } else { if (_fromTos.Count > 0) { return _fromTos[_fromTos.Count - 1]; } else { return null; } } } set { _currentFromTo = value; } }
        public FromToList FromTos { get { return _fromTos; } set { _fromTos = value; } }
        public bool CanBeInterrupted { get { return _canBeInterrupted; } set { _canBeInterrupted = value; } }
        public PhaseStateList AllowedStates { get { return _allowedStates; } set { _allowedStates = value; } }
        public TimeCounter TimeWatcher { get { return _timeWatcher; } }
        public string DefaultDriverStatus { get { return _defaultDriverStatus; } set { _defaultDriverStatus = value; } }
        public PositionMgr.PositionState GpsState {  get { return _gpsState; } set {  _gpsState = value; } }

        /// <summary>
        /// Builds a new list each time, with the open interval first and then the closed ones in
        /// order. Adding to or removing from the returned list does not change the phase.
        /// </summary>
        internal FromToList AllFromTo
        {
            get
            {
                FromToList retFromTo = new FromToList();

                if (_currentFromTo != null)
                {
                    retFromTo.Add(_currentFromTo);
                }
                retFromTo.AddRange(FromTos);

                return retFromTo;
            }
        }

        internal FromTo FirstFromTo
        {
            get
            {
                FromTo retFromTo = null;
                // With any closed interval present, the open one is ignored. Otherwise the open
                // one is returned, which may be null.
                if (HasFromTo)
                {
                    retFromTo = FromTos.FirstFromTo;
                }
                else
                {
                    retFromTo = _currentFromTo;
                }
                return retFromTo;
            }
        }

        internal FromTo LastFromTo
        {
            get
            {
                FromTo retFromTo = null;
                if (HasFromTo)
                {
                    retFromTo = FromTos.LastFromTo;
                }
                else
                {
                    retFromTo = _currentFromTo;
                }
                return retFromTo;
            }
        }

        public bool HasFromTo
        {
            get
            {
                return (FromTos.Count > 0);
            }
        }

        /// <summary>
        /// True as soon as any interval, open or closed, is not cancelled. A phase whose only
        /// intervals were all cancelled counts as not started.
        /// </summary>
        public bool AlreadyStarted
        {
            get
            {
                if (_currentFromTo != null)
                {
                    if (!_currentFromTo.Cancelled)
                    {
                        return true;
                    }
                }
                foreach (FromTo fromTo in FromTos)
                {
                    if (!fromTo.Cancelled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Applies the problem to every interval of the phase, the open one included.
        /// </summary>
        internal void SetProblem(string code, string description)
        {
            foreach (FromTo fromTo in AllFromTo)
            {
                fromTo.SetProblem(code, description);
            }
        }

        internal void SetAnomaly(string code, string description)
        {
            foreach (FromTo fromTo in AllFromTo)
            {
                fromTo.SetAnomaly(code, description);
            }
        }

        internal void SetPartial(string code, int nbParcel, string description)
        {
            foreach (FromTo fromTo in AllFromTo)
            {
                fromTo.SetPartial(code, nbParcel, description);
            }
        }

        internal void Start(MomentInfo momentInfo)
        {
            Start(0, momentInfo, true);
        }

        internal void Start(uint initialTime, MomentInfo momentInfo)
        {
            Start(initialTime, momentInfo, true);
        }

        /// <summary>
        /// When fromInitialTime is set, the new interval is backdated so time already spent is
        /// counted. For example, initialTime 120 at 10:00:00 opens From at 09:58:00. The timer
        /// always starts from initialTime either way.
        /// </summary>
        internal void Start(uint initialTime, MomentInfo momentInfo, bool fromInitialTime)
        {
            MomentInfo momentInfoBis = new MomentInfo(momentInfo);

            momentInfoBis.Date = momentInfoBis.Date.AddSeconds((fromInitialTime ? -initialTime : 0));

            _currentFromTo = new FromTo(momentInfoBis.DriverId, new From(momentInfoBis));

            _timeWatcher = new TimeCounter(initialTime);
            _timeWatcher.Start();

            _status = StatusCode.Current;
        }

        internal bool AffectFromToListAndStart(FromToList fromToList, MomentInfo momentInfo)
        {
            // Read before appending, because the appended intervals would themselves make
            // AlreadyStarted true.
            bool wasAlreadyStarted = AlreadyStarted;
            foreach (FromTo fromTo in fromToList)
            {
                _fromTos.Add(fromTo);
            }
            if (!wasAlreadyStarted)
            {
                // The timer resumes from the total of the intervals just added, truncated to whole
                // seconds. The start is not backdated, since those seconds are already recorded in
                // the list.
                Start((uint)GetDuration(), momentInfo, false);
                return true;
            }
            else
            {
                // On a phase already started, the open period ends at this moment and a new one
                // begins, so the merged intervals sit beside it in the list. Both paths return
                // true.
                if (_currentFromTo != null)
                {
                    CloseFromTo(new MomentInfo(momentInfo));
                }
                Restart(momentInfo);
                return true;
            }
        }

        internal bool SplitFromTo(MomentInfo momentInfo)
        {
            bool split = false;

            // Splits only while an interval is open and the phase is not Done. The timer keeps
            // running, and only the recorded period is cut in two.
            if (_currentFromTo != null && _status != StatusCode.Done)
            {
                CloseFromTo(momentInfo);

                // The new period starts at the same moment the previous one was closed. If
                // CloseFromTo clamped the date, the caller's MomentInfo now carries the clamped
                // date, and the new period starts there too.
                _currentFromTo = new FromTo(momentInfo.DriverId, new From(momentInfo));

                split = true;
            }

            return split;
        }

        /// <summary>
        /// Ends the open interval and moves it to the closed list. The end is clamped so it never
        /// precedes the start: a start at 10:05 and a moment at 10:03 give a zero-length interval
        /// ending at 10:05. The clamp writes into the MomentInfo passed in.
        /// </summary>
        private void CloseFromTo(MomentInfo momentInfo)
        {
            if (momentInfo.Date < _currentFromTo.From.Date)
            {
                momentInfo.Date = _currentFromTo.From.Date;
            }
            _currentFromTo.To = new To(momentInfo);
            _fromTos.Add(_currentFromTo);
            _currentFromTo = null;
        }

        internal bool Suspend(MomentInfo momentInfo)
        {
            return Suspend(0, momentInfo);
        }

        /// <summary>
        /// Closes the open period backdated by seconds, then stops the timer even when nothing was
        /// open. The result is always true.
        /// </summary>
        internal bool Suspend(uint seconds, MomentInfo momentInfo)
        {
            if (_currentFromTo != null && _status != StatusCode.Done)
            {
                MomentInfo momentInfoBis = new MomentInfo(momentInfo);
                momentInfoBis.Date = momentInfoBis.Date.AddSeconds(-seconds);

                CloseFromTo(momentInfoBis);
            }

            _timeWatcher.Stop();

            return true;
        }

        /// <summary>
        /// Ends the open period at closeTime, then opens a new one. When the current moment is
        /// within 15 minutes of closeTime, the new period is backdated to closeTime, so the gap
        /// counts as phase time. Example: close 10:00 and now 10:10 gives seconds 600 and a new
        /// From of 10:00. At 10:30 the close still happens at 10:00, but the new period starts at
        /// 10:30.
        /// </summary>
        internal bool Recover(DateTime closeTime, MomentInfo momentInfo)
        {
            uint seconds = 0;

            if (_currentFromTo != null && _status != StatusCode.Done)
            {
                if (Math.Abs(momentInfo.Date.Subtract(closeTime).TotalMinutes) <= 15)
                {
                    MomentInfo momentInfoBis = new MomentInfo(momentInfo);
                    momentInfoBis.Date = closeTime;
                    CloseFromTo(momentInfoBis);
                    // Clamped at zero: a moment earlier than closeTime gives 0, so the new period
                    // starts at the moment itself.
                    seconds = (uint)Math.Max(0, momentInfo.Date.Subtract(momentInfoBis.Date).TotalSeconds);
                }
                else
                {
                    CloseFromTo(new MomentInfo(closeTime));
                }
            }

            // Runs even when no interval was open or the phase was Done, so the status always ends
            // as Current.
            Restart(seconds, momentInfo);

            return true;
        }

        internal void Restart(MomentInfo momentInfo)
        {
            Restart(0, momentInfo);
        }

        /// <summary>
        /// Opens a new interval backdated by initialTime seconds and resumes the existing timer,
        /// which must not be null.
        /// </summary>
        internal void Restart(uint initialTime, MomentInfo momentInfo)
        {
            MomentInfo momentInfoBis = new MomentInfo(momentInfo);
            momentInfoBis.Date = momentInfoBis.Date.AddSeconds(-initialTime);

            _currentFromTo = new FromTo(momentInfoBis.DriverId, new From(momentInfoBis));

            _timeWatcher.Restart();

            _status = StatusCode.Current;
        }

        /// <summary>
        /// The first matching entry decides. A BOTH entry returns immediately, so for NONE it gives
        /// false even if NONE appears later in the list.
        /// </summary>
        public bool IsAllowed(State s)
        {
            foreach (State state in _allowedStates)
            {
                if (state == State.BOTH)
                {
                    return (s == State.DRIVING || s == State.STOPPED);
                }
                else
                {
                    if (s == state)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds up the seconds of the closed, non-cancelled intervals, plus the time since the open
        /// interval began while the status is Current. Example: 10:00–10:05 and 10:10–10:12 closed
        /// gives 420, and an open interval started 30 s ago makes it 450. Every closed interval
        /// must have a To.
        /// </summary>
        public double GetDuration()
        {
            double duration = 0;

            foreach (FromTo fromTo in _fromTos)
            {
                if (!fromTo.Cancelled)
                {
                    TimeSpan ts = fromTo.To.Date - fromTo.From.Date;
                    duration = duration + ts.TotalSeconds;
                }
            }

            if (_currentFromTo != null)
            {
                if (_status == StatusCode.Current)
                {
                    TimeSpan ts = TimeZoneHelper.TimeZoneHelper.DateTimeNow() - _currentFromTo.From.Date;
                    duration = duration + ts.TotalSeconds;
                }
            }

            return duration;
        }

        public bool IsCurrent()
        {
            return (_status == StatusCode.Current);
        }

        internal bool Finish(MomentInfo momentInfo)
        {
            return Finish(0, momentInfo);
        }

        /// <summary>
        /// Closes any open period backdated by initialTime, stops the timer and marks the phase
        /// Done. Later calls to Suspend or SplitFromTo then leave the intervals alone.
        /// </summary>
        internal bool Finish(uint initialTime, MomentInfo momentInfo)
        {
            if (_currentFromTo != null)
            {
                MomentInfo momentInfoBis = new MomentInfo(momentInfo);
                momentInfoBis.Date = momentInfoBis.Date.AddSeconds(-initialTime);
                CloseFromTo(momentInfoBis);
            }

            _timeWatcher.Stop();

            _status = StatusCode.Done;

            return true;
        }

        /// <summary>
        /// Clears the intervals and drops the timer, so Start is needed before any call that uses
        /// the timer.
        /// </summary>
        internal void Reset()
        {
            _fromTos.Clear();
            _currentFromTo = null;
            _status = StatusCode.None;
            _timeWatcher = null;
        }

        public abstract object[] ToObjectTable();

        public abstract object[] ToObjectTableForServer();

        public abstract object ObjectTableToObject(object[] o);

        public abstract object ObjectTableToObjectForServer(object[] o);

        /// <summary>
        /// Fixed 15-slot layout read back by BaseObjectTableToPhaseObjectTable. Slot 12 is always
        /// written as false, and slot 14 holds the GPS state as an int.
        /// </summary>
        protected object[] BaseToObjectTable()
        {
            return new object[]{_sequence,
                _type,
                _defaultDriverDrivingStatus,
                _defaultDriverStoppedStatus,
                _name,
                _description,
                (int)_status,
                (_currentFromTo == null ? null : _currentFromTo.ToObjectTable()),
                _fromTos.ToObjectTable(),
                _canBeInterrupted,
                _allowedStates.ToObjectTable(),
                (_timeWatcher == null ? null : _timeWatcher.ToObjectTable()),
                false,
                _defaultDriverStatus,
                (int)_gpsState};
        }

        /// <summary>
        /// Six-slot layout: type, name, description, closed intervals, driver status and GPS state.
        /// Calling GetDefaultDriversStatus here can overwrite _defaultDriverStatus as part of
        /// serializing.
        /// </summary>
        protected object[] BaseToObjectTableForServer()
        {
            return new object[]{_type,
                _name,
                _description,
                _fromTos.ToObjectTableForServer(),
                GetDefaultDriversStatus(),
                (int)_gpsState               
            };
        }

        /// <summary>
        /// The array length identifies the layout. 15 slots are converted as they are. 14 slots
        /// have no GPS state, which becomes UNKNOWN. Anything else is read as the 13-slot layout,
        /// with an empty driver status and UNKNOWN GPS state, so at least 13 entries are required.
        /// </summary>
        public static object[] BaseObjectTableToPhaseObjectTable(object[] o)
        {
            if (o.Length == 15)
            {
                return new object[]{
                    o[0],
                    o[1],
                    o[2],
                    o[3],
                    o[4],
                    o[5],
                    (int)o[6],
                    FromTo.ObjectTableToFromTo((object[])o[7]),
                    FromToList.ObjectTableToFromToList((object[])o[8]),
                    o[9],
                    PhaseStateList.ObjectTableToPhaseList((object[])o[10]),
                    TimeCounter.ObjectTableToTimeCounter((object[])o[11]),
                    o[12],
                    o[13],
                    o[14]
                };
            }
            else if (o.Length == 14)
            {
                return new object[]{
                    o[0],
                    o[1],
                    o[2],
                    o[3],
                    o[4],
                    o[5],
                    (int)o[6],
                    FromTo.ObjectTableToFromTo((object[])o[7]),
                    FromToList.ObjectTableToFromToList((object[])o[8]),
                    o[9],
                    PhaseStateList.ObjectTableToPhaseList((object[])o[10]),
                    TimeCounter.ObjectTableToTimeCounter((object[])o[11]),
                    o[12],
                    o[13],
                    (int)PositionMgr.PositionState.UNKNOWN
                };
            }
            else
            {
                return new object[]{
                    o[0],
                    o[1],
                    o[2],
                    o[3],
                    o[4],
                    o[5],
                    (int)o[6],
                    FromTo.ObjectTableToFromTo((object[])o[7]),
                    FromToList.ObjectTableToFromToList((object[])o[8]),
                    o[9],
                    PhaseStateList.ObjectTableToPhaseList((object[])o[10]),
                    TimeCounter.ObjectTableToTimeCounter((object[])o[11]),
                    o[12],
                    string.Empty,
                    (int)PositionMgr.PositionState.UNKNOWN
                };
            }
        }

        public static object[] BaseObjectTableToPhaseObjectTableForServer(object[] o)
        {
            // Six slots mean the server interval layout with a GPS state. Any other length is read
            // with the full interval reader and gets UNKNOWN GPS state, and still needs at least
            // five entries.
            if (o.Length == 6)
            {
                return new object[]{
                    o[0],
                    o[1],
                    o[2],
                    FromToList.ObjectTableForServerToFromToList((object[])o[3]),
                    o[4],
                    o[5]
                };
            }
            else
            {
                return new object[]{
                    o[0],
                    o[1],
                    o[2],
                    FromToList.ObjectTableToFromToList((object[])o[3]),
                    o[4],
                    (int)PositionMgr.PositionState.UNKNOWN
                };
            }
        }

        /// <summary>
        /// Writes to the open interval, or to the last closed one if none is open, so the phase
        /// needs at least one interval.
        /// </summary>
        internal void AddJobInfo(JobInfo jobInfo)
        {
            CurrentFromTo.AddJobInfo(jobInfo);
        }

        /// <summary>
        /// Removing the key from every interval first leaves this value as the only one for that
        /// key in the phase.
        /// </summary>
        internal void AddUniqueJobInfo(string key, string value, DateTime date)
        {
            RemoveJobInfo(key);
            AddJobInfo(new JobInfo(key, value, date));
        }

        internal void RemoveJobInfo(string key)
        {
            AllFromTo.RemoveJobInfo(key);
        }

        internal JobInfoList GetJobInfo(JobInfoFilter filter)
        {
            return AllFromTo.GetJobInfo(filter);
        }

        internal JobInfoList GetJobInfo(string key, string valuePart)
        {
            return AllFromTo.GetJobInfo(key, valuePart);
        }

        internal JobInfo GetLastJobInfo(string key, string valuePart)
        {
            return AllFromTo.GetLastJobInfo(key, valuePart);
        }

        internal JobInfo GetUniqueJobInfo(string key, string valuePart)
        {
            return AllFromTo.GetUniqueJobInfo(key, valuePart);
        }

        /// <summary>
        /// Returns the enum member's name, or an empty string for any value outside the four
        /// members.
        /// </summary>
        public static string StateToString(State state)
        {
            string ret = string.Empty;
            switch (state)
            {
                case State.NONE:
                    ret = "NONE";
                    break;
                case State.DRIVING:
                    ret = "DRIVING";
                    break;
                case State.STOPPED:
                    ret = "STOPPED";
                    break;
                case State.BOTH:
                    ret = "BOTH";
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// This can also overwrite _defaultDriverStatus as a side effect. A phase allowed while
        /// STOPPED takes the stopped status even if DRIVING is also listed.
        /// </summary>
        public string GetDefaultDriversStatus()
        {
            if (_allowedStates.Contains(State.STOPPED))
            {
                _defaultDriverStatus = _defaultDriverStoppedStatus;
            }
            else if (!string.IsNullOrEmpty(_defaultDriverDrivingStatus))
            {
                _defaultDriverStatus = _defaultDriverDrivingStatus;
            }
            // When STOPPED is not allowed and no driving status is set, the stored value is
            // returned unchanged. The STOPPED branch assigns the stopped status even when it is
            // empty.
            return _defaultDriverStatus;
        }

        public abstract PositionMgr.PositionState GetGpsStateForPhaseBase(String type);

        /// <summary>
        /// Marks the period being worked as cancelled, then passes it to the closed list via
        /// SetCancelled and finishes the phase. Clearing the timer afterwards means Start must run
        /// again before Suspend, Finish or Restart. GetDuration will skip the cancelled period.
        /// </summary>
        public void Cancel(MomentInfo momentInfo)
        {
            CurrentFromTo.Cancelled = true;
            SetCancelled(CurrentFromTo);
            Finish(momentInfo);
            _timeWatcher = null;
        }

        public void SetCancelled(FromTo fromTo)
        {
            _fromTos.SetCancelled(fromTo);
        }

        public abstract PhaseBase CreatePhase(string type, string name, string description, FromToList ftList, string defaultDriverStatus, PositionMgr.PositionState gpsState);

        /// <summary>
        /// Looks only at closed intervals, unlike CurrentFromTo, which prefers the open one.
        /// </summary>
        public FromTo GetLastFromTo()
        {
            FromTo retFromTo = null;
            if (_fromTos.Count > 0)
            {
                retFromTo = _fromTos[_fromTos.Count - 1];
            }
            return retFromTo;
        }

        /// <summary>
        /// Formats the message as "Name() : msg". On the full framework it goes to the subclass's
        /// LogFullFramework, and otherwise to Logger.Error.
        /// </summary>
        protected void ManageError(string methodName, string msg)
        {
            string log = methodName + "() : " + msg;
            if (Utility.IsFullFramework())
            {
                LogFullFramework(log);
            }
            else
            {
                Logger.Error(log);
            }
        }

        protected abstract void LogFullFramework(string error);
    }
}
