// Stand-in for the Android host (Mono.Android): the device's system services. Android.Locations holds the
// GPS device's stand-in, fed from a file (setting ANDROID_HOST_GPS) or by a test (SetTestProviderLocation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
    /// <summary>
    /// Plays the device's location, phone, network and settings services with fixed or host-derived
    /// answers; listener calls are posted to the main looper, and the GPS reports only the fixes it
    /// is fed.
    /// </summary>
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
    public enum GpsEvent { Started = 1, Stopped = 2, FirstFix = 3, SatelliteStatus = 4 }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public sealed class GpsStatus : Java.Lang.Object
    {
        GpsStatus() { }
        public interface IListener
        {
            void OnGpsStatusChanged([GeneratedEnum] GpsEvent e);
        }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Bearing { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }
        public long ElapsedRealtimeNanos { get; set; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Location[{0} {1:0.000000},{2:0.000000} acc={3} alt={4} vel={5} bear={6}]", Provider, Latitude, Longitude, Accuracy, Altitude, Speed, Bearing);
    }

    /// <summary>The GPS engine starts with the first listener and stops with the last one. While it runs, the fixes
    /// of the file named by ANDROID_HOST_GPS are given one a second, one a line: "latitude longitude [speed m/s]
    /// [bearing] [altitude] [accuracy]" (blank, ';' or ',' between; '#' starts a comment). Listeners are called on
    /// the main thread.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        readonly List<ILocationListener> _listeners = new List<ILocationListener>();
        readonly List<GpsStatus.IListener> _statusListeners = new List<GpsStatus.IListener>();
        readonly Dictionary<string, Location> _last = new Dictionary<string, Location>();
        bool _fixed;
        Timer _replay;
        Queue<string> _fixes; // the file's fixes not given yet: a restart of the GPS goes on from there

        /// <summary>
        /// Only the gps provider is on; any other name, such as network, reports disabled.
        /// </summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider;
        public bool AddGpsStatusListener(GpsStatus.IListener listener) { lock (_statusListeners) _statusListeners.Add(listener); return true; }
        public void RemoveGpsStatusListener(GpsStatus.IListener listener) { lock (_statusListeners) _statusListeners.Remove(listener); }
        public Location GetLastKnownLocation(string provider) { lock (_last) return _last.TryGetValue(provider, out var l) ? l : null; }

        /// <summary>
        /// minTime and minDistance are ignored: every listener gets each fix as it comes.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (_listeners)
            {
                if (_listeners.Contains(listener)) return;
                _listeners.Add(listener);
                if (_listeners.Count == 1) StartEngine();
            }
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_listeners)
            {
                if (!_listeners.Remove(listener) || _listeners.Count > 0) return;
                _replay?.Dispose();
                _replay = null;
                _fixed = false;
                Status(GpsEvent.Stopped);
            }
        }

        /// <summary>A fix from the GPS device: it becomes the last known location and goes to the listeners.</summary>
        public void SetTestProviderLocation(string provider, Location location)
        {
            // Android rejects a location without times here; this stub stamps the current times
            // instead, and needs no test provider added first.
            if (location.Time == 0) location.Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (location.ElapsedRealtimeNanos == 0) location.ElapsedRealtimeNanos = SystemClock.ElapsedRealtimeNanos();
            lock (_last) _last[provider] = location;
            if (!_fixed) { _fixed = true; Status(GpsEvent.FirstFix); }
            foreach (var l in Listeners()) Main.Post(() => l.OnLocationChanged(location));
        }

        static Handler Main => new Handler(Looper.MainLooper);
        ILocationListener[] Listeners() { lock (_listeners) return _listeners.ToArray(); }

        void Status(GpsEvent e)
        {
            GpsStatus.IListener[] listeners;
            lock (_statusListeners) listeners = _statusListeners.ToArray();
            foreach (var l in listeners) Main.Post(() => l.OnGpsStatusChanged(e));
        }

        void StartEngine()
        {
            Status(GpsEvent.Started);
            string file = System.Environment.GetEnvironmentVariable("ANDROID_HOST_GPS");
            if (string.IsNullOrEmpty(file)) return;
            var fixes = _fixes ?? (_fixes = new Queue<string>(File.ReadAllLines(file).Select(l => l.Split('#')[0].Trim()).Where(l => l.Length > 0)));
            _replay = new Timer(_ =>
            {
                string line;
                lock (fixes) { if (fixes.Count == 0) return; line = fixes.Dequeue(); }
                var v = line.Split(new[] { ' ', '\t', ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                double At(int i) => i < v.Length ? v[i] : 0;
                SetTestProviderLocation(GpsProvider, new Location(GpsProvider) { Latitude = v[0], Longitude = v[1], Speed = (float)At(2), Bearing = (float)At(3), Altitude = At(4), Accuracy = v.Length > 5 ? (float)v[5] : 5 });
            }, null, 1000, 1000);
        }
    }
}

namespace Android.Telephony
{
    [Flags] public enum PhoneStateListenerFlags { None = 0, ServiceState = 1, CellLocation = 16, DataConnectionState = 64 }
    public enum DataConnectionStatus { Disconnected = 0, Connecting = 1, Connected = 2, Suspended = 3 }
    public enum NetworkType { Unknown = 0, Lte = 13 }

    public class ServiceState : Java.Lang.Object
    {
        public override string ToString() => "IN_SERVICE";
    }

    public class CellLocation : Java.Lang.Object { }

    public class PhoneStateListener : Java.Lang.Object
    {
        public virtual void OnServiceStateChanged(ServiceState serviceState) { }
        public virtual void OnCellLocationChanged(CellLocation location) { }
        public virtual void OnDataConnectionStateChanged(DataConnectionStatus state, NetworkType networkType) { }
    }

    /// <summary>A phone at home on an LTE network. As on Android, a new listener is told the current state.</summary>
    public class TelephonyManager : Java.Lang.Object
    {
        public bool IsNetworkRoaming => false;

        /// <summary>
        /// Each chosen event is posted once with a fixed state and nothing follows; None does
        /// nothing, where Android stops the listener's updates.
        /// </summary>
        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            var main = new Handler(Looper.MainLooper);
            if (events.HasFlag(PhoneStateListenerFlags.ServiceState)) main.Post(() => listener.OnServiceStateChanged(new ServiceState()));
            if (events.HasFlag(PhoneStateListenerFlags.CellLocation)) main.Post(() => listener.OnCellLocationChanged(new CellLocation()));
            if (events.HasFlag(PhoneStateListenerFlags.DataConnectionState)) main.Post(() => listener.OnDataConnectionStateChanged(DataConnectionStatus.Connected, NetworkType.Lte));
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string _uri;
        Uri(string uri) { _uri = uri; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public override string ToString() => _uri;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true: a NetworkInfo exists here only while the host has a network up.
        /// </summary>
        public bool IsConnectedOrConnecting => true;
    }

    /// <summary>The active network is the host's: none when the machine has no network up.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => NetworkInterface.GetIsNetworkAvailable() ? new NetworkInfo() : null;
    }
}

namespace Android.Net.Wifi
{
    /// <summary>Imported by MainFormBase; none of its members is called.</summary>
    public class WifiManager : Java.Lang.Object { WifiManager() { } }
}

namespace Android.Provider
{
    /// <summary>The device's settings, as a device fresh from the box has them.</summary>
    public sealed class Settings : Java.Lang.Object
    {
        Settings() { }
        static int Get(Dictionary<string, int> table, string name, int def) => table.TryGetValue(name, out var v) ? v : def;

        public sealed class Global
        {
            static readonly Dictionary<string, int> _values = new Dictionary<string, int> { ["airplane_mode_on"] = 0, ["mobile_data"] = 1, ["data_roaming"] = 0 };
            public static int GetInt(Android.Content.ContentResolver cr, string name, int def) => Get(_values, name, def);
        }

        public sealed class System
        {
            static readonly Dictionary<string, int> _values = new Dictionary<string, int> { ["airplane_mode_on"] = 0, ["data_roaming"] = 0 };
            public static int GetInt(Android.Content.ContentResolver cr, string name, int def) => Get(_values, name, def);
        }

        public sealed class Secure
        {
            /// <summary>
            /// Empty: every Secure.GetInt gives the default passed in.
            /// </summary>
            static readonly Dictionary<string, int> _values = new Dictionary<string, int>();
            public const string AndroidId = "android_id";
            public static int GetInt(Android.Content.ContentResolver cr, string name, int def) => Get(_values, name, def);
            /// <summary>The Android id: a stable id of this device, taken from the machine.</summary>
            public static string GetString(Android.Content.ContentResolver cr, string name) =>
                name == AndroidId ? ((uint)global::System.Environment.MachineName.GetHashCode()).ToString("x16") : null;
        }
    }

    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
