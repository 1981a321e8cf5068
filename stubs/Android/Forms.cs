// Stand-in for the Android host (Xamarin.Forms.Platform.Android): Forms.Init on a headless platform (main
// thread = the main Looper, a phone screen of 480x800, text measured by its length, alerts answered),
// FormsApplicationActivity, and the renderer classes the project derives from.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using Log = Android.Util.Log;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResourcesProvider>();
            // The user's answer: the accept button when there is one, the cancel button of an action sheet.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, a) =>
            {
                // No dialog is shown; the Android platform instead shows one and waits for the
                // user's tap.
                Log.Info("DisplayAlert", a.Title + ": " + a.Message + " [" + (a.Accept ?? a.Cancel) + "]");
                a.SetResult(a.Accept != null);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName, (page, a) => a.SetResult(a.Cancel));
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    sealed class HeadlessPlatformServices : IPlatformServices
    {
        static Handler Main => new Handler(Looper.MainLooper);
        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light here, where the Android platform reads the theme from the device's
        /// configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Main.Post(action);
        public Ticker CreateTicker() => new HeadlessTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public string GetMD5Hash(string input) => GetHash(input);
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.Run(() => (Stream)new MemoryStream(new WebClient().DownloadData(uri)), cancellationToken);
        /// <summary>
        /// Throws here, unlike the Android platform, which returns an isolated-storage store for
        /// the application.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this host");
        public void OpenUriAction(Uri uri) => Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
        public void QuitApplication() => Log.Info("Forms", "QuitApplication");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var main = Main;
            void Tick() { if (callback()) main.PostDelayed(Tick, (long)interval.TotalMilliseconds); }
            main.PostDelayed(Tick, (long)interval.TotalMilliseconds);
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        /// <summary>Text is measured as 0.6 em a character, lines of 1.2 em, wrapped at the width given.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text; double fontSize;
            switch (view)
            {
                case Label l: text = l.Text ?? l.FormattedText?.ToString(); fontSize = l.FontSize; break;
                case Button b: text = b.Text; fontSize = b.FontSize; break;
                case Entry e: text = e.Text ?? e.Placeholder; fontSize = e.FontSize; break;
                case Editor e: text = e.Text; fontSize = e.FontSize; break;
                default: return new SizeRequest(new Size(40, 40));
            }
            // Width is the character count times 0.6 em, with no native view measured as on
            // Android. For example, 10 characters at size 14 give 84; with a width constraint of
            // 50 that is ceil(84/50) = 2 lines, so the size is 50 by 2 × 14 × 1.2 = 33.6.
            double width = (text ?? "").Length * fontSize * 0.6;
            int lines = double.IsInfinity(widthConstraint) || width <= widthConstraint ? 1 : (int)Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), lines * fontSize * 1.2));
        }
    }

    sealed class HeadlessTicker : Ticker
    {
        Timer _timer;
        protected override void EnableTimer() => _timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { _timer?.Dispose(); _timer = null; }
    }

    sealed class HeadlessDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// These are fixed values, where the Android platform reads the display's metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(480, 800);
        public override Size ScaledScreenSize => PixelScreenSize;
        public override double ScalingFactor => 1;
    }

    sealed class HeadlessResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty, while the Android platform's provider supplies the system styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Shows the application's main page: its elements are platform-enabled (so layout runs) and the
    /// page is laid out to the screen; the application gets start, sleep and resume with the activity.</summary>
    public class FormsApplicationActivity : Activity
    {
        Application _application;
        bool _stopped;

        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) => base.OnActivityResult(requestCode, resultCode, data);

        protected override void OnStart()
        {
            base.OnStart();
            if (_stopped) _application?.SendResume(); else _application?.SendStart();
            _stopped = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _stopped = true;
            _application?.SendSleep();
        }

        /// <summary>
        /// Lays the page out directly and creates no renderers or native views for it, unlike the
        /// Android FormsApplicationActivity.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            _application = application;
            Application.Current = application;
            application.DescendantAdded += (s, e) => Enable(e.Element);
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Show(application.MainPage); };
            Show(application.MainPage);
        }

        static void Enable(Element element)
        {
            if (element is IVisualElementController v) v.IsPlatformEnabled = true;
            foreach (var child in element.Descendants()) if (child is IVisualElementController c) c.IsPlatformEnabled = true;
        }

        static void Show(Page page)
        {
            if (page == null) return;
            Enable(page);
            var screen = Device.Info.ScaledScreenSize;
            page.Layout(new Rectangle(0, 0, screen.Width, screen.Height));
            page.SendAppearing();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>Renderers are not created by this headless platform; SetElement gives one its element.</summary>
    public class VisualElementRenderer<TElement> : AView where TElement : VisualElement
    {
        public VisualElementRenderer() : base(Forms.Context) { }
        public TElement Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public TNativeView Control { get; private set; }
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new global::Android.Widget.Button(Context) { Tag = this });
            Control.Text = e.NewElement?.Text;
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new TextView(Context));
            Control.Text = e.NewElement?.Text;
        }
    }

    public class EntryEditText : EditText { public EntryEditText(Context context) : base(context) { } }
    public class EditorEditText : EditText { public EditorEditText(Context context) : base(context) { } }

    public class EntryRenderer : ViewRenderer<Entry, EntryEditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new EntryEditText(Context));
            Control.Text = e.NewElement?.Text;
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, EditorEditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new EditorEditText(Context));
            Control.Text = e.NewElement?.Text;
        }
    }

    public static class FormattedStringExtensions
    {
        /// <summary>
        /// Returns the plain text with no spans, ignoring the font, color and view arguments, which
        /// the Android extension applies.
        /// </summary>
        public static SpannableString ToAttributed(this FormattedString formattedString, Font defaultFont, Color defaultForegroundColor, TextView view) => new SpannableString(formattedString.ToString());
    }
}
