/*
 * Reads the Android host for the shared Utility helpers: most members go through the application
 * Context that GetUIContext returns, so they need the Android application to be running. The two
 * WELRODEX folder methods create their folder under the internal or external files root on each
 * call and return its full path, while the Downloads folder is only located.
 */
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views.InputMethods;

namespace CompactUtilities
{
    /// <summary>
    /// Utility members that read the Android host: context, device identity, folders.
    /// </summary>
    public static partial class Utility
    {
        private const string _welrodexDirName = "WELRODEX";

        public static Context GetUIContext()
        {
            return Application.Context;
        }

        /// <summary>
        /// The hardware serial, or the Android id where the serial is hidden (Android 8+).
        /// </summary>
        public static string GetDeviceID()
        {
            string serial = Build.Serial;
            if (string.IsNullOrEmpty(serial) || serial == "unknown")
            {
                serial = Settings.Secure.GetString(GetUIContext().ContentResolver, Settings.Secure.AndroidId);
            }
            return serial;
        }

        public static string GetCurrentDirectory()
        {
            return GetUIContext().FilesDir.AbsolutePath;
        }

        /// <summary>
        /// Private application files (start counter...).
        /// </summary>
        public static string GetWelrodexFilesDir()
        {
            // Directory.CreateDirectory returns a folder that already exists without error, so
            // repeated calls do no harm and callers always get a folder that exists.
            return Directory.CreateDirectory(Path.Combine(GetUIContext().FilesDir.AbsolutePath, _welrodexDirName)).FullName;
        }

        /// <summary>
        /// Application storage for databases, downloads and working files.
        /// </summary>
        public static string GetWelrodexFlashDir()
        {
            // GetExternalFilesDir(null) is the application's own root on external storage, unlike
            // the internal FilesDir used above.
            return Directory.CreateDirectory(Path.Combine(GetUIContext().GetExternalFilesDir(null).AbsolutePath, _welrodexDirName)).FullName;
        }

        public static string GetDownloadsDir()
        {
            return Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
        }

        public static string GetPackageVersion()
        {
            Context context = GetUIContext();
            // Flags 0 asks for no extra package details; only the version name is read.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public static string GetOemInfo()
        {
            return Build.Manufacturer + " " + Build.Model;
        }

        public static void ShowSoftKeyboard(Android.Views.View view)
        {
            // The view's own Context is used here rather than the application one from
            // GetUIContext.
            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputMethodManager.ShowSoftInput(view, ShowFlags.Implicit);
        }
    }
}
