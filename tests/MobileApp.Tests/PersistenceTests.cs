using System;
using System.IO;
using CompactDataTransfer;
using CompactPersistenceManager;
using Xunit;

namespace MobileApp.Tests
{
    public class PersistenceTests
    {
        // Holds its queue the way ConnectionMgr holds the messages it has still to send.
        private class Outbox
        {
            private DataMessageList _msgsToSend = new DataMessageList("_msgsToSend", true);
            public DataMessageList MsgsToSend { get { return _msgsToSend; } }
        }

        [Fact]
        public void QueuedMessagesAreRecoveredFromTheDatabaseAfterARestart()
        {
            string file = Path.Combine(Path.GetTempPath(), "persistence-" + Guid.NewGuid() + ".db");
            DateTime at = new DateTime(2024, 5, 17, 8, 30, 0);
            DataMessage queued = DataMessage.GetAckOrderedDataMsg("CODE", "CheckOut_V2", new object[] { 42, "done", at, new byte[] { 1, 2 }, null }, 2, "JobDone");

            Outbox before = new Outbox();
            using (PersistenceMgr pm = new PersistenceMgr("Data Source=" + file, "SQLITE", file))
            {
                Assert.True(pm.RecoverState(before));
                before.MsgsToSend.Add(queued);
                before.MsgsToSend.Add(new DataMessage("GpsData", "second"));
                before.MsgsToSend.RemoveAt(1);
            }

            Outbox after = new Outbox();
            using (PersistenceMgr pm = new PersistenceMgr("Data Source=" + file, "SQLITE", file))
            {
                Assert.True(pm.RecoverState(after));
            }
            Assert.Equal(1, after.MsgsToSend.Count);
            DataMessage recovered = after.MsgsToSend.GetItem(0);
            Assert.Equal(queued.ToObjectTable(), recovered.ToObjectTable());
        }
    }
}
