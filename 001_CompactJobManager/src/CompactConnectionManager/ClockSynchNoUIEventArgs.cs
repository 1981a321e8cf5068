/*
 * Declares a void callback type that receives a clock tick difference.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void OnClockSynchNoUIEventHandler(long deltaTick);
    #endregion

}
