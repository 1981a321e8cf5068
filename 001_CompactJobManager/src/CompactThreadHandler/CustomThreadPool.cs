/*
 * Queues a delegate on the .NET thread pool wrapped in a CustomThreadStart and runs it there
 * through ThreadHelper.Execute. Any failure during the run becomes an ApplicationException naming
 * the method and the pool thread's managed id.
 */
using System;
using System.Threading;

namespace CompactThreadHandler
{
    internal class CustomThreadPool
    {
        static CustomThreadPool()
        {
        }

        internal static bool PutInThreadPool(MethodCall  methodCall,
                                             object      parameter,
                                             string      methodName,
                                             bool        uniqueDelegate)
        {
            // The result is QueueUserWorkItem's return; the work runs later, so its failures are
            // not reported here.
            bool ok = false;
            if(ThreadPool.QueueUserWorkItem(ThreadToExecute, new CustomThreadStart(methodCall, parameter, methodName)))
            {
                ok = true;
            }

           return(ok);
        }

        internal static void ThreadToExecute(object param)
        {
         string methodName = string.Empty;
        try
        {
          IMethodCall iMethodCall = (IMethodCall)param;
		  methodName = iMethodCall.MethodName;

          // Timers queue themselves as the parameter (see CustomTimerBase.DoFire), which is how a
          // timer run is recognised for the log label.
          bool isTimer      = (iMethodCall.Parameter is CustomTimer);
		  bool isFormTimer = false;
          ThreadHelper.Execute(iMethodCall, isTimer, isFormTimer);
        }
		catch(Exception ex)
		{
			throw (new ApplicationException("ThreadToExecute : '" + methodName + "' (" + System.Threading.Thread.CurrentThread.ManagedThreadId + ") - ERROR : " + ex.ToString()));
		}
       }
     }
}
