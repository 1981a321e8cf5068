using System;
using System.IO;
using System.Threading;
using Android.Locations;
using CompactDatabaseManager;
using CompactGPSManager;
using CompactPositionManager;
using Xunit;

namespace MobileApp.Tests
{
    public class GeofencingTests : IGeofencingable
    {
        public PositionMgr.PositionState GetCurrentPositionState()
        {
            return PositionMgr.GetPositionMgr().CurrentPositionState;
        }

        [Fact]
        public void AFixFromTheDevicesGpsEntersTheZoneItLiesIn()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "geofencing-" + Guid.NewGuid())).FullName;
            // The mode that MainFormBase.InitPositionManager starts: the device's own GPS.
            PositionMgr posMgr = PositionMgr.GetAndroidPositionMgr();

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

            // A fix a second, 100 m from the centre, until the entry is confirmed.
            LocationManager gps = (LocationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService);
            for (int i = 0; i < 30 && !enteredEvent.IsSet; i++)
            {
                gps.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = 48.8575, Longitude = 2.2945, Accuracy = 5 });
                enteredEvent.Wait(1000);
            }
            Assert.True(enteredEvent.IsSet);
            Assert.Equal("Depot", entered.Name);
            Assert.Equal(PositionMgr.PositionState.STOPPED, posMgr.CurrentPositionState);
        }
    }
}
