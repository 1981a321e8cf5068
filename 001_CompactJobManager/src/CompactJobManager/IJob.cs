/*
 * Declares accessors for a name, a GPS state, three entity ids and an enable flag.
 */
namespace CompactJobManager
{
    public interface IJob
    {
        string GetDbbName();
	    CompactPositionManager.PositionMgr.PositionState GetGpsState();
	    int GetDriverId();
		int GetVehicleId();
		int GetTrailerId();
		bool PositionMgrEnabled();
    }
}
