using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CompactConnectionManager;
using CompactDataTransfer;
using Moq;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>
    /// The back-office stand-in (stubs/BackOffice, a child process in a temporary folder) on the port of the tests'
    /// connection manager (one per process, as in the app; the tests that use it are in the "ConnectionMgr"
    /// collection, one at a time), and the manager polling it every second as an authenticated device. IConnectable,
    /// which MainFormBase implements, is a mock here.
    /// </summary>
    public sealed class BackOfficeFixture : IDisposable
    {
        public const string Serial = "TEST-DEVICE";
        public readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "backoffice-" + Guid.NewGuid().ToString("N"))).FullName;
        public readonly ConnectionMgr ConMgr = LicenceMgrTests.ConnectionManager();
        public readonly List<DataMessage> Received = new List<DataMessage>();
        public readonly List<string> Log = new List<string>();
        readonly Process _backOffice;

        public BackOfficeFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackOffice.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            _backOffice = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + ConMgr.Port + " " + LicenceMgrTests.FreePort())
            { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            ManualResetEvent listening = new ManualResetEvent(false);
            _backOffice.OutputDataReceived += (s, e) =>
            {
                lock (Log) Log.Add(e.Data);
                if (e.Data != null && e.Data.Contains("listening")) listening.Set();
            };
            _backOffice.BeginOutputReadLine();
            Assert.True(listening.WaitOne(30000), "the back-office stand-in did not start");

            ConMgr.MessageReceivedNoUINotifier += m => { lock (Received) Received.Add(m); return false; };
            ConMgr.EnableConnection(Mock.Of<IConnectable>(c => c.GetId() == Serial && c.IsAuthenticated() == true));
            ConMgr.ResetPollingInterval(1, 1);
            ConMgr.StartPollingNow();
        }

        /// <summary>Waits up to 60 s for a line of the stand-in's log.</summary>
        public bool Logged(string text)
        {
            return SpinWait.SpinUntil(() => { lock (Log) return Log.Any(l => l != null && l.Contains(text)); }, 60000);
        }

        /// <summary>The first message of that category the app has received, waiting up to 60 s for it.</summary>
        public DataMessage WaitFor(string category)
        {
            DataMessage m = null;
            Assert.True(SpinWait.SpinUntil(() => { lock (Received) return (m = Received.FirstOrDefault(r => r.CategoryName == category)) != null; }, 60000), "no " + category + " received");
            return m;
        }

        public void Dispose()
        {
            ConMgr.StopAssync();
            SpinWait.SpinUntil(() => ConMgr.CancelAll, 10000);
            _backOffice.Kill();
            _backOffice.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    [Collection("ConnectionMgr")]
    public class ConnectionTests : IClassFixture<BackOfficeFixture>
    {
        readonly BackOfficeFixture _bo;
        public ConnectionTests(BackOfficeFixture bo) { _bo = bo; }

        [Fact]
        public void AQueuedMessageIsAcknowledgedAndLeavesTheQueue()
        {
            _bo.WaitFor("Authenticate_V2");
            _bo.ConMgr.QueueMessage(_bo.ConMgr.GetLogWarningDataMessage("connection test"));
            Assert.True(_bo.ConMgr.RemainMessages(new[] { "LogWarning" }));
            _bo.ConMgr.SendMessageNow();
            Assert.True(SpinWait.SpinUntil(() => !_bo.ConMgr.RemainMessages(new[] { "LogWarning" }), 60000));
            Assert.True(_bo.Logged(BackOfficeFixture.Serial + " > LogWarning"));
        }
    }
}
