/*
 * Declares a void callback type that carries one boolean roaming flag.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void RoamingStateChangedEventHandler(bool isRoaming);
    #endregion
}
