using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace MobileApp.Tests
{
    [Collection("Program")]
    public class UpdateTests
    {
        readonly ProgramFixture _program;

        public UpdateTests(ProgramFixture program)
        {
            _program = program;
        }

        [Fact]
        public void AnUpdateOfferedByTheBackOfficeIsDownloadedAndHandedToTheInstaller()
        {
            // The APK offered: this app's manifest, one version up.
            XNamespace android = "http://schemas.android.com/apk/res/android";
            XDocument manifest = XDocument.Load(typeof(MobileProject.MainActivity).Assembly.GetManifestResourceStream("AndroidManifest.xml"));
            int versionCode = (int)manifest.Root.Attribute(android + "versionCode") + 1;
            manifest.Root.SetAttributeValue(android + "versionCode", versionCode);
            string apk = Path.Combine(_program.Dir, "update.apk");
            using (var zip = new ZipOutputStream(File.Create(apk)))
            {
                zip.PutNextEntry(new ZipEntry("AndroidManifest.xml"));
                byte[] bytes = Encoding.UTF8.GetBytes(manifest.ToString());
                zip.Write(bytes, 0, bytes.Length);
            }
            Assert.True(_program.WaitFor(() => _program.BackOffice.ToString().Contains("new device ")), _program.BackOffice.ToString());
            string serial = Regex.Match(_program.BackOffice.ToString(), @"new device (\S+) ->").Groups[1].Value;
            // After the login synchro, whose "LoginRefreshed" message (waiting for a tap) would cover the update's countdown.
            Assert.True(_program.WaitFor(() => _program.Logs().Contains("Sync 'login' - synchronized - OK")), _program.Logs());
            _program.Push("update " + serial + " " + apk);

            // Downloaded over the polls, then SetUpdateReady -> InstallUpdate hands the APK to the package installer.
            Assert.True(_program.WaitFor(() => _program.Host.ToString().Contains("PackageInstaller")), _program.BackOffice + "\n" + _program.Host);
            Assert.Contains("typ=application/vnd.android.package-archive", _program.Host.ToString());
            Assert.Contains("install " + (string)manifest.Root.Attribute("package") + " " + (string)manifest.Root.Attribute(android + "versionName") + " (" + versionCode + ")", _program.Host.ToString());
            Assert.Contains("< update " + apk, _program.BackOffice.ToString());

            // The app kills itself 10 s after starting the installer; the host starts its process again for its sticky
            // service, which loads the main form again (no activity) and tells the back office it started.
            Assert.True(_program.WaitFor(() => Regex.Matches(_program.BackOffice.ToString(), "> Started_V3").Count == 2), _program.BackOffice + "\n" + _program.Host);
            Assert.Contains("Restarting sticky service MobileProject.MainService", _program.Host.ToString());
            Assert.Single(Regex.Matches(_program.Host.ToString(), "Start activity"));
        }
    }
}
