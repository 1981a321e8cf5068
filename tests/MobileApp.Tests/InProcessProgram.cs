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
using CompactFormManager;
using CompactJobManager;
using CompactModuleManager;
using CompactProjects.ServiceLocator.Services;
using MobileProject;
using OpenNETCF.Windows.Forms;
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
            bool fresh = !Directory.Exists(Path.Combine(dir, "device"));
            int port = LicenceMgrTests.FreePort(), api = LicenceMgrTests.FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackOffice.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"), DataFile, true);
            _backOffice = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " " + api + " \"" + DataFile + "\"")
            { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true });
            _backOffice.OutputDataReceived += (s, e) => BackOffice.AppendLine(e.Data);
            _backOffice.BeginOutputReadLine();
            Assert.True(WaitFor(() => BackOffice.ToString().Contains("listening"), 30));
            _domain.SetData("root", Path.Combine(Dir, "device"));
            _domain.SetData("port", port);
            _domain.SetData("api", api);
            lock (Starting)
                _domain.DoCallBack(Start);
            // Synchronised from the back office: drivers, vehicles, parameters, jobs (a device that holds them already asks for no change).
            if (fresh) Assert.True(WaitFor(() => BackOffice.ToString().Contains("SYN_DONE")), BackOffice.ToString());
        }

        static void Start()
        {
            string root = (string)AppDomain.CurrentDomain.GetData("root");
            System.Environment.SetEnvironmentVariable("ANDROID_HOST_ROOT", root);
            new Thread(() => AndroidHost.Host.Run(typeof(MainForm).Assembly)) { IsBackground = true }.Start();
            Assert.True(SpinWait.SpinUntil(() => { try { return DataClient.GetDataClient() != null; } catch (ApplicationException) { return false; } }, 60000));
            typeof(SocketClient).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DataClient.GetDataClient(), AppDomain.CurrentDomain.GetData("port"));
            // the back office's HTTP API (the checklist's outstanding damages) on that stand-in's second port
            typeof(ServerApiService).GetField("_baseAddress", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ServerApiService.Instance, new Uri("http://127.0.0.1:" + AppDomain.CurrentDomain.GetData("api") + "/"));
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
        public static void Tap(object o, string name) => Tap(Get<object>(o, name));

        /// <summary>The view of the job's screen shown (its panel's Content).</summary>
        public static Xamarin.Forms.View Shown() => Form.JobSubmoduleContainer.GetShownPanel().Content;

        /// <summary>The driver's tap on a button or picture of the job's screen shown, found by name in its view.</summary>
        public static void TapShown(string name) => Tap(Views(Shown()).OfType<System.Windows.Forms.ITranslatableControl>().Single(c => c.Name == name));

        static void Tap(object control)
        {
            if (control is System.Windows.Forms.PictureBox picture)
                picture.OnTap(null);
            else
                ((Xamarin.Forms.IButtonController)control).SendClicked();
        }

        /// <summary>The button of a screen, by its text.</summary>
        public static System.Windows.Forms.Button Button(Xamarin.Forms.Element screen, string text) => Views(screen).OfType<System.Windows.Forms.Button>().Single(b => b.Text == text);

        public static IEnumerable<Xamarin.Forms.Element> Views(Xamarin.Forms.Element e) => new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Views));

        /// <summary>The web view of a page of the program (its JavascriptApi).</summary>
        public static System.Windows.Forms.WebBrowser Browser(object javascriptApi) => Get<System.Windows.Forms.WebBrowser>(Get<object>(javascriptApi, "_wb"), "_wb");

        /// <summary>The driver logs in (john, Truck 1, no trailer, no km). The licence check that follows each start of the
        /// application logs him off again once the main thread is free; until then the app's screens are not locked.</summary>
        public static void LogIn()
        {
            EnterLogin("1234", "");
            EnterKm("");
            Assert.True(Get<bool>(Form, "IsLogged"));
        }

        /// <summary>The driver fills the login screen (john, Truck 1) with that code and trailer and goes forward.</summary>
        public static void EnterLogin(string password, string trailer)
        {
            Tap(Form, "bStartingScreenLogin");
            var login = Get<LoginModule>(Form, "_loginModule");
            login.TbLoginDriver.Text = "john";
            login.TbLoginDriverPasswd.Text = password;
            login.TbLoginVehicle.Text = "1-ABC-123";
            login.TbLoginTrailer.Text = trailer;
            Tap(login, "pbLoginFwd");
        }

        /// <summary>The driver enters the vehicle's km and goes forward.</summary>
        public static void EnterKm(string km)
        {
            Get<VehicleKmModule>(Form, "_vehicleKmModule").TbVehicleKm.Text = km;
            Tap(Get<VehicleKmModule>(Form, "_vehicleKmModule"), "pbVehicleKmFwd");
        }

        /// <summary>The driver taps that planned job on the planning (a row a planned job): its details show.</summary>
        public static void SelectPlanned(int id)
        {
            Tap(Form, "btnMenuPlanning");
            var planning = Get<ListBox2Derived>(Form, "lbPlanning");
            planning.SelectedIndex = Get<JobList>(Form, "PlannedJobs").Cast<JobBase>().Select(j => j.Id).ToList().IndexOf(id);
            planning.Click(planning, System.EventArgs.Empty);
        }

        /// <summary>The driver starts that planned job from the planning and its details.</summary>
        public static void StartPlanned(int id)
        {
            SelectPlanned(id);
            Form.OnForwardCommand();
        }

        /// <summary>The driver taps the row of a list of the program that shows that text.</summary>
        public static void Choose(object owner, string list, string text)
        {
            var items = Get<ListBox2Derived>(owner, list);
            items.SelectedIndex = items.Items.Cast<ListItemDerived>().ToList().FindIndex(i => i.Text.Contains(text));
            items.Click(items, System.EventArgs.Empty);
        }

        /// <summary>A planned job that is not the first one (start: StartPlanned): the driver confirms, gives a synced reason, and it starts.</summary>
        public void StartOutOfOrder(System.Action start)
        {
            Run(LogIn);
            Run(start);
            AnswerShown("yesNoStartNotFirstJob", "pbYES");
            Thread.Sleep(1500);
            Run(() =>
            {
                var wrongOrder = Get<PlanningWrongOrderModule>(Form, "PlanningWrongOrderModule");
                Choose(wrongOrder, "lbPlanningWrongOrder", "CUSTOMER_REQUEST");
                Tap(wrongOrder, "pbPlanningWrongOrderFwd");
            });
            AnswerShown("SurePlanningWrongOrder", "pbYES");
            Thread.Sleep(1500);
        }

        /// <summary>The driver starts that stop (its job type) from the stops screen of the menu.</summary>
        public static void TapStop(string type)
        {
            Tap(Form, "btnMenuStop");
            var stops = ((Xamarin.Forms.StackLayout)((Xamarin.Forms.ScrollView)Get<System.Windows.Forms.Panel>(Form, "pnStops").Content).Content).Children;
            ((Xamarin.Forms.IButtonController)stops.OfType<System.Windows.Forms.Button>().Single(b => b.Text.EndsWith("_" + type + "]"))).SendClicked();
        }

        public static string Current() => Get<JobBase>(Form, "CurrentJobBase").Id + " " + Get<JobBase>(Form, "CurrentJobBase").CurrentPhase.Type;

        public static System.Windows.Forms.WebBrowser PlanningPage() => ((Xamarin.Forms.Grid)Get<System.Windows.Forms.Panel>(Form, "pnPlanning").Content).Children
            .OfType<Xamarin.Forms.Grid>().SelectMany(g => g.Children).OfType<System.Windows.Forms.WebBrowser>().First();

        public static string Html(object page) => ((Xamarin.Forms.HtmlWebViewSource)(page as System.Windows.Forms.WebBrowser ?? Browser(page)).Source).Html;

        /// <summary>The driver's answer to the dialog the program shows (ConfirmForm), by its picture.</summary>
        public static void Answer(string message, string picture)
        {
            var dialog = Get<System.Collections.ArrayList>(typeof(ConfirmForm), "_confirmFormList").Cast<ConfirmFormElement>().Last(d => d.Message.Contains(message));
            Tap(dialog, picture);
        }

        /// <summary>Whether condition (a lambda that captures nothing) comes to hold in the program, on its main thread.</summary>
        public bool Until(Func<bool> condition, int seconds = 30)
        {
            _domain.SetData("condition", condition);
            return WaitFor(() => Run(() => AppDomain.CurrentDomain.SetData("holds", ((Func<bool>)AppDomain.CurrentDomain.GetData("condition"))())) && (bool)_domain.GetData("holds"), seconds);
        }

        /// <summary>Whether the program shows a dialog with that message.</summary>
        public static bool Shown(string message) => Get<System.Collections.ArrayList>(typeof(ConfirmForm), "_confirmFormList").Cast<ConfirmFormElement>().Any(d => d.Shown && d.Message.Contains(message));

        /// <summary>The driver's answer to the dialog with that message, by its picture, once the program shows it.</summary>
        public void AnswerShown(string message, string picture)
        {
            _domain.SetData("dialog", new[] { message, picture });
            Assert.True(Until(() => Shown(((string[])AppDomain.CurrentDomain.GetData("dialog"))[0])), message);
            Thread.Sleep(500); // the dialog waits for its answer once shown
            Run(() => Answer(((string[])AppDomain.CurrentDomain.GetData("dialog"))[0], ((string[])AppDomain.CurrentDomain.GetData("dialog"))[1]));
        }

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
