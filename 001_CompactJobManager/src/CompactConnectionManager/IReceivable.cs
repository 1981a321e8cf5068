/*
 * Declares a receiver that lists its categories as an ArrayList and accepts DataMessage and clock
 * notifications.
 */
namespace CompactConnectionManager
{
	using System.Collections;

	using CompactDataTransfer;

    public interface IReceivable
	{
		ArrayList GetCategoriesToProcess();
		void OnMessageReceivedUI(DataMessage m);
		void OnMQueueMessageReceivedUI(DataMessage m);
		void OnClockSynchUI(bool customClockSynchEvent);

	}
}
