/*
 * Base Forms activity that installs the Android platform while it is created and relays every
 * activity result to subscribers through IDroidActivity. Subclasses call the two-argument OnCreate
 * to supply the file-provider authority. DroidCamera subscribes to the relayed event to learn when
 * the camera app returns.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;

namespace XPFCore.Droid.Forms
{
  public abstract class XPFFormsActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity, IDroidActivity
  {
    /// <summary>
    /// Private backing event, so outside code can subscribe only through the IDroidActivity
    /// interface.
    /// </summary>
    private event Action<int, Result, Intent> ActivityResultReceived;
    event Action<int, Result, Intent> IDroidActivity.ActivityResultReceived
    {
      add { ActivityResultReceived += value; }
      remove { ActivityResultReceived -= value; }
    }
    Activity IDroidActivity.ActivityContext
    {
      get { return this; }
    }
    protected void OnCreate(Bundle savedInstanceState, string fileProviderAuthority)
    {
      base.OnCreate(savedInstanceState);
      // Runs after base creation so the activity is fully set up before the camera and pop-up
      // manager take hold of it.
      DroidPlatform.Init(this, fileProviderAuthority);
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);

      // Results can arrive while nothing is subscribed, for example after the camera handler has
      // removed itself.
      if (ActivityResultReceived != null)
      {
        ActivityResultReceived(requestCode, resultCode, data);
      }
    }
  }
}
