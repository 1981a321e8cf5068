/*
 * Declares six void callback types. Only two carry arguments: one an Exception, the other a
 * command byte paired with an object payload.
 */
using System;

namespace CompactDataTransfer
{
    #region Public delegate description
	public delegate void ConnectEventHandler();

	public delegate void DisconnectEventHandler();

	public delegate void ReadCallbackErrorEventHandler(Exception ex);

	public delegate void ReceivedBytesFromServerEventHandler(byte command, object data);

	public delegate void SocketStartedEventHandler();

	public delegate void UpdateReceivingEventHandler();
    #endregion
}
