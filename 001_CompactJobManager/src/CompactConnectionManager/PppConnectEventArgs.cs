/*
 * Declares a parameterless void callback type with no arguments or result.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void PppConnectEventHandler();
    #endregion
}
