/*
 * Declares a parameterless void callback type that carries no event data.
 */
namespace CompactInternetManager
{
    #region Public delegate description
	public delegate void ConnectEventHandler();
    #endregion
}
