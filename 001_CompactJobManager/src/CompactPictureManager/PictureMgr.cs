/*
 * Declares picture events for failure, taken, saved and canceled. Each has a protected virtual
 * raiser that invokes it only when a subscriber is attached, so raising with none attached does
 * nothing. Two properties report whether saved or canceled handlers are attached. PictureException
 * prefixes its message with a line break and the manager name. Each instance also starts with an
 * empty resolution list, and static fields are initialized to fixed values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace CompactPictureManager {
  public class PictureMgr {
    public bool HasPictureSavedEvent { get { return PictureSavedNotifier != null; } }
    public bool HasPictureCanceledEvent { get { return PictureCanceledNotifier != null; } }

    public event PictureFailedEventHandler PictureFailedNotifier;

    protected virtual void OnPictureFailed(Exception ex) {
      if (PictureFailedNotifier != null) {
        PictureFailedNotifier(ex);
      }
    }

    public event PictureTakenEventHandler PictureTakenNotifier;

    /// <summary>
    /// Subscribers always receive a null FileInfo, not the file of the picture
    /// just taken.
    /// </summary>
    protected virtual void OnPictureTaken(Android.Views.View callerControl) {
      if (PictureTakenNotifier != null) {
        FileInfo fi = null;
        PictureTakenNotifier(callerControl, fi);
      }
    }

    public event PictureSavedEventHandler PictureSavedNotifier;

    protected virtual void OnPictureSaved(FileInfo fi) {
      if (PictureSavedNotifier != null) {
        PictureSavedNotifier(fi);
      }
    }

    public event PictureCanceledEventHandler PictureCanceledNotifier;

    protected virtual void OnPictureCanceled() {
      if (PictureCanceledNotifier != null) {
        PictureCanceledNotifier();
      }
    }

    /// <summary>
    /// This exception would be thrown by methods of this manager to indicate a problem with the 
    /// requested operation
    /// </summary>
    public class PictureException : Exception {
      public PictureException() {}
      /// <summary>
      /// For example, the message no camera becomes a line break followed by "PictureMgr - no
      /// camera". The parameterless constructor keeps the base Exception's default message.
      /// </summary>
      public PictureException(string message) : base("\r\nPictureMgr - " + message) {}
    }

    private List<CameraResolution> _cameraResolutionList = new List<CameraResolution>();
    private static PictureMgr _pictureMgr = null;
    private static IPicture _iPicture = null;

    /// <summary>
    /// These are static, so they are shared by every PictureMgr instance.
    /// </summary>
    private static Point _minLocation = new Point(0, 0);
    private static Size _maxSize = new Size(20, 20);

    public PictureMgr() {
 
    }
  }
}
