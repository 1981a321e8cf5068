using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CompactDatabaseManager;
using CompactGPSManager;
using CompactPositionManager;
using Microsoft.WindowsMobile.Samples.Location;
using Xunit;

namespace MobileApp.Tests
{
    // PositionMgr hands positions to GPSMgr only in its GPS receiver modes (OnGPSDataReceived);
    // in Android mode OnLocationChanged only logs. So the receiver is fed here, as an NMEA stream.
    public class GeofencingTests : IGeofencingable
    {
        public PositionMgr.PositionState GetCurrentPositionState()
        {
            return PositionMgr.GetPositionMgr().CurrentPositionState;
        }

        [Fact]
        public void APositionFromTheReceiverEntersTheZoneItLiesIn()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "geofencing-" + Guid.NewGuid())).FullName;
            Gps.DeviceName = Path.Combine(dir, "gps");
            Process.Start("mkfifo", Gps.DeviceName).WaitForExit();

            PositionMgr posMgr = PositionMgr.GetGpsIDPositionMgr(false, -1);
            ManualResetEventSlim connected = new ManualResetEventSlim();
            posMgr.OnGPSConnectedNotifier += connected.Set;

            string dbFile = Path.Combine(dir, "mobile.db");
            DBHelperBase db = DatabaseMgr.GetDbHelper("Data Source=" + dbFile, "SQLITE", dbFile, "MANYCON");
            GeofencingMgr geofencingMgr = GeofencingMgr.GetGeofencingMgr(0, 1000, db, 0, 0);
            db.ExecuteNonQuery("INSERT INTO geofencing_category(gc_id, gc_name) VALUES (?, ?)", DBTools.GetParameterList(1, "depot"));
            db.ExecuteNonQuery("INSERT INTO geofencing(gf_id, gf_name, gf_type, gf_category, gf_reference) VALUES (?, ?, ?, ?, ?)", DBTools.GetParameterList(7, "Depot", 0, 1, "D7"));
            // Centre 48.8584 N 2.2945 E, radius 300 m.
            db.ExecuteNonQuery("INSERT INTO geofencing_circle(gfc_gf_id, gfc_longitude, gfc_latitude, gfc_radius) VALUES (?, ?, ?, ?)", DBTools.GetParameterList(7, 2294500, 48858400, 300));
            geofencingMgr.GetGeofencingZones();
            geofencingMgr.EnableGeofencing(this);
            GeoFencing entered = null;
            ManualResetEventSlim enteredEvent = new ManualResetEventSlim();
            geofencingMgr.EnterGeofencingZoneNotifier += g => { entered = g; enteredEvent.Set(); };

            new Thread(posMgr.Start) { IsBackground = true }.Start();
            using (StreamWriter receiver = new StreamWriter(new FileStream(Gps.DeviceName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite)))
            {
                Assert.True(connected.Wait(10000));
                // A fix a second, 100 m from the centre, until the entry: GPSMgr makes a position
                // of 5 readings, and the entry is confirmed on the second position.
                DateTime t = DateTime.UtcNow;
                for (int i = 0; i < 30 && !enteredEvent.IsSet; i++, t = t.AddSeconds(1))
                {
                    receiver.WriteLine("$GPGGA,{0:HHmmss},4851.450,N,00217.670,E,1,08,0.9,35.0,M,,M,,", t);
                    receiver.WriteLine("$GPRMC,{0:HHmmss},A,4851.450,N,00217.670,E,0.0,0.0,{0:ddMMyy},,", t);
                    receiver.Flush();
                    enteredEvent.Wait(100);
                }
                Assert.True(enteredEvent.IsSet);
                posMgr.Stop();
            }
            Assert.Equal("Depot", entered.Name);
            Assert.Equal(PositionMgr.PositionState.STOPPED, posMgr.CurrentPositionState);
        }
    }
}
