using System;

namespace CompactUtilities
{
    /// <summary>
    /// Elapsed time from InitialSeconds plus the counted intervals. The running interval is kept as
    /// a UTC start date, so a persisted counter goes on counting across a restart.
    /// </summary>
    public class TimeCounter
    {
        private uint _initialSeconds;
        private TimeSpan _counted = TimeSpan.Zero;
        private bool _counting = false;
        private DateTime _startUtc;

        public TimeCounter() : this(0)
        {
        }

        public TimeCounter(uint initialSeconds)
        {
            _initialSeconds = initialSeconds;
        }

        public uint InitialSeconds
        {
            get { return _initialSeconds; }
        }

        public bool Counting
        {
            get { return _counting; }
        }

        public TimeSpan Elapsed
        {
            get { return TimeSpan.FromSeconds(_initialSeconds) + _counted + (_counting ? DateTime.UtcNow - _startUtc : TimeSpan.Zero); }
        }

        /// <summary>
        /// Begins a new count from InitialSeconds.
        /// </summary>
        public void Start()
        {
            _counted = TimeSpan.Zero;
            _startUtc = DateTime.UtcNow;
            _counting = true;
        }

        public void Stop()
        {
            if (_counting)
            {
                _counted += DateTime.UtcNow - _startUtc;
                _counting = false;
            }
        }

        /// <summary>
        /// Counts again after Stop, keeping the time already counted.
        /// </summary>
        public void Restart()
        {
            if (!_counting)
            {
                _startUtc = DateTime.UtcNow;
                _counting = true;
            }
        }

        public void Reset()
        {
            _counted = TimeSpan.Zero;
            _counting = false;
        }

        public object[] ToObjectTable()
        {
            return new object[] { (long)_initialSeconds, _counted.Ticks, _counting, _startUtc };
        }

        public static TimeCounter ObjectTableToTimeCounter(object[] o)
        {
            if (o == null)
            {
                return null;
            }

            TimeCounter counter = new TimeCounter((uint)(long)o[0]);
            counter._counted = new TimeSpan((long)o[1]);
            counter._counting = (bool)o[2];
            counter._startUtc = (DateTime)o[3];
            return counter;
        }
    }
}
