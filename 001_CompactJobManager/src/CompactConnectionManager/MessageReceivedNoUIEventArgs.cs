/*
 * Declares a callback that takes a DataMessage and returns a bool to its caller.
 */
namespace CompactConnectionManager
{
	using CompactDataTransfer;

    #region Public delegate description
	public delegate bool MessageReceivedNoUIEventHandler(DataMessage m);
    #endregion
}
