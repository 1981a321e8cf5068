/*
 * Public face of a polling timer: the internal constructor means instances come from
 * CustomTimerMgr.CreateTimer, and each public method forwards to the internal method of the same
 * name in CustomTimerBase.
 */
using CompactFormManager;

namespace CompactThreadHandler
{
    public class CustomTimer : CustomTimerBase
    {
        #region Internal methods
        internal CustomTimer(MethodCall methodCall,
                             object     parameter,
                             int        interval, 
                             string     methodName) :
                            base(methodCall, parameter, interval, methodName)
        {
        }
        #endregion

        #region Public methods
        public void Start()
        {
            // Enables firing without resetting the last fire time, so a timer whose interval has
            // already passed since creation fires at the manager's next scan.
            base.Start();
        }

        public void StartDelayed()
        {
            base.StartDelayed();
        }

        public void Restart()
        {
            base.Restart();
        }

        public void RestartDelayed()
        {
            base.RestartDelayed();
        }

        public void Stop()
        {
            base.Stop();
        }
        #endregion
    }
}
