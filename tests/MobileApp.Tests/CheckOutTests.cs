using System.IO;
using System.Linq;
using System.Reflection;
using CompactConnectionManager;
using MobileProject;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>The check-out behind the licence screen, through MainFormBase's own code on an in-process program
    /// of its own, since its restart kills the app's process; the test (its host) goes on.</summary>
    [Collection("ConnectionMgr")]
    public class CheckOutTests
    {
        [Fact]
        public void ACheckOutIsQueuedTheRestartEndsTheAppButNotItsHostAndTheNextStartSendsIt()
        {
            // a program of its own, which the restart ends; the driver checks out out of the back office's reach
            var p = new InProcessProgram();
            p.Dispose();
            p.Run(() =>
            {
                typeof(MainFormBase).GetMethod("CheckOut", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).Invoke(Form, new object[] { "LogOff" });
                Assert.Equal(1, ConnectionMgr.GetConnectionMgr().RemainingNbMessages(new[] { "CheckOut_V2" }));
            });

            // the restart writes its reason and ends the app's main loop; the test, its host, goes on
            Assert.True(p.WaitFor(() => !p.Run(() => { }), 180));
            Assert.EndsWith("Restart : Check Out : LogOff", File.ReadAllText(Directory.GetFiles(p.Dir, "*reboot.txt", SearchOption.AllDirectories).Single()));

            // started again on the same device, the program sends the check-out it queued
            using (var next = new InProcessProgram(p.Dir))
                Assert.True(next.WaitFor(() => next.BackOffice.ToString().Contains("> CheckOut_V2")), next.BackOffice.ToString());
        }
    }
}
