// Stand-in for the Android host (Mono.Android): Android.OS and Android.Runtime, with the main-thread
// message loop (Looper/Handler) that the app's UI work is posted to.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;
using Android.Util;
using AndroidHost;

namespace Android.OS
{
    public interface IParcelable { }
    public interface IBinder { }
    public class Binder : Java.Lang.Object, IBinder { }
    public sealed class Bundle : Java.Lang.Object { }
    public sealed class Message : Java.Lang.Object { }

    public enum BuildVersionCodes { Lollipop = 21, O = 26, P = 28 }

    /// <summary>The device: the machine the host runs on, reported as Android 9.</summary>
    public static class Build
    {
        public static string Manufacturer => "Mono";
        public static string Model => System.Environment.MachineName;
        /// <summary>Hidden from apps since Android 8, as here.</summary>
        public static string Serial => "unknown";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }
    }

    /// <summary>External storage: the "sdcard" folder under the host's root folder.</summary>
    public static class Environment
    {
        public static string DirectoryDownloads => "Download";
        public static string DirectoryPictures => "Pictures";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.Folder("sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Host.Folder("sdcard", type));
    }

    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;
        /// <summary>Killing this process ends the app: its main loop stops, and as on Android the call doesn't return
        /// (the calling thread ends). Run by AndroidHost.exe, a sticky service started brings the process back at once
        /// (Host.Restart); the host process of a test run goes on.</summary>
        public static void KillProcess(int pid)
        {
            if (pid != MyPid()) return;
            Log.Info("Process", "Sending signal. PID: " + pid + " SIG: 9");
            if (Host.StickyService != null) Host.Restart?.Invoke(Host.StickyService);
            Looper.MainLooper.Quit();
            Thread.CurrentThread.Abort();
        }
    }

    public static class SystemClock
    {
        static readonly System.Diagnostics.Stopwatch _sinceBoot = System.Diagnostics.Stopwatch.StartNew();
        public static long UptimeMillis() => _sinceBoot.ElapsedMilliseconds;
        public static long ElapsedRealtimeNanos() => _sinceBoot.ElapsedTicks * (1000000000L / System.Diagnostics.Stopwatch.Frequency);
        /// <summary>Only a system app may set the clock, and this app is not one: as on a device, it is refused.</summary>
        public static bool SetCurrentTimeMillis(long millis) => false;
    }

    /// <summary>A thread's message queue. The main one runs on the thread that prepared it (the host's start), or
    /// else on a thread of its own started when first asked for.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic] static Looper _mine;
        static Looper _main;
        static readonly object _mainLock = new object();
        readonly List<KeyValuePair<long, Action>> _queue = new List<KeyValuePair<long, Action>>();
        bool _quit;

        Looper() { Thread = Thread.CurrentThread; }
        public Thread Thread { get; }
        public bool IsCurrentThread => Thread == Thread.CurrentThread;
        public static Looper MyLooper() => _mine;

        public static Looper MainLooper
        {
            get
            {
                lock (_mainLock)
                {
                    if (_main == null)
                    {
                        var ready = new ManualResetEvent(false);
                        new Thread(() => { PrepareMainLooper(); ready.Set(); Loop(); }) { IsBackground = true }.Start();
                        ready.WaitOne();
                    }
                    return _main;
                }
            }
        }

        public static void Prepare()
        {
            if (_mine != null) throw new InvalidOperationException("Only one Looper may be created per thread");
            _mine = new Looper();
        }

        public static void PrepareMainLooper()
        {
            if (_main != null) throw new InvalidOperationException("The main Looper has already been prepared.");
            Prepare();
            _main = _mine;
        }

        /// <summary>Runs the queue until Quit. An exception goes to AndroidEnvironment; unhandled, it ends the app (Host.Crash).</summary>
        public static void Loop()
        {
            var me = _mine ?? throw new InvalidOperationException("No Looper; Looper.prepare() wasn't called on this thread.");
            while (true)
            {
                Action next;
                lock (me._queue)
                {
                    while (!me._quit && (me._queue.Count == 0 || me._queue[0].Key > SystemClock.UptimeMillis()))
                        Monitor.Wait(me._queue, me._queue.Count == 0 ? Timeout.Infinite : (int)Math.Max(1, me._queue[0].Key - SystemClock.UptimeMillis()));
                    if (me._quit) return;
                    next = me._queue[0].Value;
                    me._queue.RemoveAt(0);
                }
                try { next(); }
                catch (ThreadAbortException) when (me._quit) { Thread.ResetAbort(); return; } // killed (Process.KillProcess)
                catch (Exception ex)
                {
                    if (AndroidEnvironment.Raise(ex)) continue;
                    Log.Error("AndroidRuntime", "FATAL EXCEPTION: main\n" + ex);
                    Host.Crash = ex;
                    me.Quit();
                }
            }
        }

        public void Quit() { lock (_queue) { _quit = true; Monitor.PulseAll(_queue); } }

        internal bool Enqueue(Action action, long delayMillis)
        {
            long due = SystemClock.UptimeMillis() + Math.Max(0, delayMillis);
            lock (_queue)
            {
                if (_quit) return false;
                int i = _queue.FindIndex(x => x.Key > due);
                _queue.Insert(i < 0 ? _queue.Count : i, new KeyValuePair<long, Action>(due, action));
                Monitor.PulseAll(_queue);
                return true;
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { Looper = looper; }
        public Looper Looper { get; }
        public bool Post(Action action) => Looper.Enqueue(action, 0);
        public bool PostDelayed(Action action, long delayMillis) => Looper.Enqueue(action, delayMillis);
    }

    /// <summary>Runs DoInBackground on a pool thread, then OnPostExecute on the main thread.</summary>
    public abstract class AsyncTask : Java.Lang.Object
    {
        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);
        protected virtual void OnPostExecute(Java.Lang.Object result) { }
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            ThreadPool.QueueUserWorkItem(_ => { var result = DoInBackground(@params); new Handler(Looper.MainLooper).Post(() => OnPostExecute(result)); });
            return this;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
        /// <summary>True when a handler marked the exception handled.</summary>
        internal static bool Raise(Exception ex)
        {
            var args = new RaiseThrowableEventArgs(ex);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    /// <summary>Called by the library projects' Resource classes; their ids are already the app's here.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
