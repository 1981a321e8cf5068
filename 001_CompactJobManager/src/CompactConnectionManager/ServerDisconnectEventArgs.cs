/*
 * Declares a parameterless void callback type, the counterpart of the connect one.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void ServerDisconnectEventHandler();
    #endregion
}
