using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace MobileApp.Tests
{
    public class PersistenceTests
    {
        [Fact]
        public void ASecondStartOnTheSameDeviceRestoresTheMainFormsPersistedFields()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "restart-" + Guid.NewGuid())).FullName;
            string version = Regex.Match(Start(dir, 1), @"Version info => Previous : '' - Current : '([^']+)'").Groups[1].Value;
            Assert.NotEmpty(version);

            // The main form's _versionInfo, persisted by the first start, is read back by the second.
            Assert.Contains("Version info => Previous : '" + version + "' - Current : '" + version + "'", Start(dir, 2));
        }

        /// <summary>Starts the program on the host stand-in with the device folder under dir, stops it once it has checked its
        /// versions and its licence for the n-th time (long before it first connects), and gives its logs.</summary>
        static string Start(string dir, int n)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndroidHost.exe") + "\" \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MobileApp.dll") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["ANDROID_HOST_ROOT"] = Path.Combine(dir, "device");
            using (Process host = Process.Start(info))
            {
                host.BeginOutputReadLine();
                host.BeginErrorReadLine();
                string logs = "";
                for (int i = 0; i < 120 && Regex.Matches(logs, "Checking license at start").Count < n; i++)
                {
                    Thread.Sleep(1000);
                    try { logs = string.Concat(Directory.GetFiles(dir, "*.txt", SearchOption.AllDirectories).Select(f => { using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))) return r.ReadToEnd(); })); }
                    catch (IOException) { }
                }
                host.Kill();
                host.WaitForExit();
                return logs;
            }
        }
    }
}
