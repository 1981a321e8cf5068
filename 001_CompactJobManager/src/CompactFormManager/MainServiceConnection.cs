/*
 * Connects an activity to the service. On connect, it gives the activity the MainBinder and marks
 * it bound; on disconnect, it only clears the bound flag.
 */
using System;

using Android.Content;
using Android.OS;

namespace CompactFormManager
{
    public class MainServiceConnection : Java.Lang.Object, IServiceConnection
    {
        private IBindableActivity activity;

        public MainServiceConnection(IBindableActivity activity)
        {
            this.activity = activity;
        }

        #region IServiceConnection implementation

#pragma warning disable CS0672 // Membre surchargeant un membre obsolète

        public void OnServiceConnected(ComponentName name, IBinder service)
#pragma warning restore CS0672 // Membre surchargeant un membre obsolète
        {
            MainBinder serviceBinder = service as MainBinder;
            // A binder of any other type is ignored, which leaves IsBound and MainBinder
            // unchanged.
            if (serviceBinder != null)
            {
                activity.MainBinder = serviceBinder;
                activity.IsBound = true;
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // The activity keeps its last MainBinder after disconnecting.
            activity.IsBound = false;
        }

        #endregion
    }
}
