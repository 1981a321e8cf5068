/*
 * Declares a parameterless void callback type, the counterpart of the connect one.
 */
namespace CompactInternetManager
{
    #region Public delegate description
	public delegate void DisconnectEventHandler();
    #endregion
}
