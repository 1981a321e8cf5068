/*
 * Declares five void callbacks: one takes a GPSPosition, two take a GeoFencing, one takes a
 * boolean reset flag, and one takes nothing.
 */
namespace CompactGPSManager
{
    #region Public delegate description
    public delegate void OnNewGPSPositionEventHandler(GPSPosition p);

	public delegate void EnterGeofencingZoneEventHandler(GeoFencing geofencing);

	public delegate void LeaveGeofencingZoneEventHandler(GeoFencing geofencing);

	public delegate void GeofencingUpdateDBEventHandler(bool resetSynchroNeeded);
	
	public delegate void BtConnStatusChangedEventHandler();
    #endregion
}
