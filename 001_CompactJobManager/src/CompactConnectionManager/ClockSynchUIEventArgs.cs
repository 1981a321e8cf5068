/*
 * Declares a void callback type that takes a single boolean flag.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void OnClockSynchUIEventHandler(bool customClockSynchEvent);
    #endregion
}
