/*
 * Drives every CustomTimer and CustomFormTimer from one background thread, which the static
 * constructor starts when the class is first used. The create methods add the timer to a
 * synchronized list and signal _treatmentNeeded. ProcessTimers then scans a copy of the list every
 * 100 ms or so and fires each timer that is started, not running and due. Each timer is checked
 * under its own SyncRoot, which it shares with the timer's Start, Stop and restart methods.
 * Shutdown only sets a flag that the loop reads at the top of each pass.
 */
using System;
using System.Collections;
using System.Threading;
using CompactFormManager;
using CompactUtilities;

namespace CompactThreadHandler
{
	public class CustomTimerMgr
	{
        private static bool            _shutdown       = false;

		private static ArrayList       _timers         = ArrayList.Synchronized(new ArrayList());
        private static AutoResetEvent  _treatmentNeeded= new AutoResetEvent(false);

        private const  int             _waitMilliseconds = 100;

        static CustomTimerMgr()
        {
            Thread thThread = ThreadHelper.GetThread(new MethodCall(ProcessTimers), "ProcessTimers");
            thThread.Name = "CustomTimerMgr";
            // As a background thread it does not keep the process alive.
            thThread.IsBackground = true;
            thThread.Start();
        }

        internal static CustomTimer CreateTimer(MethodCall methodCall,
                                                object     parameter,
                                                int        interval,
                                                string     methodName)
		{
			CustomTimer ct = new CustomTimer(methodCall, parameter, interval, methodName);

            lock (_timers.SyncRoot)
            {
              _timers.Add(ct);
            }

            _treatmentNeeded.Set();

			return(ct);
		}

        internal static CustomFormTimer CreateFormTimer(MethodCall    methodCall,
                                                        object        parameter,
                                                        int           interval,
                                                        string        methodName,
                                                        InvokableForm invokableForm)
		{
			CustomFormTimer cft = new CustomFormTimer(methodCall, parameter, interval, methodName, invokableForm);

            lock (_timers.SyncRoot)
            {
              _timers.Add(cft);
            }

            _treatmentNeeded.Set();

            return(cft);
		}

        private static void ProcessTimers(object o)
        {
           try
           {
               CheckWaitObject checkWaitObject = new CheckWaitObject(_waitMilliseconds);

               while (!_shutdown)
               {
                   int count;
                   lock (_timers.SyncRoot)
                   {
                     count = _timers.Count;
                   }

                   if (count == 0)
                   {
                       // With no timers the loop blocks here; because the event is auto-reset, a
                       // Set from a create call made before this wait is not lost.
                       _treatmentNeeded.WaitOne();
                   }

                   ArrayList arTimers;
                   lock(_timers.SyncRoot)
                   {
                     // Iterating a copy lets timers be added while the loop fires, without
                     // disturbing the foreach.
                     arTimers = (ArrayList)_timers.Clone();
                   }
                   foreach (CustomTimerBase ctb in arTimers)
                   {
                       lock (ctb.SyncRoot)
                       {
                           if (!ctb.Stopped && 
                               !ctb.Running &&                               
                               (System.Environment.TickCount - ctb.LastFireDate) >= ctb.Interval)
                           {
                               ctb.Fire();
                           }
                       }
                   }

                   Utility.Sleep("CustomTimerMgr - ProcessTimers", _waitMilliseconds);
                   Utility.CheckWait("CustomTimerMgr - ProcessTimers", checkWaitObject);
               }
           }
           catch (ThreadAbortException)
           {
               CompactLogManager.Logger.Debug("CustomTimerMgr - ProcessTimers : Thread aborted");
           }
           catch (Exception ex)
           {
               // Errors after Shutdown are dropped; earlier ones are rethrown wrapped, which ends
               // the loop.
               if (!_shutdown)
               {
                   throw (new ApplicationException("CustomTimerMgr - ProcessTimers() thread ERROR : " + ex.ToString()));
               }
           }
        }

		public static void Shutdown()
		{
			_shutdown = true;
		}
	}
}
