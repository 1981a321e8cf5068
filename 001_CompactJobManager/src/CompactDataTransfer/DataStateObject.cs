using System.IO;

namespace CompactDataTransfer
{
    /// <summary>
    /// Receive state of a data client: the frame header read so far and the stream that
    /// collects its body.
    /// </summary>
    public class DataStateObject : StateObject
    {
        /// <summary>
        /// A MemoryStream for a message, or updateFileStream while an update is received.
        /// </summary>
        public Stream ms = new MemoryStream();
        public int toReceive;
        /// <summary>
        /// Size of the update already in Download.tmp when this answer began.
        /// </summary>
        public int receivedSize;
        public bool isPollAnswer;
        public bool isUpdate;
        public int deviceId;
        public byte command;

        /// <summary>
        /// Download.tmp, kept open across the answers that carry the update.
        /// </summary>
        public static FileStream updateFileStream = null;
    }
}
