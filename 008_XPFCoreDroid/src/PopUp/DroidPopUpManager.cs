/*
 * Shows each message in a native Android alert dialog titled "Alert" on the host activity; no
 * buttons are set on it.
 */
using XPFCore.PopUp;

namespace XPFCore.Droid.PopUp
{
  public class DroidPopUpManager : IPopUp
  {
    private readonly IDroidActivity activity;
    public DroidPopUpManager(IDroidActivity a)
    {
      activity = a;
    }
    void IPopUp.ShowPopUp(string msg, PopUpType type)
    {
      var builder = new Android.App.AlertDialog.Builder(activity.ActivityContext);
      builder.SetTitle("Alert");
      builder.SetMessage(msg);
      builder.Create().Show();
    }
  }
}
