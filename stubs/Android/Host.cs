// Stand-in for the Android host: the Android system's side for the one app it runs. It reads the app's
// manifest and resource values (embedded in the app assembly, as in an APK), starts the launcher activity,
// creates the services, keeps the device's folders and system services.
// A camera answers picture requests. Settings: ANDROID_HOST_ROOT (the device's storage; default <temp>/android-host), ANDROID_HOST_GPS (see LocationManager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

namespace AndroidHost
{
    public static class Host
    {
        static readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();
        static readonly Dictionary<Type, Service> _services = new Dictionary<Type, Service>();
        static readonly List<Activity> _activities = new List<Activity>();
        static Package _package;
        static bool _exitWhenIdle;
        static Type _sticky;
        static string _root;

        /// <summary>The device's storage, as found at its first use; it stays where it is, as on a device, for the app's run.</summary>
        internal static string Root => _root ?? (_root = System.Environment.GetEnvironmentVariable("ANDROID_HOST_ROOT") ?? Path.Combine(Path.GetTempPath(), "android-host"));

        /// <summary>The exception that ended the app, if one did.</summary>
        internal static Exception Crash { get; set; }

        /// <summary>The app: the given assembly, or else the loaded one that holds an AndroidManifest.xml.</summary>
        internal static Package Package => _package ?? (_package = new Package(AppDomain.CurrentDomain.GetAssemblies().First(a => !a.IsDynamic && a.GetManifestResourceNames().Contains("AndroidManifest.xml"))));

        /// <summary>The sticky service that was started and not stopped, by name: Android starts the app's process again for it
        /// once the process was killed.</summary>
        public static string StickyService => Crash == null ? _sticky?.FullName : null;

        /// <summary>Set by the launcher: starts a new process for the sticky service when the app's process is killed.</summary>
        public static Action<string> Restart { get; set; }

        /// <summary>Starts the app as Android does, on the calling thread as main thread: the launcher activity
        /// of the manifest, or after a kill the sticky service (a new process recreates it, with no intent, and no
        /// activity), and runs the main loop until the app is killed, crashes, or has nothing left running.
        /// Returns the exit code.</summary>
        public static int Run(Assembly app, string stickyService = null)
        {
            _package = new Package(app);
            _exitWhenIdle = true;
            Looper.PrepareMainLooper();
            Log.Info("PackageManager", _package.Name + " " + new Android.Content.PM.PackageInfo(_package.Manifest).VersionName + ", permissions: " + string.Join(", ", _package.Permissions));
            if (stickyService == null)
            {
                var launcher = _package.Launcher;
                Post(() => Launch(launcher));
            }
            else
            {
                var type = app.GetType(stickyService, true);
                Log.Info("ActivityManager", "Restarting sticky service " + type.FullName + " in a new process");
                Post(() => Start(type, null));
            }
            Looper.Loop();
            return Crash == null ? 0 : 1;
        }

        internal static string Folder(params string[] parts)
        {
            string path = Path.Combine(new[] { Root }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        static void Post(Action action) => new Handler(Looper.MainLooper).Post(action);

        internal static Java.Lang.Object GetSystemService(string name)
        {
            lock (_systemServices)
            {
                if (!_systemServices.TryGetValue(name, out var service))
                {
                    switch (name)
                    {
                        case Context.LocationService: service = new Android.Locations.LocationManager(); break;
                        case Context.NotificationService: service = new NotificationManager(); break;
                        case Context.ConnectivityService: service = new Android.Net.ConnectivityManager(); break;
                        case Context.TelephonyService: service = new Android.Telephony.TelephonyManager(); break;
                        case Context.InputMethodService: service = new Android.Views.InputMethods.InputMethodManager(); break;
                    }
                    _systemServices[name] = service;
                }
                return service;
            }
        }

        #region Activities
        /// <summary>An intent for one of the app's activities starts it, an APK goes to the package installer; any other is for apps this device doesn't have:
        /// it is logged, and a caller waiting for a result gets Canceled.</summary>
        internal static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            var type = intent.Component?.Type;
            if (type != null && Package.Declares("activity", type))
            {
                Post(() => Launch(type));
                return;
            }
            if (intent.Type == "application/vnd.android.package-archive")
            {
                // The package installer: it reads the APK and waits for the user to confirm the install (no user here).
                string path = System.Text.RegularExpressions.Regex.Replace(intent.Data.ToString(), "^(file://|content://[^/]+/root)", "");
                var apk = Android.Content.PM.PackageManager.Instance.GetPackageArchiveInfo(path, 0);
                Log.Info("PackageInstaller", "START " + intent + ": install " + (apk == null ? "refused, not a package: " + path : apk.PackageName + " " + apk.VersionName + " (" + apk.VersionCode + ") from " + path + "?"));
                return;
            }
            if (intent.Action == Android.Provider.MediaStore.ActionImageCapture)
            {
                // The camera: it takes a picture (a small JPEG) into the file the caller names and answers OK.
                string picture = System.Text.RegularExpressions.Regex.Replace(intent.GetExtra(Android.Provider.MediaStore.ExtraOutput).ToString(), "^(file://|content://[^/]+/root)", "");
                File.WriteAllBytes(picture, Convert.FromBase64String("/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAP//////////////////////////////////////////////////////////////////////////////////////wgALCAABAAEBAREA/8QAFBABAAAAAAAAAAAAAAAAAAAAAP/aAAgBAQABPxA="));
                Log.Info("Camera", "picture taken: " + picture);
                if (caller != null && requestCode >= 0) Post(() => caller.DeliverResult(requestCode, Result.Ok, null));
                return;
            }
            Log.Info("ActivityManager", "START " + intent + ": no activity here to show it");
            if (caller != null && requestCode >= 0) Post(() => caller.DeliverResult(requestCode, Result.Canceled, null));
        }

        static void Launch(Type type)
        {
            Log.Info("ActivityManager", "Start activity " + type.FullName);
            var activity = (Activity)Activator.CreateInstance(type);
            _activities.Add(activity);
            activity.Create();
        }

        internal static void Finish(Activity activity) => Post(() =>
        {
            if (!_activities.Remove(activity)) return;
            activity.Destroy();
            ExitIfIdle();
        });
        #endregion

        #region Services
        /// <summary>The service class an intent names, when the manifest declares it.</summary>
        internal static Type ServiceType(Intent intent)
        {
            var type = intent.Component?.Type;
            if (type != null && Package.Declares("service", type)) return type;
            Log.Warn("ActivityManager", "Unable to start service " + intent + ": not found");
            return null;
        }

        static Service Service(Type type)
        {
            if (!_services.TryGetValue(type, out var service))
            {
                service = (Service)Activator.CreateInstance(type);
                _services[type] = service;
                service.OnCreate();
            }
            return service;
        }

        internal static ComponentName StartService(Intent intent)
        {
            var type = ServiceType(intent);
            if (type == null) return null;
            Post(() => Start(type, intent));
            return intent.Component;
        }

        static void Start(Type type, Intent intent)
        {
            var service = Service(type);
            if (service.OnStartCommand(intent, 0, ++service.LastStartId) == StartCommandResult.Sticky) _sticky = type;
        }

        internal static bool BindService(Intent intent, IServiceConnection connection)
        {
            var type = ServiceType(intent);
            if (type == null) return false;
            Post(() =>
            {
                var service = Service(type);
                if (service.Binder == null) service.Binder = service.OnBind(intent);
                connection.OnServiceConnected(intent.Component, service.Binder);
            });
            return true;
        }

        internal static bool StopService(Type type)
        {
            if (type == null) return false;
            if (_sticky == type) _sticky = null; // at once, as the system records the stop before the call returns
            Post(() =>
            {
                if (!_services.TryGetValue(type, out var service)) return;
                _services.Remove(type);
                service.OnDestroy();
                ExitIfIdle();
            });
            return true;
        }
        #endregion

        static void ExitIfIdle()
        {
            if (_exitWhenIdle && _activities.Count == 0 && _services.Count == 0) Looper.MainLooper.Quit();
        }
    }

    /// <summary>The installed app: its assembly, manifest and resource values.</summary>
    sealed class Package
    {
        internal static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
        readonly Assembly _app;
        readonly Dictionary<int, string> _values = new Dictionary<int, string>();

        internal Package(Assembly app)
        {
            _app = app;
            using (var s = app.GetManifestResourceStream("AndroidManifest.xml")) Manifest = XDocument.Load(s);
            // Ids from the app's Resource.String/Color classes, values from its Resources/values/*.xml.
            var values = new Dictionary<string, string>();
            foreach (var r in app.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/")))
                using (var s = app.GetManifestResourceStream(r))
                    foreach (var e in XDocument.Load(s).Root.Elements()) values[e.Name.LocalName + "/" + (string)e.Attribute("name")] = e.Value;
            foreach (var t in app.GetTypes().Where(t => t.DeclaringType?.Name == "Resource"))
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    if (values.TryGetValue(t.Name.ToLowerInvariant() + "/" + f.Name, out var v)) _values[(int)f.GetValue(null)] = v;
        }

        internal XDocument Manifest { get; }
        internal string Name => (string)Manifest.Root.Attribute("package");
        internal IEnumerable<string> Permissions => Manifest.Root.Elements("uses-permission").Select(e => (string)e.Attribute(Android + "name"));

        internal Type Launcher
        {
            get
            {
                var launcher = Components("activity").First(e => e.Descendants("category").Any(c => (string)c.Attribute(Android + "name") == "android.intent.category.LAUNCHER"));
                string name = (string)launcher.Attribute(Android + "name");
                return _app.GetType(name) ?? throw new TypeLoadException("Launcher activity " + name + " not found in " + _app.GetName().Name);
            }
        }

        IEnumerable<XElement> Components(string kind) => Manifest.Root.Element("application").Elements(kind);

        /// <summary>The manifest names the class by its .NET name or by the Java name of its [Service].</summary>
        internal bool Declares(string kind, Type type)
        {
            string javaName = type.GetCustomAttribute<ServiceAttribute>()?.Name;
            return Components(kind).Any(e => (string)e.Attribute(Android + "name") == type.FullName || (javaName != null && (string)e.Attribute(Android + "name") == javaName));
        }

        internal IEnumerable<string> Authorities => Components("provider").Select(e => (string)e.Attribute(Android + "authorities"));

        internal string GetValue(int resId) => _values.TryGetValue(resId, out var s) ? s : throw new KeyNotFoundException("Resource ID #0x" + resId.ToString("x"));
    }
}
