/*
 * Static entry points for running work. It queues delegates on the thread pool through
 * CustomThreadPool, creates polling timers through CustomTimerMgr and builds Windows Forms timers.
 * It also runs delegates on dedicated threads, wrapped in a CustomThreadStart so that starts and
 * ends are logged with the method name. Starting goes through the private StartThreadInstance,
 * which retries once with a new Thread when the first Start throws and turns any further failure
 * into an ApplicationException. Execute is the runner used by pool work items: it lets a
 * ThreadAbortException pass silently and wraps every other exception with the method name and
 * thread id.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using CompactFormManager;
using CompactWaitTimeout;

namespace CompactThreadHandler
{    
    public class ThreadHelper
    {
        /// <summary>
        /// The shorter overloads fill in null for the parameter and false for uniqueDelegate.
        /// </summary>
        public static bool PutInThreadPool(MethodCall methodCall, 
                                           string     methodName)
        {
           return (PutInThreadPool(methodCall, null, methodName, false));
        }

        public static bool PutInThreadPool(MethodCall methodCall, 
                                           object     parameter,
                                           string     methodName)
        {
           return (PutInThreadPool(methodCall, parameter, methodName, false));
        }


        public static bool PutInThreadPool(MethodCall methodCall, 
                                           string     methodName,
                                           bool       uniqueDelegate)
        {
           return (PutInThreadPool(methodCall, null, methodName, uniqueDelegate));
        }

        public static bool PutInThreadPool(MethodCall methodCall, 
                                           object     parameter,
                                           string     methodName,
                                           bool       uniqueDelegate)
        {
            // True means the item was queued, not that it ran.
            return(CustomThreadPool.PutInThreadPool(methodCall, parameter, methodName, uniqueDelegate));
        }


        public static CustomTimer CreateTimer(MethodCall methodCall, 
                                              int        interval,
                                              string     methodName)
        {
            return(CreateTimer(methodCall, null, interval, methodName));
        }

        public static CustomTimer CreateTimer(MethodCall methodCall, 
                                              object     parameter,
                                              int        interval,
                                              string     methodName)
        {
            // The timer is registered but stopped; call Start or StartDelayed on it to make it
            // fire.
            return(CustomTimerMgr.CreateTimer(methodCall, parameter, interval, methodName));
        }


        /// <summary>
        /// Obsolete with error set, so any call to these overloads fails to compile; the message
        /// names the replacement pattern.
        /// </summary>
        [Obsolete("public static CustomFormTimer CreateFormTimer(MethodCall methodCall, int interval, string methodName, InvokableForm invokableForm) is obsolete. Use public static System.Windows.Forms.Timer CreateFormTimer(EventHandler eventHandler, int interval) instead and put in the EventHandler this: ThreadHelper.TimerTick(methodCall, methodName);", true)]
        public static CustomFormTimer CreateFormTimer(MethodCall     methodCall, 
                                                      int            interval,
                                                      string         methodName,
                                                      InvokableForm  invokableForm)
        {
            return(CreateFormTimer(methodCall, null, interval, methodName, invokableForm));
        }

        [Obsolete("public static CustomFormTimer CreateFormTimer(MethodCall methodCall, object parameter, int interval, string methodName, InvokableForm invokableForm) is obsolete. Use public static System.Windows.Forms.Timer CreateFormTimer(EventHandler eventHandler, int interval) instead and put in the EventHandler this: ThreadHelper.TimerTick(methodCall, parameter, methodName);", true)]
        public static CustomFormTimer CreateFormTimer(MethodCall     methodCall, 
                                                      object         parameter,
                                                      int            interval,
                                                      string         methodName,
                                                      InvokableForm  invokableForm)
        {
            return(CustomTimerMgr.CreateFormTimer(methodCall, parameter, interval, methodName, invokableForm));
        }


        public static System.Windows.Forms.Timer CreateFormTimer(EventHandler eventHandler, int interval)
        {
           // The returned timer is not enabled yet; the caller starts it, and Tick is raised on
           // the thread whose message loop owns it.
           System.Windows.Forms.Timer formTimer = new System.Windows.Forms.Timer();
           formTimer.Interval = interval;

           formTimer.Tick += eventHandler;

           return(formTimer);
        }

        // EventHandler used
        public static void TimerTick(MethodCall methodCall, string methodName)
        {
           TimerTick(methodCall, null, methodName);
        }

        // EventHandler used
        public static void TimerTick(MethodCall methodCall, object parameter, string methodName)
        {
           // Runs the delegate synchronously on the calling thread, which inside a Forms timer
           // Tick handler is the UI thread.
           methodCall(parameter);
        }


        public static void DoEvents(string caller)
        {
        }

        public static void DoEvents2(string caller)
        {
        }
        
        public static bool StartThread2(
                                   MethodCall methodCall, 
                                   string     methodName)
        {
           return(StartThread2(methodCall, null, methodName));
        }

        public static bool StartThread2(
                                   MethodCall methodCall, 
                                   object     parameter,
                                   string     methodName)
        {  
         // Unlike StartThread, this reports success as a bool and does not give back the thread.
         CustomThreadStart customThreadStart = new CustomThreadStart(methodCall, parameter, methodName);
         // Handed to StartThreadInstance, which may replace it with a new Thread if its Start
         // throws.
         Thread            thread            = new Thread(new ThreadStart(customThreadStart.ThreadStart));

         return(StartThreadInstance(ref thread, customThreadStart));
       }

       public static System.Threading.Thread GetThread2(
                                   MethodCall methodCall, 
                                   string     methodName)
       {
           // Returns an unstarted thread; the caller must Start it.
           return(new System.Threading.Thread(new System.Threading.ThreadStart(new CustomThreadStart(methodCall, null, methodName).ThreadStart)));
       }

       public static TimeoutThread GetTimeoutThread(
                                   MethodCall methodCall, 
                                   string     methodName)
       {
           return(GetTimeoutThread(methodCall, null, methodName));
       }

       public static TimeoutThread GetTimeoutThread(
                                   MethodCall methodCall, 
                                   object     parameters,
                                   string     methodName)
       {
           // The TimeoutThread is unstarted; Waiter.Execute starts it and waits for it with a time
           // limit.
           return(new TimeoutThread(new CustomThreadStart(methodCall, parameters, methodName)));
       }


        public static System.Threading.Thread StartThread(
                                   MethodCall methodCall, 
                                   string     methodName)
        {
           return(StartThread(methodCall, null, methodName));
        }

        public static System.Threading.Thread StartThread(
                                   MethodCall methodCall, 
                                   object     parameter,
                                   string     methodName)
        {  
         CustomThreadStart customThreadStart = new CustomThreadStart(methodCall, parameter, methodName);

         Thread thread = new Thread(new ThreadStart(customThreadStart.ThreadStart));

         // Because thread is passed by ref, a replacement created after a failed first Start is
         // what gets returned.
         if(StartThreadInstance(ref thread, customThreadStart))
         {
            return(thread);
         }
         else
         {
            return(null);
         }
       }

       public static Thread GetThread(
                                   MethodCall methodCall, 
                                   string     methodName)
       {
           return(new System.Threading.Thread(new System.Threading.ThreadStart(new CustomThreadStart(methodCall, null, methodName).ThreadStart)));
       }

       public static System.Threading.ThreadStart GetThreadStart(
                                   MethodCall methodCall, 
                                   string     methodName)
       {
           // The delegate logs BEGIN and END around methodCall on whatever thread runs it.
           return(new System.Threading.ThreadStart(new CustomThreadStart(methodCall, null, methodName).ThreadStart));
       }

       public static bool StartThreadInstance(ref Thread thread, 
                                              MethodCall methodCall, 
                                              string     methodName)
       {  
           return(StartThreadInstance(ref thread, methodCall, null, methodName));
       }

        public static bool StartThreadInstance(ref Thread thread, 
                                              MethodCall methodCall, 
                                              object     parameter,
                                              string     methodName)
        {
            // If thread is not null it is started as it is, and methodCall is used only when a new
            // Thread must be created (thread null or its first Start failing).
            return(StartThreadInstance(ref thread, 
                                       new CustomThreadStart(methodCall, parameter, methodName)));
        }

        public static bool StopThreadInstance(
                                       Thread thread)
        {
          bool ok = false;
          // Returns false only for a null thread; Abort raises ThreadAbortException in the target,
          // which Execute and CustomTimerMgr catch.
          if(thread != null)
          {
           thread.Abort();
           ok = true;
          }

          return(ok);
        }

        private static bool StartThreadInstance(ref Thread        thread, 
                                                CustomThreadStart customThreadStart)
        {
           bool ok = false;
		   try
		   {
	          if(thread == null)
	          {
	             thread = new Thread(new ThreadStart(customThreadStart.ThreadStart));
	          }


              try
              {
                thread.Start();
              }
              catch(Exception ex)
              {  
                 CompactLogManager.Logger.Debug(customThreadStart.MethodName + " start error (try new one) : " + ex.Message); 
                 // After a failed Start, for example a ThreadStateException on a thread already
                 // started, a fresh Thread running the same delegate is started; the caller sees
                 // it through the ref parameter.
                 thread = new Thread(new ThreadStart(customThreadStart.ThreadStart));
                 thread.Start();
              }

              // This method either returns true or throws; it does not return false.
              ok = true;
         }
		 catch(Exception ex)
		 {
 			 throw (new ApplicationException(customThreadStart.MethodName + " !started : " + ex.ToString()));
		 }

			return(ok);
        }

       public static bool ContinueThread(string  caller,
                                         Thread  thread)
       {
          bool contin = true;
          try
          {
               // True when the caller runs on thread, false when it runs on another; if reading
               // the id throws, e.g. thread is null, the error is logged and true is returned.
               contin = (Thread.CurrentThread.ManagedThreadId == thread.ManagedThreadId);
          }
          catch(Exception ex)
          {
                CompactLogManager.Logger.Debug(caller + " - cont : " + ex.ToString());
          }

          return(contin);
       }


    internal static void Execute(IMethodCall iMethodCall, 
                                 bool        isTimer,
                                 bool        isFormTimer)
    {
	    // " (IS TIMER)" when isTimer, otherwise " (IS FORMTIMER)" when isFormTimer, else empty;
	    // isTimer wins if both are true.
	    string timer = (isTimer) ? " (IS TIMER)" : (isFormTimer) ?  " (IS FORMTIMER)" : string.Empty;
	    try
	    {
             
             iMethodCall.MethodCall(iMethodCall.Parameter);
        }
        catch(System.Threading.ThreadAbortException)
		{
		}
        catch(Exception ex)
        {   
           throw (new ApplicationException("Execute" + timer + " : '" + iMethodCall.MethodName + "' (" + Thread.CurrentThread.ManagedThreadId + ") - ERROR : " + ex.ToString()));
        }
    }
   }
}
