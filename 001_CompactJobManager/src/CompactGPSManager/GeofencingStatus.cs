using System;

namespace CompactGPSManager
{
    /// <summary>
    /// Where a position stands toward one zone. A change seen on a position stays pending
    /// (StateChanged, with GeofencingState as its target) until it is confirmed or dropped.
    /// </summary>
    public class GeofencingStatus
    {
        public enum State { ENTERING_ZONE, LEAVING_ZONE }

        private State _state;
        private bool _stateChanged;
        private DateTime _since;
        private int _positions;
        private int _changedPositions;

        /// <summary>
        /// Built on the first position tested; a change there opens the pending period.
        /// </summary>
        public GeofencingStatus(State state, bool stateChanged)
        {
            _state = state;
            _stateChanged = stateChanged;
            if (stateChanged)
                StartPending(state);
        }

        public State GeofencingState
        {
            get { return _state; }
        }

        public bool StateChanged
        {
            get { return _stateChanged; }
        }

        /// <summary>
        /// Takes one position: stateChanged tells whether it differs from the confirmed state,
        /// and enteringState is then its state. The change is confirmed once duration seconds
        /// have passed since it was first seen and at least percentage % of the positions since
        /// agree with it; the event is due on such an agreeing position. With fewer agreeing
        /// positions the change is dropped.
        /// </summary>
        public bool NeedGeofencingEvent(bool stateChanged, State enteringState, int duration, int percentage)
        {
            if (!_stateChanged)
            {
                if (!stateChanged)
                    return false;

                StartPending(enteringState);
                _stateChanged = true;
            }
            else
            {
                _positions++;
                if (stateChanged)
                    _changedPositions++;
            }

            if ((DateTime.UtcNow - _since).TotalSeconds < duration)
                return false;

            if (_changedPositions * 100 >= percentage * _positions)
                return stateChanged;

            _state = _state == State.ENTERING_ZONE ? State.LEAVING_ZONE : State.ENTERING_ZONE;
            _stateChanged = false;
            return false;
        }

        /// <summary>
        /// Called once the event is sent: the target becomes the confirmed state.
        /// </summary>
        public void ResetStatus()
        {
            _stateChanged = false;
        }

        private void StartPending(State target)
        {
            _state = target;
            _since = DateTime.UtcNow;
            _positions = 1;
            _changedPositions = 1;
        }
    }
}
