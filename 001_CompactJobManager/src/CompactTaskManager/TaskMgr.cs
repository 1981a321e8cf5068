/*
 * Decides which program should be in the foreground and lets one task at a time run exclusively.
 * Such a task holds a shared mutex from StartExecuteExclusive until StopExecuteExclusive, and both
 * must be called on the thread named GUI_THREAD. Start records the task, its priority flag and its
 * executable. Stop must name the same task; it releases the mutex and resets that state. Meanwhile
 * other code polls CanExecute, which briefly waits on the same mutex and counts refusals per
 * caller name, so a refused caller still gets through now and then unless absolute priority was
 * asked for. Foreground changes are reported to subscribers on a pool thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using CompactCmdManager;

namespace CompactTaskManager
{
    public class TaskMgr
    {
        #region Events

        /// <summary>
        /// Raised on a pool thread with the new program first and the previous one second, so
        /// handlers cannot count on running on the UI thread.
        /// </summary>
        public static event OnForegroundProgramChangedEventHandler OnForegroundProgramChangedNotifier;

        /// <summary>
        /// Pool-thread entry point; obj is the two-element string array built in
        /// ChangeCurrentForegroundProgram. Any exception from a handler is logged and goes no
        /// further, so one failing subscriber cannot bring down the pool thread.
        /// </summary>
        private static void OnForegroundProgramChangedThread(object obj)
        {
            if (OnForegroundProgramChangedNotifier != null)
            {
                try
                {
                    OnForegroundProgramChangedNotifier(((string[])obj)[0], ((string[])obj)[1]);
                }
                catch (Exception er)
                {
                    CompactLogManager.Logger.Debug("OnForegroundProgramChanged : " + er.ToString());
                }
            }
        }

        #endregion

        #region Exceptions

        public class MutexException : Exception
        {
            public MutexException()
            {
            }

            public MutexException(string message) : base("\r\nTaskMgr - " + message)
            {
            }

            public MutexException(string message, Exception ex) : base("\r\nTaskMgr - " + message, ex)
            {
            }
        }

        public class ExclusiveTaskException : Exception
        {
            public ExclusiveTaskException()
            {
            }

            public ExclusiveTaskException(string message)
                : base("\r\n" + message)
            {
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Only the file name of the path that CmdMgr returns for pictures, with its directory
        /// removed.
        /// </summary>
        public static string PictureProcess
        {
            get
            {
                return Path.GetFileName(CmdMgr.GetExeForPicture());
            }
        }

        public static bool RunningExclusive { get { return _runningExclusive; } }

        /// <summary>
        /// Set by StartExecuteExclusive when an executable is given; StopExecuteExclusive clears it
        /// only if it still holds that executable.
        /// </summary>
        public static string WantedForegroundProgram { get { return _wantedForeground; } set { _wantedForeground = value; } }

        /// <summary>
        /// The setter goes through ChangeCurrentForegroundProgram unforced. Assigning a different
        /// value notifies subscribers; assigning the current value does nothing.
        /// </summary>
        public static string CurrentForegroundProgram { get { return _currentForeground; } set { ChangeCurrentForegroundProgram(value); } }

        /// <summary>
        /// Each entry is an object[] whose first element is a process name string;
        /// AllowedProcessContains depends on that shape.
        /// </summary>
        public static ArrayList AllowedProcess { get { return _allowedProcesses; } }

        public static ExclusiveTask CurrentExclusiveTask { get { return _exclusiveTask; } }

        #endregion

        #region Method

        private static void ChangeCurrentForegroundProgram(string program)
        {
            TaskMgr.ChangeCurrentForegroundProgram(program, _currentForeground, false);
        }

        /// <summary>
        /// When forced, subscribers are notified even if program equals the current one, but the
        /// Outlook and Mail processes drop the force and are only reported on a real change.
        /// previousProgram is passed on as given and is not read from _currentForeground. The
        /// notification is queued before the field is updated but runs later, so a handler may read
        /// either value.
        /// </summary>
        public static void ChangeCurrentForegroundProgram(String program, string previousProgram, bool forced)
        {
            if (forced)
            {
                // pas de changement forcé pour Outlook et Mail
                if (program == _outlookProcess || program == _mailProcess) forced = false;
            }
            if (forced || _currentForeground != program)
            {
                CompactThreadHandler.ThreadHelper.PutInThreadPool(new CompactThreadHandler.MethodCall(OnForegroundProgramChangedThread), new String[] { program, previousProgram }, "OnForegroundProgramChangedThread");
                _currentForeground = program;
            }
        }

        /// <summary>
        /// Only the thread's name is compared, so an unnamed thread or any differently named thread
        /// makes Start/Stop throw.
        /// </summary>
        private static void CheckUIThread(Thread thread)
        {
            if (thread.Name != _uiThreadName)
                throw new ExclusiveTaskException("TaskMgr - CheckUIThread(" + thread.ManagedThreadId + ", '" + thread.Name + "') : not the main UI thread!");
        }

        #region CanExecute
        /// <summary>
        /// Held by the running exclusive task from Start to Stop; CanExecute only probes it. Start
        /// and Stop both run on the UI thread, so the same thread takes and releases it.
        /// </summary>
        private static CompactThreadHandler.ThreadMutex _mutex = new CompactThreadHandler.ThreadMutex();

        private static bool _runningExclusive = false;
        /// <summary>
        /// Copied from StartExecuteExclusive; while it is true, IncRefused never lets a refused
        /// caller through.
        /// </summary>
        private static bool _absolutePriority = false;
        /// <summary>
        /// Maps a caller name to its count of consecutive refusals; a successful CanExecute resets
        /// it to 0.
        /// </summary>
        private static Hashtable _timeoutCount = Hashtable.Synchronized(new Hashtable());

        private static string _currentForeground = String.Empty;
        private static string _wantedForeground = String.Empty;

        private static ArrayList _allowedProcesses = ArrayList.Synchronized(new ArrayList());
        private static ExclusiveTask _exclusiveTask = ExclusiveTask.None;
        private static string _processExe = String.Empty;


        private const string _uiThreadName = "GUI_THREAD";
        /// <summary>
        /// Meant to be passed as the forced argument of ChangeCurrentForegroundProgram.
        /// </summary>
        public const bool _FORCED = true;
        public const string _phoneProcess = "cprog.exe";
        public const string _outlookProcess = "poutlook.exe";
        public const string _mailProcess = "tmail.exe";

        /// <summary>
        /// Waits up to waitMillis. If the mutex is obtained, it is released at once, because this
        /// is only a probe; the caller's count is reset and the answer is true. On timeout
        /// IncRefused decides. Any exception, including a MutexException from a failed release, is
        /// logged and the answer is then true.
        /// </summary>
        public static bool CanExecute(String name, int waitMillis, int maxRefuse)
        {
            try
            {
                if (_mutex.WaitOne(waitMillis, false))
                {
                    try
                    {
                        _mutex.ReleaseMutex();
                    }
                    catch (Exception e)
                    {
                        throw new MutexException("CanExecute : " + e.Message);
                    }
                    _timeoutCount[name] = 0;
                    return true;
                }
                else return IncRefused(name, maxRefuse);
            }
            catch (Exception e)
            {
                CompactLogManager.Logger.Debug("CanExecute : " + e.ToString());
            }
            return true;
        }

        /// <summary>
        /// Example with maxRefuse 3: refusals 1, 2 and 3 return false, and the 4th exceeds 3,
        /// resets to 0 and returns true (unless absolute priority). So every (maxRefuse+1)th
        /// refused call goes through. With maxRefuse 0 or less, every refused call goes through.
        /// </summary>
        private static bool IncRefused(string name, int maxRefuse)
        {
            int currentValue = 0;
            if (_timeoutCount[name] != null) currentValue = Convert.ToInt32(_timeoutCount[name]);
            if (++currentValue > maxRefuse) currentValue = 0;
            _timeoutCount[name] = currentValue;
            return (!_absolutePriority && currentValue == 0);
        }
        #endregion

        #region Exclusive

        /// <summary>
        /// None must go with _runningExclusive being false; StartExecuteExclusive throws if it
        /// finds otherwise.
        /// </summary>
        public enum ExclusiveTask : int
        {
            None = 0,      // pas de tâche exclusive
            Phone = 1,
            Picture = 2,
            Signature = 3,
        }

        /// <summary>
        /// Shortcut with no priority and no executable; the result is discarded.
        /// </summary>
        public static void StartExecuteExclusive(ExclusiveTask exclusiveTask)
        {
            StartExecuteExclusive(exclusiveTask, false, String.Empty, String.Empty, false);
        }

        public static bool StartExecuteExclusive(ExclusiveTask exclusiveTask, bool absolutePriority, string processPath, string processExe, bool startExe)
        {
            return StartExecuteExclusive(exclusiveTask, absolutePriority, processPath, processExe, String.Empty, startExe);
        }

        public static bool StartExecuteExclusive(ExclusiveTask exclusiveTask, bool absolutePriority, string processPath, string processExe, string processArgs, bool startExe)
        {
            bool res = false;

            // Throws ExclusiveTaskException if the caller is not the UI thread.
            TaskMgr.CheckUIThread(Thread.CurrentThread);

            // If a task is already exclusive, nothing changes: the attempt is logged and false is
            // returned.
            if (!_runningExclusive)
            {
                // _exclusiveTask ne devrait jamais être différent de None ici
                if (_exclusiveTask != ExclusiveTask.None)
                    throw new ExclusiveTaskException("TaskMgr - StartExecuteExclusive('" + exclusiveTask.ToString() + "') : there is already an exclusive task '" + _exclusiveTask.ToString() + "' in Exclusive mode! (how is it possible if _runningExclusive is false?)");

                // Waits only 10 ms; on timeout it throws instead of returning false.
                if (_mutex.WaitOne(10, false))
                {
                    CompactLogManager.Logger.Debug("StartExecuteExclusive('" + exclusiveTask.ToString() + "')");

                    _runningExclusive = true;
                    _absolutePriority = absolutePriority;
                    _exclusiveTask = exclusiveTask;
                    _processExe = processExe;

                    // An empty processExe leaves WantedForegroundProgram untouched.
                    if (processExe != string.Empty)
                        TaskMgr.WantedForegroundProgram = processExe;

                    res = true;
                }
                else throw new ExclusiveTaskException("StartExecuteExclusive('" + exclusiveTask.ToString() + "') : Mutex timeout");

            }
            else
            {
                CompactLogManager.Logger.Debug("StartExecuteExclusive('" + exclusiveTask.ToString() + "') : not done because there is already an exclusive task '" + _exclusiveTask.ToString() + "' running");
            }
            return res;
        }

        /// <summary>
        /// Only the task that started exclusive mode can end it; any other name, or no running
        /// task, is logged and returns false with the mutex still held.
        /// </summary>
        public static bool StopExecuteExclusive(ExclusiveTask exclusiveTask)
        {
            bool res = false;
            TaskMgr.CheckUIThread(Thread.CurrentThread);

            if (_runningExclusive)
            {
                if (_exclusiveTask == exclusiveTask)
                {
                    CompactLogManager.Logger.Debug("StopExecuteExclusive('" + exclusiveTask.ToString() + "')");
                    try
                    {
                        // The mutex is released before the state is reset. If the release throws,
                        // the exclusive state stays in place.
                        TaskMgr._mutex.ReleaseMutex();
                    }
                    catch (Exception e)
                    {
                        throw new ExclusiveTaskException("StopExecuteExclusive('" + exclusiveTask.ToString() + "') : Mutex cannot be released : " + e.Message);
                    }

                    // Clears the wanted program only if it is still the one this task set, so a
                    // value changed meanwhile is kept.
                    if (WantedForegroundProgram == _processExe)
                        WantedForegroundProgram = String.Empty;

                    _runningExclusive = false;
                    _absolutePriority = false;
                    _exclusiveTask = ExclusiveTask.None;
                    _processExe = String.Empty;
                    res = true;
                }
                else
                {
                    CompactLogManager.Logger.Debug("StopExecuteExclusive('" + exclusiveTask.ToString() + "') : not done because exclusive task was not Started");
                }
            }
            else
            {
                CompactLogManager.Logger.Debug("StopExecuteExclusive('" + exclusiveTask.ToString() + "') : not done because no exclusive task was previously Started");
            }
            return res;
        }
        #endregion

        #region AllowedProcess
        /// <summary>
        /// Compares case-insensitively through ToUpper against the first element of each entry and
        /// returns the index of the first match, or -1 if there is none.
        /// </summary>
        public static int AllowedProcessContains(string proc)
        {
            for (int idProc = 0; idProc < _allowedProcesses.Count; idProc++)
            {
                if (((string)((object[])_allowedProcesses[idProc])[0]).ToUpper() == (proc.ToUpper())) return idProc;
            }
            return -1;
        }
        #endregion
        #endregion
    }
}
