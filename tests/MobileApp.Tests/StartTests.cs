using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>The program as start.sh runs it: the Android host starts MainActivity, with the back-office and
    /// licence stand-ins on the ports that the shipped config names.</summary>
    public class StartTests
    {
        static Process Run(string dir, string exe, string args, StringBuilder output)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
            var info = new ProcessStartInfo("mono", "\"" + path + "\" " + args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["ANDROID_HOST_ROOT"] = Path.Combine(dir, "device");
            var p = new Process { StartInfo = info };
            p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        static string Logs(string dir)
        {
            var text = new StringBuilder();
            foreach (string f in Directory.GetFiles(dir, "*.txt", SearchOption.AllDirectories))
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                    text.Append(r.ReadToEnd());
            foreach (string f in Directory.GetFiles(Directory.CreateDirectory(Path.Combine(dir, "received")).FullName, "*.zip", SearchOption.AllDirectories))
                using (var zip = new ZipFile(f))
                    foreach (ZipEntry e in zip)
                        using (var r = new StreamReader(zip.GetInputStream(e)))
                            text.Append(r.ReadToEnd());
            return text.ToString();
        }

        [Fact]
        public void TheProgramStartsAuthenticatesAndShowsTheLicenceRequest()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid())).FullName;
            StringBuilder backOffice = new StringBuilder(), licence = new StringBuilder(), host = new StringBuilder();
            Process[] processes =
            {
                Run(dir, "BackOffice.exe", "5555 5556", backOffice),
                Run(dir, "LicenseService.exe", "8085", licence),
            };
            Thread.Sleep(1000);
            Process app = Run(dir, "AndroidHost.exe", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MobileApp.dll") + "\"", host);
            try
            {
                Func<bool> started = () => backOffice.ToString().Contains("> SendLogDir") && licence.ToString().Contains("IsAuthorizedV2") && Logs(dir).Contains("Authenticated");
                for (int i = 0; i < 120 && !started(); i++)
                    Thread.Sleep(1000);
                Assert.True(started(), host.ToString());

                // The start as the host ran it, then the app's own steps as its log tells them.
                Assert.Contains("Start activity MobileProject.MainActivity", host.ToString());
                Assert.Contains("Foreground service MobileProject.MainService", host.ToString());
                string log = Logs(dir);
                Assert.Contains("LoadMainform", log);
                Assert.Contains("InitMainForm", log);
                Assert.Contains("status : NOT_LICENSED", log);
                Assert.Contains("locking mainform due to license", log);
                Assert.Contains("showing request form", log);
                // The back office gave the device its id and heard the start.
                Assert.Contains("-> id ", backOffice.ToString());
                Assert.Contains("> Started_V3", backOffice.ToString());
            }
            finally
            {
                app.Kill();
                foreach (Process p in processes)
                    p.Kill();
            }
        }
    }
}
