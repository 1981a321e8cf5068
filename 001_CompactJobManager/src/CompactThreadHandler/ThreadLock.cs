/*
 * Scoped monitor lock for using blocks: Lock enters Monitor on the given object and Dispose exits
 * it, with optional diagnostics. When the static logging flag is on, the constructor records the
 * object's hash, the start and acquire ticks, the thread id, whether it is a background thread and
 * a process-wide sequence id. Dispose records the release tick. BEGIN and END lines are written by
 * pool work items that read these instance fields when they run, not when they were queued.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Serialization;

namespace CompactThreadHandler
{
    public class ThreadLock : IDisposable
    {
        /// <summary>
        /// Sequence shared by all ThreadLock instances, incremented under _LOCKOBJECT so each
        /// logged lock gets a distinct id.
        /// </summary>
        private static int _id = 0;
        [XmlIgnore]
        private static object _LOCKOBJECT = new object();
        private static bool _loggingEnabled = false;

        // TEMPO_DIAG
        private const string _logPath = @"\logs\";
        private const string _logFile = "ThreadLock.txt";
        private static object _fileLock = new object();

        [XmlIgnore]
        private object _objLock;
        private bool _isBackgroundThread;
        private int _currentId = -1;

        private int _objectHash = -1;
        private int _threadId = -1;
        private string _threadStack = string.Empty;

        private int _nStart = -1;
        private int _nAcquired = -1;
        private int _nEnd = -1;

        private ThreadLock(object objLock, string stack)
        {
            _objLock = objLock;

            if (_loggingEnabled)
            {
                _objectHash = _objLock.GetHashCode();
                _nStart = System.Environment.TickCount;

                _threadId = Thread.CurrentThread.ManagedThreadId;
                _isBackgroundThread = Thread.CurrentThread.IsBackground;
                _threadStack = stack;


                lock (_LOCKOBJECT)
                {
                    _id++;
                    _currentId = _id;
                }

                // Queued before Monitor.Enter, so the BEGIN line may show _nAcquired and _nEnd as
                // -1 or, if the pool runs it late, already filled in.
                ThreadPool.QueueUserWorkItem(LogMe, new object[] { "BEGIN" });
            }

            // Blocks without a time limit until the lock is free; Monitor is reentrant, so one
            // thread may nest Lock calls on the same object.
            Monitor.Enter(_objLock);
            if (_loggingEnabled)
            {
                _nAcquired = System.Environment.TickCount;
            }
        }

        public static ThreadLock Lock(object objLock, 
                                      [CallerFilePathAttribute] string callerPath = "", 
                                      [CallerMemberName]        string memberName = "")
        {
            // Keeps the file name after the last backslash: "C:\src\Jobs.cs" with member Run gives
            // "Jobs.cs/Run"; with no backslash LastIndexOf gives -1 and the whole path is kept.
            return new ThreadLock(objLock, callerPath.Substring(callerPath.LastIndexOf(@"\")+1) + "/" + memberName);
        }

        static public void EnabledLogging()
        {
            SetLogging(true);
        }

        static public void DisabledLogging()
        {
            SetLogging(false);
        }

        static public void SetLogging(bool enabled)
        {
            _loggingEnabled = enabled;
        }

        public void Dispose()
        {
            // Must run on the thread that called Lock, since Monitor.Exit throws
            // SynchronizationLockException on a thread that does not hold the lock; disposing
            // twice calls Exit twice.
            Monitor.Exit(_objLock);

            if (_loggingEnabled)
            {
                _nEnd = System.Environment.TickCount;
                ThreadPool.QueueUserWorkItem(LogMe, new object[] { "END" });
            }
        }

        private void LogMe(object obj)
        {
            // The flag is read again here, so turning logging off drops lines already queued.
            if (_loggingEnabled)
            {
                try
                {
                  string beginOrEnd = (string)((object[])obj)[0];
                  CompactLogManager.Logger.Debug(_currentId + " " +
                                                 beginOrEnd  + " " +
                                                 _threadId    +
                                                 ((_isBackgroundThread) ? "(BACKGROUND)" : string.Empty) + " " +
                                                 _nStart               + " " +
                                                 _nAcquired            + " " +
                                                 _nEnd                 + " " +
                                                 _threadStack);
                }
                catch (Exception ex)
                {
                 CompactLogManager.Logger.Error("ThreadLock - LogMe() : " + ex.ToString());
                }
            }
        } 
    }
}
