/*
 * Non-reentrant lock that any thread can release, built on an AutoResetEvent created signalled:
 * WaitOne takes the single signal and ReleaseMutex gives it back. Optional diagnostics are
 * switched by a static flag. They give each successful acquisition a per-instance sequence id,
 * remember it per thread id, and queue BEGIN and END records to the thread pool. The values are
 * captured on the calling thread and passed in an object array. LogMe appends each record to its
 * own text file, named from the event's hash, thread id, sequence id and BEGIN or END.
 */
using System;
using System.Threading;
using System.Xml.Serialization;
using TimeZoneHelper;

namespace CompactThreadHandler
{
 // version adapted to Compact (mainly Generic variables (because "missing assembly ref" error) and extensions methods)
 public class ThreadMutex
 {
   private const string _logFile          = "ThreadMutex.txt";
   private const string _dateTimePattern  = "yyyy-MM-dd HH:mm:ss";

    // TEMPO_DIAG
    private static bool  _loggingEnabled = false;
    private static  object  _fileLock = new object();

    private int                 _id;
    [XmlIgnore]
    private AutoResetEvent     _objMutex;
    [XmlIgnore]
    private object              _LOCKOBJECT =  new object();


    /// <summary>
    /// Maps a managed thread id to the sequence id of its latest acquisition so the END record can
    /// reuse it; guarded by _LOCKOBJECT.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> _ids = new System.Collections.Generic.Dictionary<int, int>();
    private int                 _objectHash = -1;

    /// <summary>
    /// Creates a new instance of ThreadMutex
    /// </summary>
    public ThreadMutex()
    {
      // Created signalled, so the first WaitOne succeeds at once.
      _objMutex   = new AutoResetEvent(true);
      _objectHash = _objMutex.GetHashCode();
    }

    public bool WaitOne(int            millisecondsTimeout, 
                        bool           notApplicableOnCE)
    {
        // False when millisecondsTimeout passes without the signal, and -1 waits without limit;
        // the event has no owner, so the same thread waiting twice without a release blocks.
        bool ok = _objMutex.WaitOne(millisecondsTimeout, notApplicableOnCE);
      
        // TEMPO_DIAG : monitoring
        if(_loggingEnabled)
        {
            int envTickCount = -1;
            if(ok)
            {
                envTickCount = Environment.TickCount;
            }

            int     threadId     = Thread.CurrentThread.ManagedThreadId;
            bool    background   = Thread.CurrentThread.IsBackground;

            string  stack        = string.Empty;
            stack                =  CompactLogManager.Logger.GetStackInfo();


			// Stays -1 when the wait failed.
			int id                 = -1;
			
			if(ok)
			{
			  lock(_LOCKOBJECT)
			  {
					_id++;
					id = _id;
					
					if (_ids.ContainsKey(threadId))
					{
					  _ids[threadId] = id;
					}
					else
					{
					  _ids.Add(threadId, id);
					}
			   }
						
			}
			
			int tickCount = -1;
			if(ok)
			{
				tickCount = Environment.TickCount;
			}

			// Index order matters: LogMe reads index 3 as tickCount and, for BEGIN only, index 8.
			System.Threading.ThreadPool.QueueUserWorkItem(LogMe, new object[] { "BEGIN", TimeZoneHelper.TimeZoneHelper.DateTimeNow(), ok, envTickCount, threadId, background, stack, id, tickCount});
		}

		return(ok);
 	}

    public void ReleaseMutex()
	{
		bool canBeReleased = true;
		bool released      = false;
		try
		{
		  // Set on an event that is already signalled keeps a single signal, so an extra release
		  // does not let two waiters in.
		  _objMutex.Set();
		  released = true;
		}
		catch(Exception ex)
		{
		    // An ApplicationException whose text contains that ownership message marks the release
		    // as refused, so an END record with ok false is still logged; every exception is
		    // rethrown after this check.
		    if(ex.GetType() == typeof(ApplicationException) && 
			   ex.ToString().IndexOf("The calling thread does not own the mutex") > -1)
			{
			   canBeReleased = false;
			}
			throw;
		}
		finally
		{
	        if (_loggingEnabled)
	        {
				if(released || !canBeReleased)
				{
		          int     threadId     = Thread.CurrentThread.ManagedThreadId;
		          bool    background   = Thread.CurrentThread.IsBackground;

		          string  stack        = string.Empty;
		          stack                =  CompactLogManager.Logger.GetStackInfo();
				  
				  int id = -1;
				  lock(_LOCKOBJECT)
				  {
					// A release by a thread with no recorded acquisition logs id -1; the entry is
					// removed only after a successful Set.
					if (_ids.ContainsKey(threadId))
					{
					  id = _ids[threadId];
					  if(released)
					  {
					    _ids.Remove(threadId);
					  }
					}
				  }	
				  
				  int tickCount = Environment.TickCount;

				  System.Threading.ThreadPool.QueueUserWorkItem(LogMe, new object[] { "END", TimeZoneHelper.TimeZoneHelper.DateTimeNow(), canBeReleased, tickCount, threadId, background, stack, id});
				}
			}
		}
	}

    public static void EnabledLogging()
    {
      SetLogging(true);
    }

    public static void DisabledLogging()
    {
      SetLogging(false);
    }

    private static void SetLogging(bool enabled)
    {
      _loggingEnabled = enabled;
    }

    private void LogMe(object obj)
    {
        if(_loggingEnabled)
        {
            try
            {
                object[]   param             = (object[])obj;
                string         beginOrEnd    = (string)param[0];
                DateTime   envTicks          = (DateTime)param[1];
                bool       ok                = (bool)param[2];
                int        tickCount         = (int)param[3];
                int        threadId          = (int)param[4];
                bool       background        = (bool)param[5];
                string     stack             = (string)param[6];
				int        id                = (int)param[7];

				int        environTickCountBefore = -1;
				int        environTickCountAcquired = -1;
				
				// Only BEGIN records carry index 8; for END this value stays -1.
				if(beginOrEnd == "BEGIN")
				{
				   environTickCountBefore = (int)param[8];
				}

                // Example: hash 1234, thread 7 and id 3 give "1234_7_3_BEGIN_ThreadMutex.txt";
                // failed waits all have id -1, so a thread's failures append to one file.
                string path =  System.IO.Path.Combine(CompactUtilities.Utility.GetWelrodexFlashDir(),
                                                      _objectHash + "_" + threadId + "_" + id + "_" + beginOrEnd + "_ThreadMutex.txt");


                  // _fileLock is static, so writes from all instances are serialized.
                  lock (_fileLock)
                  {
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path, true))
                    {
                      // WriteLine plus the embedded "\r\n" leaves a blank line after most fields.
                      writer.WriteLine(beginOrEnd + " " + id + "\r\n");
                      writer.WriteLine(envTicks.ToString(_dateTimePattern) + "\r\n");
                      writer.WriteLine(ok.ToString() + "\r\n");
                      writer.WriteLine(_objectHash + "\r\n");
                      writer.WriteLine(threadId + (background ? "(BACKGROUND)" : string.Empty) + "\r\n");

                      writer.WriteLine(tickCount);
                      writer.WriteLine(environTickCountBefore);
                      writer.WriteLine(environTickCountAcquired + "\r\n");

                      writer.WriteLine(stack);
                    }
                  }
                }
                catch (Exception ex)
                {
                    CompactLogManager.Logger.Error("ThreadMutex - LogMe() : " + ex.ToString());
                }
            }
        }
    }
}
