/*
 * Gives Android components the host activity and its activity-result notifications.
 */
using Android.App;
using Android.Content;
using System;

namespace XPFCore.Droid
{
  public interface IDroidActivity
  {
    event Action<int, Result, Intent> ActivityResultReceived;
    Activity ActivityContext { get; }
  }
}
