/*
 * Declares a parameterless void callback type that carries no event data.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void InternetConnectEventHandler();
    #endregion
}
