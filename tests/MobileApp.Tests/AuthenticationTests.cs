using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using Xunit.Sdk;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>Device authentication on the in-process program: the id the back office gives with each poll.</summary>
    [Collection("InProcessProgram")]
    public class AuthenticationTests
    {
        readonly InProcessProgram _p;

        public AuthenticationTests(InProcessProgram p)
        {
            _p = p;
            Thread.Sleep(1000);
        }

        [Fact]
        public void ARefusedSerialKeepsTheDeviceUnauthenticatedUntilTheBackOfficeGivesTheId()
        {
            string serial = Regex.Match(_p.BackOffice.ToString(), "new device (\\w+) -> id").Groups[1].Value;
            string data = File.ReadAllText(_p.DataFile);
            try
            {
                // A refused serial: the device is not authenticated. The licence stand-in refuses, so the licence request form
                // is up and LicenceMgr holds the cannot-work panel back behind it.
                File.WriteAllText(_p.DataFile, data.Replace("\"refused\": [", "\"refused\": [ \"" + serial + "\","));
                Assert.True(Until(() =>
                {
                    Assert.False(Get<bool>(Form, "Authenticated"));
                    Assert.False(Get<System.Windows.Forms.Panel>(Form, "pnCannotWork").Visible);
                }), "still authenticated");
                File.WriteAllText(_p.DataFile, data);
                Assert.True(Until(() => Assert.True(Get<bool>(Form, "Authenticated"))), "not authenticated");
            }
            finally
            {
                File.WriteAllText(_p.DataFile, data);
            }
        }

        /// <summary>Whether the checks pass on the program's main thread within a minute.</summary>
        bool Until(Action checks) => _p.WaitFor(() => { try { _p.Run(checks); return true; } catch (XunitException) { return false; } });
    }
}
