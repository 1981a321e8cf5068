using System;

namespace CompactUtilities
{
    /// <summary>
    /// Pace of a loop, checked by Utility.CheckWait: every <c>everyCalls</c> passes must take at
    /// least <c>minMilliseconds</c>, otherwise CheckWait sleeps the difference so that a loop that
    /// spins without waiting cannot take the whole CPU.
    /// </summary>
    public class CheckWaitObject
    {
        private readonly int _minMilliseconds;
        private readonly int _everyCalls;
        private int _calls;
        private int _lastCheckTick = Environment.TickCount;

        public CheckWaitObject(int minMilliseconds) : this(minMilliseconds, 1)
        {
        }

        public CheckWaitObject(int minMilliseconds, int everyCalls)
        {
            _minMilliseconds = minMilliseconds;
            _everyCalls = Math.Max(1, everyCalls);
        }

        /// <summary>
        /// Counts one pass and returns the milliseconds still to sleep (0 between checks).
        /// </summary>
        internal int NextWait()
        {
            if (++_calls < _everyCalls)
            {
                return 0;
            }
            _calls = 0;
            int now = Environment.TickCount;
            int wait = Math.Max(0, _minMilliseconds - (now - _lastCheckTick));
            _lastCheckTick = now + wait;
            return wait;
        }
    }
}
