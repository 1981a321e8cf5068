/*
 * Starts a TimeoutThread and polls it until it ends or a time budget runs out, returning true only
 * if it ended in time. Errors raised while polling are kept and rethrown from Execute on the
 * calling thread.
 */
using System;
using System.Threading;
using CompactThreadHandler;
using CompactUtilities;

namespace CompactWaitTimeout
{
    public class Waiter
    {
        private TimeoutThread  _workingThread;
        private bool           _elapsed;
        private string         _caller   = string.Empty;
        private int            _timeout  = -1;
        private Exception      _curEx;

        public Waiter(int waitSeconds)
        {
          // Read as seconds by CheckTimeout, which counts 2*_timeout waits of 500.
          _timeout = waitSeconds;
          _caller  = "Waiter - CheckTimeout";
        }

        public  bool Execute(TimeoutThread thread) 
        {
            _workingThread = thread;
            return (Execute());
        }

        private bool Execute()
        {
            _curEx = null;
            _workingThread.Start();

            CheckTimeout();

            if(_curEx != null)
            {
                // _workingThread stays set when this throws.
                throw (_curEx);
            }

            _workingThread = null;

            // On timeout the working thread is left running.
            return (!_elapsed);
        }


        private void CheckTimeout()
        {
           try
           {
               _elapsed = false;
               int nMilliseconds = 0;
               int nInterval     = 500;
               CompactUtilities.CheckWaitObject checkWaitObject = new CheckWaitObject(nInterval);
               // Each pass calls Utility.Wait(500) while the thread is alive, so waitSeconds 10
               // allows 20 passes, about 10 s if each wait lasts 500 ms; waitSeconds 0 runs no
               // pass and reports elapsed at once.
               while (nMilliseconds++ < 2*_timeout)
               {
                   if(_workingThread.IsAlive)
                   {
                     Utility.Wait(nInterval);
                     Utility.CheckWait(_caller, checkWaitObject);
                   }
                   else
                   {
                       return;
                   }
                }
                _elapsed = true;
          }
          catch(Exception ex)
          {
             string txtEx = ex.ToString();
             if(ex.GetType() == typeof(System.Threading.ThreadAbortException))
             { 
                 txtEx = "ThreadAbortException";
             }

             CompactLogManager.Logger.Debug("CheckTimeout error : " + txtEx);
             _curEx = ex;
          }
      }
    }
}
