using CompactDataTransfer;

namespace CompactMessenger.MessageClasses
{
    /// <summary>
    /// A data message of group ACK_ORDERED, sent where a DataMessage is expected.
    /// </summary>
    public class OrderedData
    {
        private readonly DataMessage _message;

        public OrderedData(DataMessage message)
        {
            _message = message;
        }

        public static implicit operator OrderedData(DataMessage message)
        {
            return new OrderedData(message);
        }

        public static implicit operator DataMessage(OrderedData data)
        {
            return data._message;
        }
    }
}
