using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using CompactPersistenceManager;
using CompactConnectionManager;
using JobLib;
using MobileProject;
using Xunit;

namespace MobileApp.Tests
{
    [Collection("ConnectionMgr")]
    public class MainFormBaseTests
    {
        public MainFormBaseTests()
        {
            // the platform the connection manager's timers run on, as in LicenceMgrTests
            Xamarin.Forms.Forms.Init(null, null);
        }

        /// <summary>
        /// MainFormBase is built only through a MainForm (its constructor needs MobileProject.IMainForm, which
        /// MainForm fills), so the form is taken unconstructed and each test sets the fields the code under test
        /// reads (as the constructor would).
        /// </summary>
        static MainFormBase Form()
        {
            return (MainFormBase)FormatterServices.GetUninitializedObject(typeof(MainFormBase));
        }

        [Fact]
        public void TheShippedConfigIsReadToItsLastSection()
        {
            MainFormBase form = Form();
            Set(form, "_defaultLanguageList", new CompactTranslationManager.LanguageList());

            typeof(MainFormBase).GetMethod("ReadConfigBase", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[0]);

            Assert.Equal("MobileProject", Get(form, "_projectName"));
            Assert.Equal(false, Get(form, "_mobileClient"));
            Assert.Equal(true, Get(form, "_jobMgrEnabled"));
            Assert.Equal(1000, Get(form, "_GPSRefreshInterval"));
            // product_config comes last: a failure on any key before it would have left it unread
            Assert.True(form.IsProduct);
            Assert.True(form.ProductConfig.LoginDriverEnabled);
        }

        [Fact]
        public void AnApplicationEventIsQueuedInItsCategory()
        {
            ConnectionMgr conMgr = LicenceMgrTests.ConnectionManager();
            string[] category = { "ApplicationEvent" };
            int queued = conMgr.RemainingNbMessages(category);

            typeof(MainFormBase).GetMethod("SendApplicationEvent", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Form(), new object[] { new ApplicationEvent("BadState", new DateTime(2024, 3, 5, 14, 7, 0)) });

            Assert.Equal(queued + 1, conMgr.RemainingNbMessages(category));
        }

        [Fact]
        public void LoggingOffClearsTheLoginQueuesTheLogOffAndShowsTheLoginScreen()
        {
            ConnectionMgr conMgr = LicenceMgrTests.ConnectionManager();
            string[] category = { "LogOff_V3" };
            int queued = conMgr.RemainingNbMessages(category);
            MainFormBase form = Form();
            var mainForm = new RecordingMainForm();
            string db = Path.Combine(Path.GetTempPath(), "mfb-tests-pm.db");
            Set(form, "_pm", new PersistenceMgr("Data Source = " + db, "SQLITE", db));
            Set(form, "_this", mainForm.GetTransparentProxy());
            Set(form, "_logoffCategoryName", "LogOff_V3");
            Set(form, "_loginMgtGroupName", "LoginMgt");
            Set(form, "_loginMgtGroupCode", (byte)1);
            Set(form, "_driverId", 7);
            Set(form, "_selectedTrailer", string.Empty);
            Set(form, "_tripReference", string.Empty);
            Assert.True(IsLogged(form));

            typeof(MainFormBase).GetMethod("DoLogOff", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { false, false });

            Assert.False(IsLogged(form));
            Assert.Equal(queued + 1, conMgr.RemainingNbMessages(category));
            Assert.Contains("GoToLoginScreen", mainForm.Calls);
        }

        static void Set(MainFormBase form, string field, object value)
        {
            typeof(MainFormBase).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(form, value);
        }

        static object Get(MainFormBase form, string field)
        {
            return typeof(MainFormBase).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
        }

        static bool IsLogged(MainFormBase form)
        {
            return (bool)typeof(MainFormBase).GetProperty("IsLogged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>MainForm's side (MobileProject.IMainForm), recording the calls it gets.</summary>
        sealed class RecordingMainForm : RealProxy
        {
            public readonly List<string> Calls = new List<string>();

            public RecordingMainForm() : base(typeof(IMainForm)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
