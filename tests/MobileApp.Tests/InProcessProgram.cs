using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.OS;
using CompactDataTransfer;
using MobileProject;
using ServiceLocation;
using Xunit;
using Process = System.Diagnostics.Process;

namespace MobileApp.Tests
{
    /// <summary>
    /// The program started in-process as start.sh starts it (MainActivity on the Android host stand-in), in an application
    /// domain of its own (its singletons apart from the other tests'), with a back-office stand-in of its own, serving a
    /// copy of its data.json (DataFile, which a test may change): its data client is pointed at that stand-in's port once
    /// made, before it first connects (the program of the "Program" collection holds the shipped port). The licence is
    /// refused (or its service is not there), so the program is locked; the tests of the jobs behind that lock call its code.
    /// Programs start one at a time: each keeps the device folder that the host found at its start.
    /// </summary>
    public sealed class InProcessProgram : IDisposable
    {
        public readonly string Dir;
        public readonly Output BackOffice = new Output();
        public string DataFile { get { return Path.Combine(Dir, "data.json"); } }
        readonly Process _backOffice;
        readonly AppDomain _domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
        static readonly object Starting = new object();

        public InProcessProgram() : this(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "inprocess-" + Guid.NewGuid())).FullName) { }

        /// <summary>The program started again on the device and back office of a program that ended, in dir.</summary>
        internal InProcessProgram(string dir)
        {
            Dir = dir;
            int port = LicenceMgrTests.FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackOffice.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"), DataFile, true);
            _backOffice = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " " + LicenceMgrTests.FreePort() + " \"" + DataFile + "\"")
            { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true });
            _backOffice.OutputDataReceived += (s, e) => BackOffice.AppendLine(e.Data);
            _backOffice.BeginOutputReadLine();
            Assert.True(WaitFor(() => BackOffice.ToString().Contains("listening"), 30));
            _domain.SetData("root", Path.Combine(Dir, "device"));
            _domain.SetData("port", port);
            lock (Starting)
                _domain.DoCallBack(Start);
            // Synchronised from the back office: drivers, vehicles, parameters, jobs.
            Assert.True(WaitFor(() => BackOffice.ToString().Contains("SYN_DONE")), BackOffice.ToString());
        }

        static void Start()
        {
            string root = (string)AppDomain.CurrentDomain.GetData("root");
            System.Environment.SetEnvironmentVariable("ANDROID_HOST_ROOT", root);
            new Thread(() => AndroidHost.Host.Run(typeof(MainForm).Assembly)) { IsBackground = true }.Start();
            Assert.True(SpinWait.SpinUntil(() => { try { return DataClient.GetDataClient() != null; } catch (ApplicationException) { return false; } }, 60000));
            typeof(SocketClient).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DataClient.GetDataClient(), AppDomain.CurrentDomain.GetData("port"));
            Assert.True(SpinWait.SpinUntil(() => Form != null && Form.MainBinder != null && Form.MainBinder.IsServiceLoaded, 120000));
        }

        /// <summary>The program's main form (in its domain).</summary>
        public static MainForm Form => (MainForm)ServiceLocator.InvokableForm;

        /// <summary>Runs body in the program's domain, on its main thread; false once that has ended (a kill).</summary>
        public bool Run(Action body)
        {
            _domain.SetData("body", body);
            _domain.DoCallBack(RunBody);
            string error = (string)_domain.GetData("error");
            Assert.True(error == null, error);
            return (bool)_domain.GetData("ran");
        }

        static void RunBody()
        {
            var body = (Action)AppDomain.CurrentDomain.GetData("body");
            string error = null;
            var done = new ManualResetEvent(false);
            bool ran = new Handler(Looper.MainLooper).Post(() =>
            {
                try { body(); }
                catch (Exception e) { error = e.ToString(); }
                done.Set();
            });
            while (ran && !done.WaitOne(1000))
                ran = Looper.MainLooper.Thread.IsAlive;
            AppDomain.CurrentDomain.SetData("error", error);
            AppDomain.CurrentDomain.SetData("ran", ran);
        }

        /// <summary>A field or property of the program's object, by name, as its own code reads it.</summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
            {
                BindingFlags all = (o is Type ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, all);
                if (f != null) return (T)f.GetValue(o is Type ? null : o);
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null) return (T)p.GetValue(o is Type ? null : o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>The driver's tap on a button or picture of the program.</summary>
        public static void Tap(object o, string name)
        {
            object control = Get<object>(o, name);
            if (control is System.Windows.Forms.PictureBox picture)
                picture.OnTap(null);
            else
                ((Xamarin.Forms.IButtonController)control).SendClicked();
        }

        /// <summary>The button of a screen, by its text.</summary>
        public static System.Windows.Forms.Button Button(Xamarin.Forms.Element screen, string text) => Views(screen).OfType<System.Windows.Forms.Button>().Single(b => b.Text == text);

        static IEnumerable<Xamarin.Forms.Element> Views(Xamarin.Forms.Element e) => new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Views));

        /// <summary>The web view of a page of the program (its JavascriptApi).</summary>
        public static System.Windows.Forms.WebBrowser Browser(object javascriptApi) => Get<System.Windows.Forms.WebBrowser>(Get<object>(javascriptApi, "_wb"), "_wb");

        public bool WaitFor(Func<bool> condition, int seconds = 60)
        {
            for (int i = 0; i < seconds * 10 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        public void Dispose()
        {
            _backOffice.Kill();
        }
    }

    /// <summary>A child process's output, read while it is written.</summary>
    public sealed class Output
    {
        readonly StringBuilder _text = new StringBuilder();

        public void AppendLine(string line) { lock (_text) _text.AppendLine(line); }

        public override string ToString() { lock (_text) return _text.ToString(); }
    }

    [CollectionDefinition("InProcessProgram")]
    public class InProcessProgramCollection : ICollectionFixture<InProcessProgram> { }
}
