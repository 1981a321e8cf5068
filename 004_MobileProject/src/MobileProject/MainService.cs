using System.Threading;

using Android.Accounts;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Widget;

using MobileProject;

namespace MobileProject
{
    //making android service sticky
    [Service(Name = "md528fa5c04558fe078dd305f8c143a3531.MainService")]
    public class MainService : MainForm
    {
        /// <summary>
        /// Set before DoLoad runs, so repeated start commands on the same instance neither post the
        /// notification again nor start a second load thread.
        /// </summary>
        public bool _started = false;

        /// <summary>
        /// Recreated by Android after its process was killed, the service runs with no activity, so
        /// Xamarin.Forms, which MainForm's controls need, is initialised here then.
        /// </summary>
        static MainService()
        {
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init(Application.Context, null);
            }
        }

        public MainService()
        {
            
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            CompactLogManager.Logger.Debug("MainService started");

            string appName = "Nortaren App";

            if (!_started)
            {
                ShowServiceNotification(appName);
                _started = true;
                DoLoad();
            }

            // Sticky asks Android to recreate the service after it is killed; the new instance
            // starts with _started false and loads again.
            return StartCommandResult.Sticky;
        }

        private void ShowServiceNotification(string appName)
        {
            string id;
            
            // From Android 8.0 a notification needs a channel; below that the channel id is
            // ignored, so an empty id is passed.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel chan = new NotificationChannel("MainService", appName, NotificationImportance.Default);
                NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(chan);
                id = chan.Id;
            }
            else
            {
                id = "";
            }

            Intent resultIntent = new Intent(this, typeof(MainActivity));

            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, resultIntent, 0);

            //Default icon (under 5.0)
            int iconID = Resource.Drawable.statisk_map_f2_hvid;

            //Icon for 5.0+
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                iconID = Resource.Drawable.statisk_map_f2_notification;
            }
            
            NotificationCompat.Builder builder = new NotificationCompat.Builder(this, id);
            builder.SetOngoing(true).SetSmallIcon(iconID).SetColor(ContextCompat.GetColor(this, Resource.Color.Primary)).SetPriority(NotificationCompat.PriorityDefault)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(appName)
                .SetContentText("Powered by Welrodex.com")
                .SetTicker(appName)
                .SetCategory("service")
                .SetOngoing(true);

            Notification notification = builder.Build();

            // StartForeground keeps the service in the foreground with this notification; the id
            // must be non-zero, and reusing 64 replaces the same notification.
            base.StartForeground(64, notification);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void DoLoad()
        {
            // The main form loads off the calling thread so OnStartCommand returns promptly;
            // IsServiceLoaded becomes true only after LoadMainform returns without throwing, on the
            // binder of the activity that bound the service (a service recreated after a kill has none).
            Thread thread = new Thread(delegate ()
            {
                CompactLogManager.Logger.Debug("MainService - Doing work");
                base.LoadMainform();
                if (MainBinder != null)
                {
                    MainBinder.IsServiceLoaded = true;
                }
                CompactLogManager.Logger.Debug("MainService - Work complete");
            });
            thread.Start();
        }
    }
}
