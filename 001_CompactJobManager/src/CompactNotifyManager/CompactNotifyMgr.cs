/*
 * Runs a callback on a thread-pool thread and blocks the caller until that callback signals
 * completion or a timeout passes. Notify stores the timeout, resets a ManualResetEvent and queues
 * OnWaitCallbackThread with the callback, its argument and the manuallySet choice. Completion is
 * signalled by NotifyDone. It is called for the callback when the callback returns, or, when
 * manuallySet is true, only by an explicit NotifyDone call. The event, timeout and elapsed flag
 * are instance fields, so they are shared by every Notify call on the same NotifyMgr.
 */
using System.Threading;
using CompactThreadHandler;

namespace CompactNotifyManager
{
    public class NotifyMgr
    {
        /// <summary>
        /// Pass as manuallySet when completion is signalled by a later explicit NotifyDone call
        /// rather than by the notifier returning.
        /// </summary>
        public const bool _MANUALLY_SET       = true;
      
        public NotifyMgr()
        {
        }

        private class NotifierState
        {
          public Notifier notifier;
          public bool     manuallySet;
          public object   obj;

          public NotifierState(Notifier n, 
                               bool     mS,
                               object   o)
          {
            notifier      = n;
            manuallySet   = mS;
            obj           = o;
          } 
        }
        
        public bool Notify(Notifier n,
                           object   o, 
                           int      timeout,  
                           string   name)
        {
           return (Notify(n, false, o, timeout, name));
        }

        public bool Notify(Notifier n,
                           bool     manuallySet,
                           object   o, 
                           int      timeout,  
                           string   name)
        {
           CompactLogManager.Logger.Trace("NotifyMgr - Notify : " + name);
           
           // When n is null nothing is queued or awaited, and the result is whatever
           // _waitEventElapsed still holds; on a fresh instance that is false, so true is
           // returned.
           if(n != null)
           {
             _waitEventDone.Reset();
             _waitEventTimeout = timeout;
             // Assumed timed out until NotifyDone clears it; the method returns its negation.
             _waitEventElapsed = true;
             ThreadHelper.PutInThreadPool(new MethodCall(OnWaitCallbackThread), 
                                          new NotifierState(n, manuallySet, o), 
                                         "Notify - OnWaitCallbackThread : " + name);
             
             CompactUtilities.Utility.Wait(0);
             // Returns after NotifyDone or after timeout ms; e.g. with timeout 5000 and a notifier
             // that takes 8 s, this returns false after about 5 s while the notifier keeps
             // running.
             _waitEventDone.WaitOne(_waitEventTimeout, false);
            }

            return (!_waitEventElapsed);
        }

        private void OnWaitCallbackThread(object stateInfo)
        {
           NotifierState notifierState = (NotifierState)stateInfo;
           notifierState.notifier(notifierState.obj);
           if(!notifierState.manuallySet)
           {
              NotifyDone();
           }
        }

        public void NotifyDone()
        {   
          // Cleared before Set, so the caller woken in Notify already reads false and returns
          // true.
          _waitEventElapsed = false;
         _waitEventDone.Set();
        }

        private bool            _waitEventElapsed;
        private int             _waitEventTimeout   = 60000; // in milliseconds = 60 seconds
        private ManualResetEvent _waitEventDone = new ManualResetEvent(false);
    }
}
