using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using CompactConnectionManager;
using CompactDatabaseManager;
using CompactDataTransfer;
using CompactJobManager;
using PersistenceMgr = CompactPersistenceManager.PersistenceMgr;
using CompactUtilities;
using MobileProject;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>
    /// The main form as InitMainForm leaves it for the job screens: MainForm without its constructor (which would start
    /// the whole program on the shipped ports), with its controls, the app's database holding the back office's jobs,
    /// its own JobMgr (not the process's one) wired as InitJobManager wires it, the message parameters and synchros of
    /// the shipped config, and the tests' connection manager, whose queue holds what the form sends.
    /// </summary>
    sealed class JobForm
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public readonly MainForm Form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
        public readonly DbHelper Db;
        public readonly JobMgr JobMgr;
        public readonly ConnectionMgr ConMgr = LicenceMgrTests.ConnectionManager();
        readonly HashSet<DataMessage> _queuedBefore;

        /// <param name="changes">changes to the shipped config</param>
        public JobForm(Action<XmlElement> changes = null)
        {
            lock (Queue.SyncRoot)
                _queuedBefore = new HashSet<DataMessage>(Queue.List);
            Xamarin.Forms.Forms.Init(null, null);
            // the form layer as MainFormBase's constructor makes it (InvokableForm, at the shipped screen scale)
            typeof(CompactFormManager.InvokableForm).GetConstructor(All, null, new[] { typeof(int) }, null).Invoke(Form, new object[] { 2 });
            // MainFormBase's designer controls (the parking screen), as its constructor makes them
            typeof(MainFormBase).GetMethod("InitializeComponent", All | BindingFlags.DeclaredOnly).Invoke(Form, null);
            // what the field initializers of MainForm and MainFormBase make: controls, lists (the persisted ones named
            // after their field), counters, locks; no manager. Then MainForm's own controls and screens.
            foreach (FieldInfo f in typeof(MainForm).GetFields(All | BindingFlags.DeclaredOnly).Concat(typeof(MainFormBase).GetFields(All | BindingFlags.DeclaredOnly)))
            {
                Type t = f.FieldType;
                if (f.GetValue(Form) != null || t.IsAbstract || t.IsArray || t.Name.EndsWith("Mgr") || t.Name.EndsWith("Manager") || f.Name == "_currentCheckListJobSubmodule")
                    continue;
                if (t == typeof(string))
                    f.SetValue(Form, string.Empty);
                else if (t == typeof(ListBox2Derived))
                    f.SetValue(Form, new ListBox2Derived(Form));
                else if (t.GetConstructor(new[] { typeof(string), typeof(bool) }) != null && !t.Namespace.StartsWith("System"))
                    f.SetValue(Form, Activator.CreateInstance(t, f.Name, true));
                else if (t.GetConstructor(Type.EmptyTypes) != null && (t == typeof(object) || t.Namespace.StartsWith("System.Collections") || !t.Namespace.StartsWith("System") || t.Namespace.EndsWith("Windows.Forms")))
                    f.SetValue(Form, Activator.CreateInstance(t));
            }
            Set("_jobDetailsHeadBuilder", new CrossPlatformModule.Utils.JsApi.HtmlHeadBuilder("job_detail_head_resources_v3"));
            Set("_appEventIntegratorJsScript", new CrossPlatformModule.Utils.JsApi.HtmlHeadBuilder("app_event_integrator_resources"));
            foreach (var p in new[] { new[] { "_planningUpdateHead", "planning_update_head_v2" }, new[] { "_planningUpdateBody", "planning_update_body" },
                new[] { "_addCustomInfoTemplate", "add_custom_info" }, new[] { "_checkListDoneTemplate", "checklist_done_v2" } })
                Set(p[0], new CompactUtilities.SynchronizedParameters.SynchedParameter<string>(p[1], Convert.ToString, CompactUtilities.SynchronizedParameters.ParameterType.PROJECT, string.Empty));
            Form.InitializeCustomComponent();
            Set("_logger24274", new XPFCore.Services.Utils.PrefixLoggerDecorator("#24274 : ", new ServiceLocation.Adapters.LoggerAdapter()));
            Set("_loadCapacity", -1);
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jobform-" + Guid.NewGuid())).FullName;
            Db = new DbHelper("Data Source=" + Path.Combine(dir, "mobile.db"), "SQLITE", Path.Combine(dir, "mobile.db"));
            // the back office's jobs (stubs/BackOffice/data.json), as SynchroConfig.xml's job insertQuery stores them
            foreach (object[] job in new[] {
                new object[] { 101, "ORD-101", "LOAD", "<JOB><WELRODEX_ADD_ON><BARCODES>4000001;4000002</BARCODES></WELRODEX_ADD_ON></JOB>", "Main depot", 1, 0 },
                new object[] { 102, "ORD-102", "UNLOAD", "<JOB><WELRODEX_ADD_ON><BARCODES>4000001</BARCODES></WELRODEX_ADD_ON></JOB>", "Customer yard", 2, 1 },
                new object[] { 103, "ORD-103", "TANKUP", "<JOB><WELRODEX_ADD_ON/></JOB>", "Fuel station", 3, 0 } })
                Db.ExecuteNonQuery("INSERT INTO job (job_id, job_cust_id, job_type, job_executed, job_cancelled, job_content, job_latitude, job_longitude, job_startdatetime, job_address_name, job_address_street, job_address_no, job_address_country, job_address_zip, job_address_city, job_status, job_index, job_to_sign) VALUES (?, ?, ?, 0, 0, ?, 50850300, 4351700, ?, ?, '', '', 'BE', '1000', 'Brussels', 'TODO', ?, ?)",
                    DBTools.GetParameterList(job[0], job[1], job[2], job[3], new DateTime(2024, 5, 2, 7, 0, 0), job[4], job[5], job[6]));
            XmlDocument config = new XmlDocument();
            config.Load(Utility.GetEmbeddedResourceStream("MobileCfg_prod.xml"));
            changes?.Invoke(config.DocumentElement);
            JobMgr = (JobMgr)Activator.CreateInstance(typeof(JobMgr), All, null, new object[] { Db, "UNDEFINED", config.DocumentElement["jobManager"] }, null);
            Set("_this", Form);
            Set("_dbMobile", Db);
            Call("InitListMgr");
            // the back office's CHECKLIST, PARKING and PLANNING_WRONG_ORDER lists and vehicle 1
            Db.ExecuteNonQuery("INSERT INTO mobile_list_group (mlg_id, mlg_code) VALUES (1, 'CHECKLIST'), (2, 'PARKING'), (3, 'PLANNING_WRONG_ORDER')");
            foreach (object[] item in new[] { new object[] { 1, 1, "MIRROR", 0, 1 }, new object[] { 2, 1, "TYRES", 1, 2 }, new object[] { 3, 1, "LIGHTS", 0, 3 },
                new object[] { 4, 2, "DEPOT_NORTH", 0, 1 }, new object[] { 5, 2, "DEPOT_SOUTH", 0, 2 }, new object[] { 6, 3, "NEAREST", 1, 1 }, new object[] { 7, 3, "CUSTOMER_REQUEST", 0, 2 } })
                Db.ExecuteNonQuery("INSERT INTO mobile_list (ml_id, ml_grp_id, ml_code, ml_need_description, ml_param1, ml_index, ml_param2, ml_hint_code) VALUES (?, ?, ?, ?, 0, ?, 0, NULL)",
                    DBTools.GetParameterList(item[0], item[1], item[2], item[3], item[4]));
            Db.ExecuteNonQuery("INSERT INTO vehicle (v_id, v_name, v_reference) VALUES (1, 'Truck 1', '1-ABC-123')");
            Db.ExecuteNonQuery("INSERT INTO trailer (trl_id, trl_name, trl_reference, trl_barcode) VALUES (1, 'Trailer 1', 'T-001', '8712345000011')");
            Set("_pm", new PersistenceMgr("Data Source = " + Path.Combine(dir, "pm.db"), "SQLITE", Path.Combine(dir, "pm.db")));
            Set("_jobMgrEnabled", true);
            Set("_productConfig", CompactModuleManager.ProductConfig.GetConfig(config.DocumentElement["product_config"]));
            Set("_posMgr", OnMain(CompactPositionManager.PositionMgr.GetAndroidPositionMgr));
            Call("RegisterServicesBase");
            Set("_jobMgr", JobMgr);
            Call("ConfigureSynchro", "MobileCfg_prod.xml");
            Call("InitDataMessageParameters");
            foreach (string e in new[] { "JobChanged", "JobAborted", "JobCanceled" })
            {
                EventInfo ev = typeof(JobMgr).GetEvent(e);
                ev.AddEventHandler(JobMgr, Delegate.CreateDelegate(ev.EventHandlerType, Form, typeof(MainFormBase).GetMethod(e, All)));
            }
            Form.OnGetDeviceParameters += (Action<bool>)Delegate.CreateDelegate(typeof(Action<bool>), Form, typeof(MainFormBase).GetMethod("UpdateTimeConfig", All));
            // the modules and their panels as InitMainForm makes them, the process's ModuleMgr made again for this form
            typeof(CompactModuleManager.ModuleMgr).GetField("_moduleMgr", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null,
                Activator.CreateInstance(typeof(CompactModuleManager.ModuleMgr), All, null, new object[] { Form, Form.GetMainPanel(), Form.GetJobPanel() }, null));
            Call("InitModuleManager");
            Call("SetupJobManagerModules");
            Form.InitModules();
            Call("InitAllSubmodulesBase");
            Call("InitMobileList");
            Call("SetDrawModeBase");
            JobMgr.EnableJob(Form);
            Assert.True(OnMain(JobMgr.StartUndefinedJob));
            Call("FillListBoxTask");
        }

        /// <summary>Launches a planned job at that phase, its drive phase by default (LaunchLoadJob, LaunchUnloadJob).</summary>
        public JobBase Launch(int id, string phase = null)
        {
            JobBase job = OnMain(() => JobMgr.PlannedJobs.Cast<JobBase>().Single(j => j.Id == id));
            Assert.True(OnMain(() => JobMgr.LaunchJob(job, phase ?? job.GetDrivingPhaseTypeStr(), new JobCategory())));
            return job;
        }

        /// <summary>Whether a dialog with that message is up; the driver dismisses it (pbOK).</summary>
        public static bool Shown(string message)
        {
            var dialogs = (System.Collections.ArrayList)typeof(CompactFormManager.ConfirmForm).GetField("_confirmFormList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var dialog = OnMain(() => dialogs.Cast<CompactFormManager.ConfirmFormElement>().LastOrDefault(d => d.Shown && d.Message.Contains(message)));
            if (dialog != null)
                Tap(dialog, "pbOK");
            return dialog != null;
        }

        static void Tap(CompactFormManager.ConfirmFormElement cfe, string name)
        {
            var button = (System.Windows.Forms.PictureBox)typeof(CompactFormManager.ConfirmFormElement).GetFields(All)
                .Select(f => f.GetValue(cfe)).Single(c => (c as System.Windows.Forms.PictureBox)?.Name == name);
            button.Click(button, EventArgs.Empty);
        }

        /// <summary>Sets a field of the form on the main thread (after what runs there now).</summary>
        public void Set(string field, object value) => OnMain(() => { Field(field).SetValue(Form, value); return 0; });
        public object Get(string field) => Field(field).GetValue(Form);

        static FieldInfo Field(string name)
        {
            for (Type t = typeof(MainForm); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        /// <summary>A method of the form (MainForm's or MainFormBase's, the overload taking as many arguments), run on the main thread.</summary>
        public object Call(string method, params object[] args)
        {
            for (Type t = typeof(MainForm); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly).Where(m => m.Name == method && m.GetParameters().Length == args.Length))
                    if (m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
                        return OnMain(() => m.Invoke(Form, args));
            throw new MissingMethodException(method);
        }

        public static T OnMain<T>(Func<T> f)
        {
            T result = default(T);
            Exception error = null;
            Utility.InvokeOnMainThread(() => { try { result = f(); } catch (Exception e) { error = e is TargetInvocationException ? e.InnerException : e; } });
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        DataMessageList Queue => (DataMessageList)typeof(ConnectionMgr).GetProperty("MsgsToSend", All).GetValue(ConMgr);

        /// <summary>The content (flattened) of the last message of that category that this form queued with that text,
        /// waiting up to 20 s for it.</summary>
        public string WaitSent(string category, string text)
        {
            var queue = Queue;
            string sent = null;
            SpinWait.SpinUntil(() =>
            {
                lock (queue.SyncRoot)
                    sent = queue.List.Where(m => m.CategoryName == category && !_queuedBefore.Contains(m)).Select(m => Flat(m.Content)).LastOrDefault(c => c.Contains(text));
                return sent != null;
            }, 20000);
            lock (queue.SyncRoot)
                Assert.True(sent != null, "no " + category + " with " + text + " in " + string.Join("\n", queue.List.Select(m => m.CategoryName + " " + Flat(m.Content))));
            return sent;
        }

        /// <summary>The driver's answers to the next dialogs, by the button tapped (pbYES, pbNO, pbOK…).</summary>
        public static void Answer(params string[] buttons)
        {
            var answers = new Queue<string>(buttons);
            CompactFormManager.ConfirmForm.ShowConfirmFormElementNotifier += Next;
            void Next(CompactFormManager.ConfirmFormElement cfe)
            {
                string name;
                lock (answers)
                {
                    if (answers.Count == 0) return;
                    name = answers.Dequeue();
                    if (answers.Count == 0) CompactFormManager.ConfirmForm.ShowConfirmFormElementNotifier -= Next;
                }
                // tapped once the dialog waits for it (ShowDialog clears the result as it starts)
                ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(500); Tap(cfe, name); });
            }
        }

        /// <summary>A message's content as text, its arrays flattened.</summary>
        public static string Flat(object o) => o is object[] a ? "[" + string.Join("|", a.Select(Flat)) + "]" : o is byte[] b ? "byte[" + b.Length + "]" : Convert.ToString(o);
    }
}
