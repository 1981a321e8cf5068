using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;
using CompactJobManager;
using CompactListManager;
using CompactModuleManager;
using CompactUtilities;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>The checklist over the running program's back office (its HTTP API on the port the shipped config names).</summary>
    [Collection("Program")]
    public class CheckListTests
    {
        public CheckListTests(ProgramFixture program)
        {
            Xamarin.Forms.Forms.Init(null, null);
        }

        [Fact]
        public void ItemsAreAnsweredOverTheOutstandingDamagesAndGiveTheResult()
        {
            var user = new ModuleUser();
            // the CHECKLIST group of stubs/BackOffice/data.json, and its translation
            user.Answers["GetMobileList"] = a => new MobileList { new MobileListElement(1, 1, "MIRROR", false, false, false, null),
                new MobileListElement(2, 1, "TYRES", true, false, false, null), new MobileListElement(3, 1, "LIGHTS", false, false, false, null) };
            user.Answers["Translate"] = a => (string)a[0] == "DAMAGED_REPORT" ? "Damage already reported" : a[0];
            var module = new CheckListStopModule(user.Proxy, "CHECKLIST");
            module.ConfigureModule(CheckListConfig());
            bool done = false;
            module.Exit = () => done = module.ExitReason == StopModule.ExitReasonEnum.DONE;
            ((IMobileListModule)module).GetMobileList();
            ((IFillListBoxModule)module).FillListBox();
            module.SetTreatedEntity("1-ABC-123", "Vehicle");
            module.Setup(false);

            module.Init(false);

            var list = (ListBox2Derived)typeof(CheckListStopModule).GetField("lbCheckList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(module);
            Assert.Equal(new[] { "Damage already reported", "", "" }, new[] { list.Items[0].SecondaryText, list.Items[1].SecondaryText, list.Items[2].SecondaryText });
        }

        internal static CheckListConfig CheckListConfig()
        {
            var config = new XmlDocument();
            config.Load(Utility.GetEmbeddedResourceStream("MobileCfg_prod.xml"));
            XmlNode jobManager = config.DocumentElement["jobManager"];
            return JobManagerConfig.GetConfig(jobManager).CheckListConfig;
        }
    }

    /// <summary>The main form's side of a module (ModuleBase.IUser, IModulable), answering from Answers and recording the calls.</summary>
    sealed class ModuleUser : RealProxy
    {
        public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();
        public readonly List<string> Calls = new List<string>();

        public ModuleUser() : base(typeof(IModulable)) { }

        public IModulable Proxy => (IModulable)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add(call.MethodName);
            Type type = ((MethodInfo)call.MethodBase).ReturnType;
            object result = Answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
