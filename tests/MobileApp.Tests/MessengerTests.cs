using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using CompactConnectionManager;
using CompactMessenger;
using CompactSynchroManagerClient;
using MobileProject;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>The messenger behind the licence screen, through MainFormBase's own messenger code.</summary>
    [Collection("ConnectionMgr")]
    public class MessengerTests
    {
        [Fact]
        public void AWrittenMessageIsSentAndReadingAReceivedOneSendsItsRead()
        {
            Xamarin.Forms.Forms.Init(null, null);
            ConnectionMgr conMgr = LicenceMgrTests.ConnectionManager();
            int sent = conMgr.RemainingNbMessages(new[] { "NewMsg_V2" }), read = conMgr.RemainingNbMessages(new[] { "MsgRead_V2" });
            // the form as MainForm and the shipped config set it up: its messenger synchro and the message table
            var form = (MainFormBase)FormatterServices.GetUninitializedObject(typeof(MainFormBase));
            string db = Path.Combine(Path.GetTempPath(), "messenger-tests.db");
            File.Delete(db);
            var dbMobile = new MobileProject.DbHelper("Data Source = " + db, "SQLITE", db);
            Set(form, "_dbMobile", dbMobile);
            Set(form, "_synchroStatusList", new SynchroClientStatusList());
            Set(form, "_replyMsgId", -1);
            Set(form, "_code", "SERIAL-1");
            Set(form, "_tAndTMessengerSyncName", ((MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm))).GetTAndTMessengerSyncName());
            Call(form, "ConfigureSynchro", "MobileCfg_prod.xml");

            Message written = (Message)Call(form, "NewMsg", "On my way");
            int received = dbMobile.AddMsg(new Message(false, "Welcome on board", DateTime.Now, -1));
            Call(form, "SetReadMessages", received);

            Assert.Equal(sent + 1, conMgr.RemainingNbMessages(new[] { "NewMsg_V2" }));
            Assert.Equal(read + 1, conMgr.RemainingNbMessages(new[] { "MsgRead_V2" }));
            Assert.Equal(0, dbMobile.GetNbNewMsg());
            Assert.True(written.Id > 0);
        }

        static void Set(object form, string field, object value)
        {
            typeof(MainFormBase).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(form, value);
        }

        static object Call(object form, string method, object arg)
        {
            return typeof(MainFormBase).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null).Invoke(form, new[] { arg });
        }
    }
}
