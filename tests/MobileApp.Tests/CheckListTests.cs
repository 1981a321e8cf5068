using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CompactModuleManager;
using CompactProjects.ServiceLocator.Services;
using MobileProject;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 10: the checklist of a vehicle, with the back office's outstanding damages, answered and sent.</summary>
    [Collection("ConnectionMgr")]
    public class CheckListTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void ItemsAreAnsweredOverTheOutstandingDamagesAndTheResultIsSent()
        {
            // the back office's HTTP API: the shipped config's (the back-office stand-in's port), here a stand-in of this test's own
            ServerApiService api = ServerApiService.Instance;
            Assert.Equal(new Uri("http://127.0.0.1:5556/"), Field<Uri>(api, "_baseAddress"));
            int port = LicenceMgrTests.FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackOffice.exe");
            var backOffice = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + LicenceMgrTests.FreePort() + " " + port)
                { WorkingDirectory = Path.GetTempPath(), UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                backOffice.StandardOutput.ReadLine();
                typeof(ServerApiService).GetField("_baseAddress", All).SetValue(api, new Uri("http://127.0.0.1:" + port + "/"));
                var f = new JobForm();

                // from the stops menu: the vehicle is identified first
                f.Call("LaunchCheckList", false);
                Assert.Equal(JobSubmodule.EntityId, f.Get("_currentJobSubmodule"));
                object idView = Field<object>(((dynamic)f.Get("_moduleMgr")).EntityIdModule.Instance, "_view");
                Field<TextBox>(idView, "_tbId").Text = "1-ABC-123";
                Raise(idView, "OnForward");

                // its checklist: the mirror already reported damaged
                Assert.Equal(JobSubmodule.CheckList, f.Get("_currentJobSubmodule"));
                var module = (CheckListStopModule)f.Call("get_CheckListStopModule");
                var list = Field<ListBox2Derived>(module, "lbCheckList");
                Assert.Equal(new[] { "[DAMAGED_REPORT]", "", "" }, list.Items.Cast<ListItemDerived>().Select(i => i.SecondaryText));

                // the mirror not OK (a second tap, confirmed, described), the others OK; forward needs every item answered
                Tap(list, 0);
                Tap(list, 1);
                Forward(module);
                Assert.True(JobForm.Shown("CheckListNotAllChecked"));
                JobForm.Answer("pbYES");
                Tap(list, 0);
                Assert.True(SpinWait.SpinUntil(() => Field<bool>(module, "_viewSwitch"), 10000));
                object details = Field<object>(Field<object>(module, "_logicModule"), "_view");
                Field<TextBox>(details, "_tbAddInfo").Text = "Cracked glass";
                Raise(details, "OnForward");
                Tap(list, 2);
                JobForm.Answer("pbYES");
                Forward(module);
                string done = f.WaitSent("JobDone", "CHECKLIST_V3");
                Assert.Contains("<CHECK><ITEM_CODE>MIRROR</ITEM_CODE><STATUS>NOT_OK</STATUS><DESCRIPTION>Cracked glass</DESCRIPTION>", done);
                Assert.Contains("<CHECK><ITEM_CODE>TYRES</ITEM_CODE><STATUS>OK</STATUS></CHECK>", done);
                Assert.Contains("<ENTITY><ID_STRING>1-ABC-123</ID_STRING><ID_KIND>VEHICLE_BY_REF</ID_KIND></ENTITY>", done);
            }
            finally
            {
                backOffice.Kill();
            }
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, All | BindingFlags.DeclaredOnly) is FieldInfo f) return (T)f.GetValue(o);
            throw new MissingFieldException(name);
        }

        static void Raise(object view, string e) => JobForm.OnMain(() => { ((Action)Field<Delegate>(view, e)).Invoke(); return 0; });

        static void Tap(ListBox2Derived list, int row) => JobForm.OnMain(() => { list.SelectedIndex = row; list.Click(list, EventArgs.Empty); return 0; });

        static void Forward(CheckListStopModule module) => JobForm.OnMain(() => { var p = Field<PictureBox>(module, "pbCheckListFwd"); p.Click(p, EventArgs.Empty); return 0; });
    }
}
