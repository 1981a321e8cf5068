using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>The program as start.sh runs it, once for the tests of the "Program" collection: the Android host
    /// starts MainActivity, with the back-office and licence stand-ins on the ports that the shipped config names.
    /// The back office serves a copy of its data.json (DataFile, which a test may change); the GPS gives the fixes of
    /// Track from its start: 30 s driving north of the depot zone, 50 s stopped at its centre, then driving again.</summary>
    public sealed class ProgramFixture : IDisposable
    {
        static readonly string[] Track = Enumerable.Repeat("50.8600 4.3517 10", 30).Concat(Enumerable.Repeat("50.8503 4.3517 0", 50)).Concat(Enumerable.Repeat("50.8600 4.3517 10", 50)).ToArray();
        public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "program-" + Guid.NewGuid())).FullName;
        public readonly Output BackOffice = new Output(), Licence = new Output(), Host = new Output();
        public string DataFile { get { return Path.Combine(Dir, "data.json"); } }
        readonly Process[] _processes;

        public ProgramFixture()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"), DataFile);
            File.WriteAllLines(Path.Combine(Dir, "gps.fixes"), Track);
            Process backOffice = Run("BackOffice.exe", "5555 5556 \"" + DataFile + "\"", BackOffice), licence = Run("LicenseService.exe", "8085", Licence);
            Thread.Sleep(1000);
            _processes = new[] { Run("AndroidHost.exe", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MobileApp.dll") + "\"", Host), backOffice, licence };
        }

        Process Run(string exe, string args, Output output)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
            var info = new ProcessStartInfo("mono", "\"" + path + "\" " + args) { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["ANDROID_HOST_ROOT"] = Path.Combine(Dir, "device");
            info.EnvironmentVariables["ANDROID_HOST_GPS"] = Path.Combine(Dir, "gps.fixes");
            var p = new Process { StartInfo = info };
            p.OutputDataReceived += (s, e) => output.AppendLine(e.Data);
            p.ErrorDataReceived += (s, e) => output.AppendLine(e.Data);
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        /// <summary>The app's log files on the device and the zipped ones it sent to the back office.</summary>
        public string Logs()
        {
            var text = new StringBuilder();
            foreach (string f in Directory.GetFiles(Dir, "*.txt", SearchOption.AllDirectories))
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                    text.Append(r.ReadToEnd());
            foreach (string f in Directory.GetFiles(Directory.CreateDirectory(Path.Combine(Dir, "received")).FullName, "*.zip", SearchOption.AllDirectories))
                using (var zip = new ZipFile(f))
                    foreach (ZipEntry e in zip)
                        using (var r = new StreamReader(zip.GetInputStream(e)))
                            text.Append(r.ReadToEnd());
            return text.ToString();
        }

        /// <summary>A line for the back office to push (inbox.txt): "cmd SERIAL CODE [text]" or "msg SERIAL CATEGORY [json]".</summary>
        public void Push(string line)
        {
            File.AppendAllText(Path.Combine(Dir, "inbox.txt"), line + "\n");
        }

        public bool WaitFor(Func<bool> condition, int seconds = 120)
        {
            for (int i = 0; i < seconds && !condition(); i++)
                Thread.Sleep(1000);
            return condition();
        }

        public void Dispose()
        {
            foreach (Process p in _processes)
                p.Kill();
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }

    [Collection("Program")]
    public class StartTests
    {
        readonly ProgramFixture _program;

        public StartTests(ProgramFixture program)
        {
            _program = program;
        }

        [Fact]
        public void TheProgramStartsAuthenticatesAndShowsTheLicenceRequest()
        {
            Assert.True(_program.WaitFor(() => _program.BackOffice.ToString().Contains("> SendLogDir") && _program.Licence.ToString().Contains("IsAuthorizedV2") && _program.Logs().Contains("Authenticated")), _program.Host.ToString());

            // The start as the host ran it, then the app's own steps as its log tells them.
            Assert.Contains("Start activity MobileProject.MainActivity", _program.Host.ToString());
            Assert.Contains("Foreground service MobileProject.MainService", _program.Host.ToString());
            string log = _program.Logs();
            Assert.Contains("LoadMainform", log);
            Assert.Contains("InitMainForm", log);
            Assert.Contains("status : NOT_LICENSED", log);
            Assert.Contains("locking mainform due to license", log);
            Assert.Contains("showing request form", log);
            // The back office gave the device its id and heard the start.
            Assert.Contains("-> id ", _program.BackOffice.ToString());
            Assert.Contains("> Started_V3", _program.BackOffice.ToString());
        }
    }
}
