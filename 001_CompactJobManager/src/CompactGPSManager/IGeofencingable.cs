/*
 * Declares one method that reports the current PositionMgr.PositionState.
 */
namespace CompactGPSManager
{
	using CompactPositionManager;

	public interface IGeofencingable
	{
		PositionMgr.PositionState GetCurrentPositionState();

	}
}
