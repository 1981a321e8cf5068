/*
 * Declares a parameterless void callback type; like its connect counterpart, it has no arguments.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void InternetDisconnectEventHandler();
    #endregion
}
