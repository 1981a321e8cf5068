using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using Xamarin.Forms;

namespace CompactUtilities
{
    /// <summary>
    /// Shared helpers: bytes, waits, main thread, translation, resources, parsing, update flag and
    /// the common look of data panels. The Android-hosted members are in Utility.Android.cs and
    /// those over the System.Windows.Forms controls in Utility.Forms.cs.
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// "No code" value for category, synchro and group codes (0-69 and 255 are category codes,
        /// 254 and 255 the job and application event group codes of MainFormBase).
        /// </summary>
        public const byte UNDEFINED_BYTE = 253;

        private const string _keyboardIcon = "CompactProjects.Resources.drawable." + nameof(ToolbarIcons.Keyboard) + ".png";

        private static volatile bool _updateReady;

        /// <summary>
        /// Raised each time an update is marked ready.
        /// </summary>
        public static event Action OnUpdateReady;

        /// <summary>
        /// Translation of a key in the current language; set by the main form.
        /// </summary>
        public static Func<string, string> Translator;

        #region Bytes

        /// <summary>
        /// 4 bytes, most significant first (network order), as framed on the socket.
        /// </summary>
        public static byte[] IntToByteArray(int value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        public static int ByteArrayToInt(byte[] bytes, int offset)
        {
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }

        #endregion

        #region Waits

        public static void Wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <param name="caller">name of the waiting loop</param>
        public static void Sleep(string caller, int milliseconds)
        {
            Sleep(caller, milliseconds, false);
        }

        /// <param name="beginWithWait">first yields to the other threads (e.g. one just started)</param>
        public static void Sleep(string caller, int milliseconds, bool beginWithWait)
        {
            if (beginWithWait)
            {
                Wait(0);
            }
            Wait(milliseconds);
        }

        /// <summary>
        /// Called once per loop pass: sleeps when the loop runs faster than its CheckWaitObject allows.
        /// </summary>
        public static void CheckWait(string caller, CheckWaitObject checkWaitObject)
        {
            int wait = checkWaitObject.NextWait();
            if (wait > 0)
            {
                Wait(wait);
            }
        }

        /// <summary>
        /// Monitor held until the returned scope is disposed: <c>using (syncRoot.Lock()) { ... }</c>.
        /// </summary>
        public static IDisposable Lock(this object syncRoot)
        {
            Monitor.Enter(syncRoot);
            return new LockScope(syncRoot);
        }

        private sealed class LockScope : IDisposable
        {
            private object _syncRoot;

            public LockScope(object syncRoot)
            {
                _syncRoot = syncRoot;
            }

            public void Dispose()
            {
                object syncRoot = Interlocked.Exchange(ref _syncRoot, null);
                if (syncRoot != null)
                {
                    Monitor.Exit(syncRoot);
                }
            }
        }

        #endregion

        #region Main thread

        public static bool InvokeRequired
        {
            get { return Device.IsInvokeRequired; }
        }

        /// <summary>
        /// Runs the action at once on the main thread, else posts it there.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (InvokeRequired)
                Device.BeginInvokeOnMainThread(action);
            else
                action();
        }

        /// <summary>
        /// Runs the action on the main thread and returns when it is done (at once when already on it).
        /// </summary>
        public static void InvokeOnMainThread(Action action)
        {
            if (!InvokeRequired)
                action();
            else
                Device.InvokeOnMainThreadAsync(action).GetAwaiter().GetResult();
        }

        public static object Invoke(Delegate method, params object[] args)
        {
            return !InvokeRequired ? method.DynamicInvoke(args) : Device.InvokeOnMainThreadAsync(() => method.DynamicInvoke(args)).GetAwaiter().GetResult();
        }

        #endregion

        #region Translation

        /// <summary>
        /// The key itself while no Translator is set.
        /// </summary>
        public static string Translate(string key)
        {
            Func<string, string> translator = Translator;
            return translator == null ? key : translator(key);
        }

        #endregion

        #region Resources

        /// <summary>
        /// Embedded resource by its manifest name or by the end of it (e.g. "MobileCfg_prod.xml").
        /// </summary>
        public static Stream GetEmbeddedResourceStream(string name)
        {
            foreach (Assembly assembly in new[] { typeof(Utility).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()))
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                string[] names = assembly.GetManifestResourceNames();
                string found = names.FirstOrDefault(n => n == name) ?? names.FirstOrDefault(n => n.EndsWith("." + name));
                if (found != null)
                {
                    return assembly.GetManifestResourceStream(found);
                }
            }
            throw new FileNotFoundException("Embedded resource not found: " + name, name);
        }

        /// <param name="nameSpace">root of the manifest name, e.g. "CompactProjects"</param>
        public static Stream GetEmbeddedResourceStream(string name, string nameSpace)
        {
            return GetEmbeddedResourceStream(nameSpace + "." + name);
        }

        public static byte[] GetImageResourceBytes(string name)
        {
            using (Stream stream = GetEmbeddedResourceStream(name))
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        public static ImageSource GetImageSource(string name)
        {
            return ImageSource.FromStream(() => GetEmbeddedResourceStream(name));
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Applies the XSL (given as text) to the XML (given as text) and returns the output.
        /// </summary>
        public static string TransformXML(string xml, string xsl, bool enableScript)
        {
            var transform = new XslCompiledTransform();
            using (XmlReader xslReader = XmlReader.Create(new StringReader(xsl)))
            {
                transform.Load(xslReader, new XsltSettings(false, enableScript), null);
            }
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
            using (var output = new StringWriter())
            {
                transform.Transform(xmlReader, null, output);
                return output.ToString();
            }
        }

        /// <summary>
        /// True for a non-empty string of digits 0-9 only.
        /// </summary>
        public static bool IsNumber(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// Culture-independent; accepts '.' or ',' as decimal separator.
        /// </summary>
        public static double ConvertToDouble(string value)
        {
            return double.Parse(value.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC to a UTC DateTime.
        /// </summary>
        public static DateTime UnixTimestampToDateTime(long seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        public static bool HasInterface(this Type type, Type interfaceType)
        {
            return type.GetInterfaces().Contains(interfaceType);
        }

        /// <summary>
        /// "#RRGGBB" for CSS.
        /// </summary>
        public static string ColorToHexConverter(Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)Math.Round(color.R * 255), (int)Math.Round(color.G * 255), (int)Math.Round(color.B * 255));
        }

        #endregion

        #region Runtime and updates

        /// <summary>
        /// True when not running under a Xamarin mobile platform (Android or iOS).
        /// </summary>
        public static bool IsFullFramework()
        {
            try
            {
                return Device.RuntimePlatform != Device.Android && Device.RuntimePlatform != Device.iOS;
            }
            catch (InvalidOperationException)
            {
                // Xamarin.Forms not initialised: no mobile platform.
                return true;
            }
        }

        public static bool GetUpdateReady()
        {
            return _updateReady;
        }

        public static void SetUpdateReady(bool ready)
        {
            _updateReady = ready;
            if (ready)
            {
                OnUpdateReady?.Invoke();
            }
        }

        #endregion

        #region Look of the screens

        public static Font GetLargeFont()
        {
            return Font.SystemFontOfSize(NamedSize.Large);
        }

        public static Font GetMediumFont()
        {
            return Font.SystemFontOfSize(NamedSize.Medium);
        }

        public static Font GetSmallFont()
        {
            return Font.SystemFontOfSize(NamedSize.Small);
        }

        /// <summary>
        /// Percentage of the current screen height, in layout units.
        /// </summary>
        public static int GetHeightPixelForPecentage(int percentage)
        {
            return (int)(Device.Info.ScaledScreenSize.Height * percentage / 100);
        }

        /// <summary>
        /// Percentage of the screen height in portrait orientation, whatever the current one.
        /// </summary>
        public static int GetVerticalHeightPixelForPecentage(int percentage)
        {
            Size screen = Device.Info.ScaledScreenSize;
            return (int)(Math.Max(screen.Width, screen.Height) * percentage / 100);
        }

        public static int GetWidthPixelForPercentage(int percentage)
        {
            return (int)(Device.Info.ScaledScreenSize.Width * percentage / 100);
        }

        /// <summary>
        /// The title on the data title band.
        /// </summary>
        public static View SetupDataTitle(Label title)
        {
            title.TextColor = CompactStyles.Colors.DataTitleText;
            return new ContentView { Content = title, BackgroundColor = CompactStyles.Colors.DataTitle, Padding = 3 };
        }

        /// <summary>
        /// The picture in a silver-outlined frame.
        /// </summary>
        public static View SetupPictureBox(View pictureBox)
        {
            return new Frame { Content = pictureBox, BorderColor = Color.Silver, BackgroundColor = Color.Transparent, HasShadow = false, Padding = 3 };
        }

        /// <summary>
        /// The button showing the keyboard icon instead of its text.
        /// </summary>
        public static View GetKeyboardButton(Button button)
        {
            button.Text = string.Empty;
            button.ImageSource = GetImageSource(_keyboardIcon);
            return button;
        }

        /// <summary>
        /// True when the control and all its parents are visible.
        /// </summary>
        public static bool ControlIsInForeground(VisualElement control)
        {
            for (Element element = control; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
