/*
 * Tests drive one running program shared through the fixture, reading what the back office
 * received, the program's logs and files it wrote under its directory. Serial waits until the back
 * office has registered a device and returns that device's serial. Change then edits the back
 * office's data file: it raises one synchro's version, stores the given changes under the new
 * version and pushes a command naming that synchro to the device. Change needs the device
 * registered and the synchro's first sync logged as OK before it writes anything.
 */
using System.IO;
using System.Text.RegularExpressions;
using CompactDatabaseManager;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Jobs of the running program fed by the back office: positions, zones, synchronised tables, files and
    /// parameters.</summary>
    [Collection("Program")]
    public class SynchronisedDataTests
    {
        readonly ProgramFixture _program;

        public SynchronisedDataTests(ProgramFixture program)
        {
            _program = program;
        }

        string Serial()
        {
            // On timeout the host's output becomes the failure message, which shows why no device
            // registered.
            Assert.True(_program.WaitFor(() => Regex.IsMatch(_program.BackOffice.ToString(), "new device (\\S+) -> id")), _program.Host.ToString());
            // The first capture group is the serial; for "new device ABC -> id" this returns
            // "ABC".
            return Regex.Match(_program.BackOffice.ToString(), "new device (\\S+) -> id").Groups[1].Value;
        }

        /// <summary>The back office's synchro of that code goes one version up with these changes, and asks the device to synchronise.</summary>
        void Change(string code, string changes)
        {
            string serial = Serial();
            JObject data = JObject.Parse(File.ReadAllText(_program.DataFile));
            JObject synchro = (JObject)data["synchros"][code];
            // Waiting for the first OK sync makes the device hold the current version before a
            // newer one is offered.
            Assert.True(_program.WaitFor(() => _program.Logs().Contains("Sync '" + synchro["name"] + "' - synchronized - OK")));
            int version = (int)synchro["version"] + 1;
            synchro["version"] = version;
            // Any earlier changes are replaced; with version 1 the result is { "2": changes } and
            // version 2.
            synchro["changes"] = new JObject(new JProperty(version.ToString(), JObject.Parse(changes)));
            File.WriteAllText(_program.DataFile, data.ToString());
            // The command names the synchro by its code, so the device fetches that synchro again.
            _program.Push("cmd " + serial + " 0x00 " + code);
        }

        [Fact]
        public void PositionsFromTheGpsReachTheBackOffice()
        {
            // the depot's fixes come after 30 s of driving
            Assert.True(_program.WaitFor(() => Regex.IsMatch(_program.BackOffice.ToString(), "> GpsData .*50\\.8503, 4\\.3517, 0,")), _program.BackOffice.ToString());
            // When the depot fix is seen, the fix with 36 in its third field must also be there
            // already.
            Assert.Matches("> GpsData .*50\\.86, 4\\.3517, 36,", _program.BackOffice.ToString());
        }

        [Fact]
        public void DrivingIntoAndOutOfASyncedZoneRaisesItsEvents()
        {
            Assert.True(_program.WaitFor(() => _program.Logs().Contains("Leaving geofencing zone 1 'Main depot'"), 240), _program.Logs());
            string log = _program.Logs();
            // Entering must be logged before leaving for the same zone.
            Assert.True(log.IndexOf("Entering geofencing zone 1 'Main depot'") < log.IndexOf("Leaving geofencing zone 1 'Main depot'"));
            Assert.DoesNotContain("geofencing zone 2", log);
        }

        [Fact]
        public void TheTablesFollowTheBackOfficesInsertsUpdatesAndDeletes()
        {
            Change("L", "{ vehicle: [ [ 'INSERT', [ [ 3, 'Truck 3', '1-NEW-333' ] ] ], [ 'UPDATE', [ [ 2, 'Truck 2', '1-XYZ-790' ] ] ], [ 'DELETE', [ 1 ] ] ] }");
            Assert.True(_program.WaitFor(() => _program.Logs().Contains("Sync 'login' - synchronized - SetSyncId (client syncId = 2)")), _program.Logs());
            string dbFile = Path.Combine(_program.Dir, "device/sdcard/Android/data/com.welrodex.mobileproject/files/WELRODEX/MobileProject.db");
            DBHelperBase db = new DBHelperOneCon("Data Source=" + dbFile, "SQLITE", dbFile);
            // Inserting 3, updating 2 and deleting 1 leaves rows 2 and 3; ordering by v_id gives
            // "1-XYZ-790;1-NEW-333".
            Assert.Equal("1-XYZ-790;1-NEW-333", db.ExecuteScalar("SELECT group_concat(v_reference, ';') FROM (SELECT v_reference FROM vehicle ORDER BY v_id)"));
        }

        [Fact]
        public void AFileTheBackOfficeNamesIsAskedForAndStored()
        {
            string file = Path.Combine(_program.Dir, "device/sdcard/Download/WELRODEX/files/depots.csv");
            Assert.True(_program.WaitFor(() => File.Exists(file), 240), _program.BackOffice.ToString());
            Assert.Equal("Main depot;Rue de la Loi 16;1000 Brussels", File.ReadAllText(file));
            // The device must have asked for the file, not only have it on disk.
            Assert.Contains("> AskFile", _program.BackOffice.ToString());
        }

        [Fact]
        public void AParameterChangedInTheBackOfficeSwitchesTheGpsStateLog()
        {
            // XPFPositionManager logs its GPS state checks once the device parameter 15002_logCheckState is true.
            Assert.DoesNotContain("XPFPositionMgr - ", _program.Logs());
            // Both parameters arrive in one insert: the switch that turns the state log on, and
            // the interval between checks.
            Change("R", "{ device_parameter: [ [ 'INSERT', [ [ 2, '15002_logCheckState', 'true' ], [ 3, '15002_checkStateIntervalMs', '1000' ] ] ] ] }");
            Assert.True(_program.WaitFor(() => _program.Logs().Contains("XPFPositionMgr - trCheckState_Elapsed"), 60), _program.Logs());
        }
    }
}
