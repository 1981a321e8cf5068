/*
 * Checks the data client's wire format against a loopback TCP server played by the test itself.
 * The client sends one acknowledgement message through RequestMessages on a worker task. Meanwhile
 * the test accepts the connection, reads the length-prefixed zipped request frame with ReadFrame,
 * and checks its header bytes and serialized message table. It then writes an answer frame holding
 * a device id and one new message, and checks what RequestMessages returns from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CompactDataTransfer;
using CompactFormatter;
using CompactRebootManager;
using CompactUtilities;
using CompactZipper;
using Xunit;

namespace MobileApp.Tests
{
    public class DataClientTests
    {
        // DataClient is this with one process-wide instance, which other tests' connection manager
        // holds.
        private sealed class Client : DataClientBase
        {
            public Client(int port) : base("127.0.0.1", string.Empty, port, 30, Path.GetTempPath()) { }
        }

        /// <summary>
        /// A frame is a 4-byte length, decoded by Utility.ByteArrayToInt, followed by that many
        /// zipped bytes; the loop keeps reading because one Read may return fewer bytes than asked.
        /// </summary>
        private static byte[] ReadFrame(NetworkStream s)
        {
            byte[] length = new byte[4];
            s.Read(length, 0, 4);
            byte[] frame = new byte[Utility.ByteArrayToInt(length, 0)];
            for (int read = 0; read < frame.Length; )
                read += s.Read(frame, read, frame.Length - read);
            return Zipper.DeCompressBytes(frame);
        }

        [Fact]
        public async Task MessagesGoOutInTheRequestFrameAndComeBackFromTheAnswer()
        {
            // The main form makes the reboot manager before the connection starts.
            RebootMgr.GetRebootMgr(null);
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint for
            // the client.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Client client = new Client(((IPEndPoint)server.LocalEndpoint).Port);
            Assert.True(client.Start());

            DataMessage sent = DataMessage.GetAckDataMsg("CODE", "CheckOut_V2", new object[] { 42, "done" });
            DataMessageList msgs = new DataMessageList();
            msgs.Add(sent);
            // RequestMessages runs on a worker task because it waits for the answer, which this
            // thread writes only after accepting the connection and reading the request.
            Task<DataMessageList> request = Task.Run(() => client.RequestMessages("SERIAL7", true, false, null, true, true, null, null, msgs, new DataMessageList()));

            using (TcpClient peer = server.AcceptTcpClient())
            {
                NetworkStream s = peer.GetStream();
                byte[] frame = ReadFrame(s);
                // Serial length and serial; no update; first, last; no synchro status, no object; messages follow.
                Assert.Equal(new byte[] { 7 }.Concat(FileHelper.GetBytesFromString("SERIAL7")).Concat(new byte[] { 0, 1, 1, 0, 0, 1 }), frame.Take(14));
                object[] table = (object[])Serializer.Deserialize(new MemoryStream(frame, 14, frame.Length - 14));
                Assert.Equal(sent.MessageGuid, (byte[])table[0]);
                Assert.Equal((byte)8, table[1]); // a known category goes as its code
                Assert.Equal(new object[] { "CODE", new object[] { 42, "done" } }, (object[])table[2]);
                Assert.Equal(new object[] { false, (int)DataMessage.DataMessageGroup.ACKNOWLEDGEMENT }, table.Skip(3));

                // The answer: poll flag, length, device id, business code 0, then the zipped table.
                byte[] guid = Guid.NewGuid().ToByteArray();
                byte[] body = Zipper.CompressBytes(Serializer.Serialize(new object[] { guid, (byte)12, new object[] { "J1", 3 } }).ToArray());
                byte[] answer = new byte[] { 1 }.Concat(Utility.IntToByteArray(body.Length)).Concat(Utility.IntToByteArray(55)).Concat(new byte[] { 0 }).Concat(body).ToArray();
                s.Write(answer, 0, answer.Length);

                // The 10-second delay makes a client that never returns fail the test instead of
                // hanging it.
                Assert.Same(request, await Task.WhenAny(request, Task.Delay(10000)));
                List<DataMessage> received = (await request).List;
                // Two messages come from one answer: the device id 55 from the answer header
                // becomes an Authenticate_V2 message ahead of the table's message, whose category
                // code 12 comes back as NewMsg_V2 with the guid written.
                Assert.Equal(2, received.Count);
                Assert.Equal("Authenticate_V2", received[0].CategoryName);
                Assert.Equal(55, received[0].Content);
                Assert.Equal(guid, received[1].MessageGuid);
                Assert.Equal("NewMsg_V2", received[1].CategoryName);
                Assert.Equal(new object[] { "J1", 3 }, (object[])received[1].Content);
            }
            client.Stop();
            server.Stop();
        }
    }
}
