// Stand-in for the Android host (Mono.Android): views, widgets, pictures, notifications and the support
// library. Nothing is drawn here: views hold their values, and what a user would see is written to the log.
using System;
using System.Globalization;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using AndroidHost;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public static Color White => new Color(-1);
        public int ToArgb() => _argb;
        public static implicit operator int(Color c) => c._argb;
    }

    public class Matrix : Java.Lang.Object
    {
        /// <summary>
        /// The matrix is left unchanged and true is returned, whereas the Android Matrix
        /// concatenates the rotation, so a bitmap made with it here is not rotated.
        /// </summary>
        public bool PreRotate(float degrees) => true;
    }

    /// <summary>Holds the picture's encoded bytes: compressing gives them back as they are.</summary>
    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] _data;
        internal Bitmap(byte[] data, int width, int height) { _data = data; Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// Format and quality are ignored and the stored file bytes are written as they are, unlike
        /// Android, which encodes the pixels in the given format and quality.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream) { stream.Write(_data, 0, _data.Length); return true; }
        /// <summary>
        /// The x, y, matrix and filter arguments are ignored and the source's bytes are kept
        /// unchanged, with only the reported size new; Android crops and transforms the pixels into
        /// a new bitmap.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) => new Bitmap(source._data, width, height);

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat() { }
            public static readonly CompressFormat Jpeg = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Object
        {
            Config() { }
            public static readonly Config Rgb565 = new Config();
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            // With InJustDecodeBounds this gives null without filling OutWidth and OutHeight,
            // which Android sets to the image's size; a decoded bitmap also takes its size from
            // those two fields and ignores InSampleSize.
            if (!System.IO.File.Exists(pathName) || opts.InJustDecodeBounds) return null;
            return new Bitmap(System.IO.File.ReadAllBytes(pathName), opts.OutWidth, opts.OutHeight);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public bool InDither { get; set; }
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
        }
    }
}

namespace Android.Media
{
    public enum Orientation { Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

    /// <summary>No EXIF reader here: every tag reads as absent.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public ExifInterface(string filename) { }
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }

    public static class ThumbnailUtils
    {
        public static Bitmap ExtractThumbnail(Bitmap source, int width, int height) => Bitmap.CreateBitmap(source, 0, 0, width, height, null, false);
    }
}

namespace Android.Views
{
    [Flags] public enum GravityFlags { Left = 3, Right = 5, CenterVertical = 16, Center = 17 }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public Java.Lang.Object Tag { get; set; }
        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        /// <summary>
        /// The listener is dropped, unlike Android, which calls it when the view is clicked.
        /// </summary>
        public void SetOnClickListener(IOnClickListener l) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void SetBackgroundResource(int resid) { }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ShowFlags { Implicit = 1 }

    /// <summary>The soft keyboard: there is no screen, so showing it only says whether a view was given.</summary>
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(View view, ShowFlags flags) => view != null;
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class TextView : View
    {
        string _text = "";
        public TextView(Context context) : base(context) { }
        public string Text { get => _text; set => _text = value ?? ""; }
        public Java.Lang.ICharSequence TextFormatted { get => new SpannableString(_text); set => _text = value?.ToString() ?? ""; }
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; }
        public IKeyListener KeyListener { get; set; }
        public void SetTextColor(Color color) { }
    }

    public class EditText : TextView { public EditText(Context context) : base(context) { } }
    public class Button : TextView { public Button(Context context) : base(context) { } }
    public class TimePicker : View { public TimePicker(Context context) : base(context) { } }

    public class Toast : Java.Lang.Object
    {
        string _text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
        public void Show() => Log.Info("Toast", _text);
    }
}

namespace Android.Text
{
    [Flags] public enum InputTypes { ClassText = 1, MaskClass = 15 }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string _text;
        public SpannableString(string text) { _text = text; }
        public override string ToString() => _text;
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener { }
}

namespace Android.Webkit
{
    public class WebView : View { public WebView(Context context) : base(context) { } }
}

namespace Android.Util
{
    /// <summary>The log (logcat): standard error.</summary>
    public static class Log
    {
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        static int Write(string level, string tag, string msg)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.Accounts
{
    /// <summary>Imported by MainService; none of its members is called.</summary>
    public class Account : Java.Lang.Object { Account() { } }
}

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityDefault = 0;

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();
            public Builder(Context context, string channelId) { }
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetPriority(int pri) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetTicker(string tickerText) => this;
            public Builder SetCategory(string category) => this;
            public Notification Build() => _notification;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>The app's color of that id (Resources/values), as ARGB.</summary>
        public static int GetColor(Context context, int id)
        {
            string hex = Host.Package.GetValue(id).TrimStart('#');
            return int.Parse(hex.Length == 6 ? "FF" + hex : hex, NumberStyles.HexNumber);
        }
    }

    /// <summary>Gives content: URIs for the authorities the manifest declares a provider for.</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!System.Linq.Enumerable.Contains(Host.Package.Authorities, authority))
                throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            return Android.Net.Uri.Parse("content://" + authority + "/root" + file.AbsolutePath);
        }
    }
}
