using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Android.OS;
using CrossPlatformModule.Utils.JsApi;
using CompactDatabaseManager;
using CompactFormManager;
using CompactListManager;
using JsonLib;
using ServiceLocation;
using ServiceLocation.Services;
using XPFAndroidModules.ControlAdapters;
using Xunit;

namespace MobileApp.Tests
{
    // The main form is the parameters provider; this one has no parameter set, so defaults apply.
    public class JavascriptApiTests : IParametersProvider
    {
        public string GetProjectParameterString(string key) { return null; }
        public string GetLongParameterString(string key) { return null; }
        public string GetDeviceParameterString(string key) { return null; }
        public event Action<bool> OnGetParameters { add { } remove { } }
        public event Action<bool> OnGetDeviceParameters { add { } remove { } }

        [Fact]
        public void AnActionFromThePageIsAnsweredThroughItsCallback()
        {
            ServiceLocator.Parameters.SetProvider(this);
            WebBrowser wb = new WebBrowser();
            string script = null;
            wb.EvalRequested += (sender, e) => script = e.Script;
            JavascriptApi api = new JavascriptApi(new WebBrowserAdapter(wb), "wbTest");
            api.RegisterCallHandler("Echo", (XmlObject arg) => new JSONString(arg["text"].AsString + "!"));

            // What the page's JS2CS.CallCS bridge hands over.
            wb.CallCS("<call><action>Echo</action><arg><text>hi</text></arg><callback>cb7</callback><guid>g1</guid></call>");

            Assert.Equal("(function(arg){if(window.__welrodexClientCodeCallBackHandler){window.__welrodexClientCodeCallBackHandler(arg);}})"
                + "(" + JSONObject.Stringify("{\"callback\":\"cb7\",\"arg\":\"hi!\",\"docGuid\":\"g1\"}") + ")", script);
        }

        [Fact]
        public void DialPhoneNumberRaisesTheDialIntentWithTheNumber()
        {
            Xamarin.Forms.Forms.Init(null, null);
            ServiceLocator.Parameters.SetProvider(this);
            // The main form is the phone manager (MainFormBase.RegisterServicesBase).
            ServiceLocator.PhoneManager = (MobileProject.MainFormBase)FormatterServices.GetUninitializedObject(typeof(MobileProject.MainFormBase));
            WebBrowser wb = new WebBrowser();
            JavascriptApi api = new JavascriptApi(new WebBrowserAdapter(wb), "wbTest");
            // The host logs each intent it is asked to start (Android.Util.Log, on standard error).
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(TextWriter.Synchronized(log));
            try
            {
                wb.CallCS("<call><action>DialPhoneNumber</action><callback>cb1</callback><guid>g1</guid><arg>+32 470 12 34 56</arg></call>");
                for (int i = 0; i < 50 && !log.ToString().Contains("START Intent"); i++)
                    System.Threading.Thread.Sleep(100);
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("START Intent { act=android.intent.action.DIAL dat=tel:+32 470 12 34 56 ", log.ToString());
        }

        class Form : InvokableForm { public Form() : base(1) { } }

        [Fact]
        public void TheBuiltInActionsAnswerThroughTheirCallbacks()
        {
            Xamarin.Forms.Forms.Init(null, null);
            ServiceLocator.Parameters.SetProvider(this);
            // The main form is the persistent storage and the mobile lists, over its database.
            string dbFile = Path.Combine(Path.GetTempPath(), "jsapi-" + Guid.NewGuid() + ".db");
            MobileProject.DbHelper db = new MobileProject.DbHelper("Data Source=" + dbFile, "SQLITE", dbFile);
            ListMgr lists = new ListMgr(db);
            string version;
            lists.UpdateDB(out version);
            db.ExecuteNonQuery("INSERT INTO mobile_list_group (mlg_id, mlg_code) VALUES (?, ?)", DBTools.GetParameterList(1, "CHECKLIST"));
            db.ExecuteNonQuery("INSERT INTO mobile_list (ml_id, ml_grp_id, ml_code, ml_need_description, ml_param1, ml_index, ml_param2, ml_hint_code) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                DBTools.GetParameterList(2, 1, "TYRES", 1, 0, 2, 0, null));
            var mainForm = (MobileProject.MainForm)FormatterServices.GetUninitializedObject(typeof(MobileProject.MainForm));
            typeof(MobileProject.MainFormBase).GetField("_dbMobile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mainForm, db);
            typeof(MobileProject.MainFormBase).GetField("_listMgr", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mainForm, lists);
            ServiceLocator.PersistentStorage = mainForm;
            ServiceLocator.MobileList = mainForm;
            new Form();

            WebBrowser wb = new WebBrowser();
            List<string> scripts = new List<string>();
            wb.EvalRequested += (sender, e) => { lock (scripts) scripts.Add(e.Script); };
            JavascriptApi api = new JavascriptApi(new WebBrowserAdapter(wb), "wbTest");
            Func<string, string, string> call = (action, arg) =>
            {
                int n = scripts.Count;
                wb.CallCS("<call><action>" + action + "</action><callback>cb1</callback><guid>g1</guid><arg>" + arg + "</arg></call>");
                for (int i = 0; i < 100 && scripts.Count == n; i++)
                    System.Threading.Thread.Sleep(100);
                lock (scripts)
                    return scripts.Count == n ? null : scripts[n].Substring(scripts[n].IndexOf("})(") + 3);
            };
            Func<string, string> answer = arg => JSONObject.Stringify("{\"callback\":\"cb1\",\"arg\":" + arg + ",\"docGuid\":\"g1\"}") + ")";

            // The driver taps OK on the confirm message shown, once it waits for an answer.
            ShowConfirmFormElementEventHandler tapOk = cfe => new Handler(Looper.MainLooper).PostDelayed(() =>
                ((PictureBox)typeof(ConfirmFormElement).GetField("pbOK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cfe)).OnTap(null), 300);
            ConfirmForm.ShowConfirmFormElementNotifier += tapOk;
            try
            {
                Assert.Equal(answer("null"), call("ShowConfirmMsg", "<message>msgDone</message><translate>False</translate><sound>NONE</sound><fontsize>-1</fontsize><text></text><list></list>"));
            }
            finally
            {
                ConfirmForm.ShowConfirmFormElementNotifier -= tapOk;
            }
            Assert.Equal(answer("null"), call("PersistentStore", "<key>tour</key><value>42</value>"));
            Assert.Equal(answer("\"42\""), call("PersistentGet", "<keys><item>tour</item></keys><as_string>True</as_string>"));
            Assert.Equal(answer("{\"dict\":{\"tour\":\"42\",\"none\":null},\"list\":[\"42\",null]}"), call("PersistentGet", "<keys><item>tour</item><item>none</item></keys><as_string>False</as_string>"));
            Assert.Equal(answer("[{\"Code\":\"TYRES\",\"Param1\":false,\"NeedDescriptione\":true,\"Translation\":\"TYRES\"}]"), call("GetMobileList", "CHECKLIST"));
            Assert.Equal(answer("\"msgDone\""), call("Translate", "<keys><item>msgDone</item></keys><force>False</force>"));
            Assert.Equal(answer("{\"msgDone\":\"msgDone\"}"), call("Translate", "<keys><item>msgDone</item></keys><force>True</force>"));
        }
    }
}
