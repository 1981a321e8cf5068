using System;
using System.IO;
using System.Linq;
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
        public void ARefusedSerialShowsTheCannotWorkPanelUntilTheBackOfficeGivesTheId()
        {
            string serial = Regex.Match(_p.BackOffice.ToString(), "new device (\\w+) -> id").Groups[1].Value;
            string data = File.ReadAllText(_p.DataFile);
            try
            {
                // The licence stand-in refuses, so LicenceMgr holds the panel back behind its forms: set as LicenceMgr sets
                // it once they go, and put back after.
                _p.Run(() => ((LicenseManager.IMainForm)Form).MustShowPanelCannotWork = true);
                File.WriteAllText(_p.DataFile, data.Replace("\"refused\": [", "\"refused\": [ \"" + serial + "\","));
                Assert.True(Until(() =>
                {
                    var panel = Get<System.Windows.Forms.Panel>(Form, "pnCannotWork");
                    Assert.Same(panel, Form.GetCurrentPanel());
                    Assert.True(panel.Visible);
                    Assert.Equal("This device is not authenticated yet. Please contact your office.", Get<System.Windows.Forms.Label>(Form, "lCannotWork").Text);
                    Assert.Contains(((Xamarin.Forms.Grid)panel.Content).Children.OfType<Xamarin.Forms.Label>(), l => l.Text == "SN : " + CompactUtilities.Utility.GetDeviceID());
                    Assert.False(Get<bool>(Form, "Authenticated"));
                }), "no panel");
                File.WriteAllText(_p.DataFile, data);
                Assert.True(Until(() =>
                {
                    Assert.True(Get<bool>(Form, "Authenticated"));
                    Assert.False(Get<System.Windows.Forms.Panel>(Form, "pnCannotWork").Visible);
                    Assert.NotSame(Get<System.Windows.Forms.Panel>(Form, "pnCannotWork"), Form.GetCurrentPanel());
                }), "the panel stayed");
            }
            finally
            {
                File.WriteAllText(_p.DataFile, data);
                _p.Run(() => ((LicenseManager.IMainForm)Form).MustShowPanelCannotWork = false);
            }
        }

        /// <summary>Whether the checks pass on the program's main thread within a minute.</summary>
        bool Until(Action checks) => _p.WaitFor(() => { try { _p.Run(checks); return true; } catch (XunitException) { return false; } });
    }
}
