/*
 * Drives an external camera app. TakePicture creates a timestamped file under a folder in the
 * public Pictures directory and passes its FileProvider URI as the capture output. It then
 * subscribes to the activity's result event and starts the capture intent. When a result with its
 * request code arrives, the handler unsubscribes. OK hands the file to AsyncPictureCompression,
 * Canceled reports CANCEL, and any other code reports nothing. Each TakePicture call replaces the
 * file and callback kept from the previous one. The static helpers decode, downsample, thumbnail
 * and compress bitmaps for the background task.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using XPFCore.Media;
using IOFile = Java.IO.File;

namespace XPFCore.Droid.Media
{
  public class DroidCamera : ICamera
  {
    private IDroidActivity _activity;
    private string _fileProviderAuthority;

    /// <summary>
    /// Relative folder created under the public Pictures directory.
    /// </summary>
    private string picsDirPath = $"WELRODEX{IOFile.Separator}CAMERA PICTURES";

    private IOFile _file;
    private IOFile _picsDir;
    private const string IMAGE_NAME = "welrodexJPG.jpg";
    private const int CAMERA_REQ_CODE = 0;
    /// <summary>
    /// A factor of 1 makes CalculateInSampleSize return 1, so the image is decoded unscaled.
    /// </summary>
    private const int REDUCTION_FACTOR = 1;
    private Action<XPFCameraResult> _onDone;
    public DroidCamera(IDroidActivity a, string fileProviderAuthority)
    {
      _activity = a;
      _fileProviderAuthority = fileProviderAuthority;
    }
    private void InitTempDir()
    {
      // Called on every capture, so the folder is recreated if it was deleted between captures.
      _picsDir = new IOFile(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures), picsDirPath);
      if (!_picsDir.Exists())
      {
        _picsDir.Mkdirs();
      }
    }

    private bool IsThereAnAppToTakePictures()
    {
      Intent intent = new Intent(MediaStore.ActionImageCapture);
      // MatchDefaultOnly counts only activities that accept a plain implicit capture intent.
      IList<ResolveInfo> availableActivities = _activity.ActivityContext.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
      return availableActivities != null && availableActivities.Count > 0;
    }

    bool ICamera.IsAvailable
    {
      get
      {
        return IsThereAnAppToTakePictures();
      }
    }

    void ICamera.TakePicture(Action<XPFCameraResult> onDone)
    {
      _onDone = onDone;

      InitTempDir();

      var intent = new Intent(MediaStore.ActionImageCapture);
      

      // File name example: 05-03-2024_142233_welrodexJPG.jpg. Two captures in the same second use
      // the same file.
      _file = new IOFile(_picsDir, string.Format("{0:dd-MM-yyyy_HHmmss}_{1}", DateTime.UtcNow, IMAGE_NAME));
      // FileProvider throws if the authority or the file location is not configured for the app's
      // provider.
      global::Android.Net.Uri photoURI = FileProvider.GetUriForFile(_activity.ActivityContext,
                                                                     _fileProviderAuthority, _file);

      intent.PutExtra(MediaStore.ExtraOutput, photoURI);

      // On Lollipop and earlier, the URI is also attached as ClipData with grant flags so the
      // camera app may write to it.
      if ((int)global::Android.OS.Build.VERSION.SdkInt <= (int)global::Android.OS.BuildVersionCodes.Lollipop)
      {
        intent.ClipData = ClipData.NewRawUri("", photoURI);
        intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
      }

      // Subscribing before starting the activity ensures the result cannot arrive unobserved.
      _activity.ActivityResultReceived += OnActivityResult;
      _activity.ActivityContext.StartActivityForResult(intent, CAMERA_REQ_CODE);

    }
    private void OnActivityResult(int reqCode, Result resCode, Intent data)
    {
      if (reqCode == CAMERA_REQ_CODE)
      {
        // Unsubscribing first stops later results with the same code from reaching this capture
        // again.
        _activity.ActivityResultReceived -= OnActivityResult;
        XPFCameraResult result = null;

        switch (resCode)
        {
          case Result.Ok:
            // Returns early, because the background task calls the callback itself once processing
            // ends.
            AsyncPictureCompression handler = new AsyncPictureCompression(_file, _onDone, new PictureHandlingOptions(75, 1, false));
            handler.Execute(Array.Empty<Java.Lang.Object>());
            return;

          case Result.Canceled:
            result = new XPFCameraResult(null, XPFCameraResult.CamResult.CANCEL);
            break;

          // Other result codes end the capture without calling the callback.
          default:
            return;
        }

        _onDone?.Invoke(result);
      }

    }

    

    /// <summary>
    /// ExtractThumbnail scales and center-crops to 45x45 pixels. The file is written as JPEG at
    /// quality 100, and FileMode.Create overwrites any previous thumbnail.
    /// </summary>
    public static void CreateThumbnail(global::Android.Graphics.Bitmap origin, string path)
    {
      using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite,
                                                                                 System.IO.FileShare.ReadWrite))
      using (var thumb = global::Android.Media.ThumbnailUtils.ExtractThumbnail(origin, 45, 45))
      {
        thumb.Compress(global::Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
        stream.Flush();
        stream.Close();
      }
    }
    /// <summary>
    /// Compresses the whole bitmap to JPEG in memory at the given quality, from 0 to 100, and
    /// returns the bytes.
    /// </summary>
    public static byte[] CompressAndGetBytes(global::Android.Graphics.Bitmap origin, int compressionQuality)
    {
      byte[] output;
      using (var stream = new System.IO.MemoryStream())
      {
        origin.Compress(global::Android.Graphics.Bitmap.CompressFormat.Jpeg, compressionQuality, stream);
        output = stream.ToArray();
        stream.Flush();
        stream.Close();
      }

      return output;
    }

    /// <summary>
    /// Two-pass decode: the first pass reads only the dimensions, and the second decodes at the
    /// chosen sample size in RGB565, two bytes per pixel.
    /// </summary>
    public static global::Android.Graphics.Bitmap DecodeSampledBitmapFromFile(IOFile file, int redFactor = REDUCTION_FACTOR)
    {
      // First decode with inJustDecodeBounds=true to check dimensions
      BitmapFactory.Options options = new BitmapFactory.Options();
      options.InJustDecodeBounds = true;

      // In bounds-only mode, no pixels are loaded and only OutWidth and OutHeight are filled.
      BitmapFactory.DecodeFile(file.Path, options);

      // Calculate inSampleSize
      options.InSampleSize = CalculateInSampleSize(options, redFactor);

      // Decode bitmap with inSampleSize set
      options.InJustDecodeBounds = false;
      options.InPreferredConfig = global::Android.Graphics.Bitmap.Config.Rgb565;
      options.InDither = true;

      return BitmapFactory.DecodeFile(file.Path, options);
    }
    private static int CalculateInSampleSize(
            BitmapFactory.Options options, int redFactor = REDUCTION_FACTOR)
    {
      // Raw height and width of image
      int height = options.OutHeight;
      int width = options.OutWidth;
      int inSampleSize = 1;

      // A non-positive factor is treated as 1, which also avoids dividing by zero.
      if (redFactor <= 0)
      {
        redFactor = 1;
      }
      var reqWidth = width / redFactor;
      var reqHeight = height / redFactor;

      // With factor 1 the requested size equals the real size, so this is false and the result
      // stays 1.
      if (height > reqHeight || width > reqWidth)
      {
        int halfHeight = height / 2;
        int halfWidth = width / 2;

        // Example: 4000x3000 with factor 4 requests 1000x750, so the halves are 2000x1500. At 1,
        // both halves exceed the request, giving 2. At 2, 2000/2 = 1000 is not above 1000, so the
        // loop stops and decoding yields 2000x1500.
        while ((halfHeight / inSampleSize) > reqHeight
                && (halfWidth / inSampleSize) > reqWidth)
        {
          inSampleSize *= 2;
        }
      }

      return inSampleSize;
    }

    void ICamera.ShowPicture(string picsPath)
    {
      Intent i = new Intent();
      i.SetAction(Intent.ActionView);
      // The viewer receives a FileProvider URI with read permission rather than a raw file path.
      i.SetDataAndType(FileProvider.GetUriForFile(_activity.ActivityContext, _fileProviderAuthority, new IOFile(picsPath)), "image/*");
      i.AddFlags(ActivityFlags.GrantReadUriPermission);
      Xamarin.Forms.Forms.Context.StartActivity(i);
    }
  }
}
