// Stand-in for the Android host (Mono.Android): Android.App. The host (AndroidHost.Host) creates the
// activities and services and runs their lifecycle on the main thread.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidHost;

namespace Android.App
{
    /// <summary>
    /// Plays Android's app classes for the host, which drives their lifecycle; some members only
    /// log or drop arguments where Android would act on them.
    /// </summary>
    public enum Result { Canceled = 0, Ok = -1 }
    public enum StartCommandResult { Sticky = 1 }
    [Flags] public enum StartCommandFlags { Redelivery = 1 }
    public enum NotificationImportance { Default = 3 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        /// <summary>The Java name, the one the manifest names the service by.</summary>
        public string Name { get; set; }
    }

    /// <summary>The app's process-wide context, there before any of the app's types loads.</summary>
    public class Application : ContextWrapper
    {
        static readonly Lazy<Application> _context = new Lazy<Application>(() => new Application());
        public static Context Context => _context.Value;
    }

    public class Activity : ContextWrapper
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else new Handler(Looper.MainLooper).Post(action);
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(intent, this, requestCode);
        public void Finish() => Host.Finish(this);

        /// <summary>
        /// OnCreate always gets null here; Android passes the saved state when it recreates an
        /// activity.
        /// </summary>
        internal void Create() { OnCreate(null); OnStart(); OnResume(); }
        internal void Destroy() { OnPause(); OnStop(); OnDestroy(); }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public abstract class Service : ContextWrapper
    {
        internal int LastStartId;
        internal IBinder Binder;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public void StopSelf() => Host.StopService(GetType());
        /// <summary>
        /// Only logs; Android would show the notification and keep the service in the foreground.
        /// </summary>
        public void StartForeground(int id, Notification notification) => Log.Info("ActivityManager", "Foreground service " + GetType().FullName + ", notification " + id + ": " + notification);
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        public override string ToString() => Title + " - " + Text;
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) => Log.Info("NotificationManager", "Channel " + channel.Id + " (" + channel.Name + ")");
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }
        /// <summary>
        /// Context, request code and flags are ignored.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    [Flags] public enum PendingIntentFlags { UpdateCurrent = 0x8000000 }

    /// <summary>Nobody looks at the screen here: a dialog is written to the log.</summary>
    public class AlertDialog : Java.Lang.Object
    {
        string _title, _message;
        public void Show() => Log.Info("AlertDialog", _title + ": " + _message);

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { _dialog._title = title; return this; }
            public Builder SetMessage(string message) { _dialog._message = message; return this; }
            public AlertDialog Create() => _dialog;
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        readonly int _hour, _minute;
        /// <summary>
        /// The listener is dropped, so OnTimeSet never comes, unlike Android after the user sets a
        /// time.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) { _hour = hourOfDay; _minute = minute; }
        public new void Show() => Log.Info("TimePickerDialog", _hour + ":" + _minute.ToString("00"));

        public interface IOnTimeSetListener
        {
            void OnTimeSet(Android.Widget.TimePicker view, int hourOfDay, int minute);
        }
    }
}
