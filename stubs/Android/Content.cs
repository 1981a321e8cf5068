// Stand-in for the Android host (Mono.Android): Android.Content and Android.Content.PM. A Context hands its
// calls to the host (AndroidHost.Host), which plays the Android system for the one app.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidHost;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    /// <summary>
    /// Passes context calls to the host, which stands in for the Android system and knows only this
    /// one app; the package manager answers from that app's manifest.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string InputMethodService = "input_method";

        public virtual string PackageName => Host.Package.Name;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual Java.IO.File FilesDir => new Java.IO.File(Host.Folder("data", "data", PackageName, "files"));
        public virtual Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Host.Folder(type == null ? new[] { "sdcard", "Android", "data", PackageName, "files" } : new[] { "sdcard", "Android", "data", PackageName, "files", type }));
        public virtual Java.Lang.Object GetSystemService(string name) => Host.GetSystemService(name);
        public string GetString(int resId) => Host.Package.GetValue(resId);
        public virtual void StartActivity(Intent intent) => Host.StartActivity(intent, null, -1);
        public virtual ComponentName StartService(Intent service) => Host.StartService(service);
        public virtual bool StopService(Intent service) => Host.StopService(Host.ServiceType(service));
        /// <summary>
        /// The flags are not passed on, so Bind values make no difference here, unlike Android.
        /// </summary>
        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Host.BindService(service, conn);
    }

    public class ContextWrapper : Context
    {
        /// <summary>
        /// Always the application context, not the context this wrapper wraps, as it would be on
        /// Android.
        /// </summary>
        public Context BaseContext => Application.Context;
    }

    [Flags]
    public enum Bind { AutoCreate = 1 }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, GrantWriteUriPermission = 2, NewTask = 0x10000000 }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        internal ComponentName(Type type) { Type = type; }
        internal Type Type { get; }
        public string PackageName => Host.Package.Name;
        public string ClassName => Type.FullName;
        public override string ToString() => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionView = "android.intent.action.VIEW";
        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(type); }

        public string Action { get; private set; }
        public Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public ComponentName Component { get; }
        public ClipData ClipData { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetDataAndType(Uri data, string type) { Data = data; Type = type; return this; }
        public Intent PutExtra(string name, IParcelable value) { _extras[name] = value; return this; }
        internal object GetExtra(string name) => _extras.TryGetValue(name, out object value) ? value : null;
        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " typ=" + Type + " flg=0x" + ((int)Flags).ToString("x") + " cmp=" + Component?.ClassName + " }";
    }

    public sealed class ClipData : Java.Lang.Object
    {
        readonly Uri _uri;
        ClipData(Uri uri) { _uri = uri; }
        public static ClipData NewRawUri(string label, Uri uri) => new ClipData(uri);
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public class ResolveInfo : Java.Lang.Object { }

    public class PackageInfo : Java.Lang.Object
    {
        static readonly XNamespace _android = "http://schemas.android.com/apk/res/android";
        internal PackageInfo(XDocument manifest)
        {
            PackageName = (string)manifest.Root.Attribute("package");
            VersionCode = (int?)manifest.Root.Attribute(_android + "versionCode") ?? 0;
            VersionName = (string)manifest.Root.Attribute(_android + "versionName");
        }
        public string PackageName { get; }
        public int VersionCode { get; }
        public string VersionName { get; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>This app's own activities and the camera are installed here, so another implicit intent (maps…) finds none.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var found = new List<ResolveInfo>();
            if (intent.Component != null && Host.Package.Declares("activity", intent.Component.Type) || intent.Action == Android.Provider.MediaStore.ActionImageCapture)
                found.Add(new ResolveInfo());
            return found;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Only this app's own package is known; any other name throws, where Android finds
            // every installed package.
            if (packageName != Host.Package.Name) throw new NameNotFoundException(packageName);
            return new PackageInfo(Host.Package.Manifest);
        }

        /// <summary>Reads the manifest of an APK (a zip holding AndroidManifest.xml); null when the file isn't one.</summary>
        public PackageInfo GetPackageArchiveInfo(string archiveFilePath, PackageInfoFlags flags)
        {
            // The manifest is read as plain XML; the binary XML that built APKs hold fails to
            // parse and gives null here, where Android reads it.
            try
            {
                using (var zip = ZipFile.OpenRead(archiveFilePath))
                using (var manifest = zip.GetEntry("AndroidManifest.xml").Open())
                    return new PackageInfo(XDocument.Load(manifest));
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is NullReferenceException || ex is System.Xml.XmlException)
            {
                return null;
            }
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
