/*
 * Packs outgoing messages into a binary header plus a compressed, serialized object container. It
 * sends them over the inherited socket connection and rebuilds the server's reply as a
 * DataMessageList. RequestMessages lays out the header and container, and RequestObject joins,
 * compresses and serializes them. RequestBytes adds a four-byte length prefix, runs the base
 * RequestResponse exchange and returns the raw reply. On the receive side, ReadCallback passes
 * each socket read to DoReadCallbackWork. That method parses the reply header and collects content
 * in the state's stream, then hands back a finished poll answer, passes other replies to a
 * thread-pool event, or appends an update binary to Download.tmp. The instance field _dataState is
 * replaced on every RequestBytes call, and RequestMessages and IsReceiveValid read whichever state
 * that call left there.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CompactUtilities;
using CompactLogManager;
using CompactFormatter;
using CompactZipper;
using CompactThreadHandler;

namespace CompactDataTransfer
{
    #region state object

    /// <summary>
    /// Per-read socket state: the socket being read, a fixed receive buffer of BufferSize bytes,
    /// the count filled by the last read, and mustContinue, which starts true and is cleared by
    /// DoReadCallbackWork on the state of a completed poll answer.
    /// </summary>
    public class StateObject
    {
        public Socket workSocket = null;
        public const int BufferSize = 4096;
        public byte[] buffer = new byte[StateObject.BufferSize];
        public int bytesRead;
        public bool mustContinue = true;
        public StateObject()
        {
        }
    }
    #endregion

    /// <summary>
    /// DATA-type socket client that frames requests, tracks the reply in _dataState and raises
    /// events for server pushes and update downloads.
    /// </summary>
    public abstract class DataClientBase : SocketClient
    {
        #region Members

        /// <summary>
        /// Static, so the timeout given to the most recent DATA constructor applies to every
        /// instance; -1 means unset and GetReceiveBytesTimeout falls back to
        /// _defaultReceiveBytesTimeout.
        /// </summary>
        private static int _receiveBytesTimeout = -1;
        private const int _defaultReceiveBytesTimeout = 300;

        /// <summary>
        /// Step for throttled logging of "Compression Method unknown" errors; also passed to the
        /// CheckWaitObject in RequestMessages.
        /// </summary>
        private const int _compressionUnknownLogEvery = 50;

        /// <summary>
        /// Counts "Compression Method unknown" failures for this instance;
        /// OnReceivedBytesFromServer logs only some of them.
        /// </summary>
        private int _compressionUnknownCounter = 0;

        /// <summary>
        /// Current request and reply state; RequestBytes replaces it on each call, RequestMessages
        /// reads its deviceId and IsReceiveValid its toReceive.
        /// </summary>
        private DataStateObject _dataState = new DataStateObject();

        #endregion

        /// <summary>
        /// Empty server names, port -1 and ClientType.NA; leaves the shared static timeout
        /// unchanged.
        /// </summary>
        public DataClientBase()
            : base(string.Empty, string.Empty, -1, ClientType.NA, "")
        { }

        /// <summary>
        /// Overwrites the shared static receive timeout for all instances.
        /// </summary>
        public DataClientBase(string server, string serverip, int port, int receiveBytesTimeout, string flash_dir)
            : base(server, serverip, port, ClientType.DATA, flash_dir)
        {
            _receiveBytesTimeout = receiveBytesTimeout;
        }

        public int ReceiveBytesTimeout
        {
            get { return _receiveBytesTimeout; }
        }

        /// <summary>
        /// Builds the header and container for one batch, sends it through RequestObject and parses
        /// the reply into new DataMessages. SPLITTED progress is written back into dmList. The
        /// returned list may hold only an Authenticate_V2 entry when the server sent nothing.
        /// </summary>
        public DataMessageList RequestMessages(string id, bool synchronizable, bool sendSynchroStatus, CompactSynchroManagerClient.SynchroClientStatusExtendedList synchroStatusExtendedList, bool isFirstMsg, bool isLastMsg, object[] args, object[] updateParam, DataMessageList msgs, DataMessageList dmList)
        {
            #region Prepare message

            // Serial
            int l = id.Length;
            // The serial's length goes in a single byte at the front of the header, so 255 is the
            // largest length that byte can carry.
            if (l > 255)
            {
                string err = "Device Id length is too big. We manage only serial with a maximum lenght of 255 characters!";
                CompactLogManager.Logger.Error("DataTransfer - DataClientBase - ResquestMessages() ERROR : " + err);
                throw new System.ApplicationException(err);
            }

            // Update fields go only into the first message of a sequence, and only when
            // updateParam is given: [0] is an int type, and [1] is an object[] of group, name and
            // three ints.
            bool doUpdate = isFirstMsg && updateParam != null;

            // 7 = 4 bytes of update type plus the 3 trailing one-byte update values; group and
            // name with their length bytes are added at 111.
            int addByteForUpdate = 7;

            int lFreelyGroup = -1;
            int lFreelyName = -1;
            object[] msgUpdate = new object[0];
            string freelyGroup = string.Empty;
            string freelyName = string.Empty;

            // Message total length
            byte[] toSend;
            if (!doUpdate)
            {
                // Length byte, serial, update flag, then the first, last, synchro, object and
                // more-messages flags: l + 7 bytes, so serial "AB" gives 9 bytes.
                toSend = new byte[1 + l + 1 + 1 + 1 + 1 + 1 + 1];
            }
            else
            {
                msgUpdate = ((object[])updateParam[1]);

                freelyGroup = (string)msgUpdate[0];
                lFreelyGroup = freelyGroup.Length;
                // Group and name use the same one-byte length prefix as the serial.
                if (lFreelyGroup > 255)
                {
                    string err = "Update group length is too big. We manage only group with a maximum lenght of 255 characters!";
                    CompactLogManager.Logger.Error("DataTransfer - DataClientBase - ResquestMessages() ERROR : " + err);
                    throw new System.ApplicationException(err);
                }

                freelyName = (string)msgUpdate[1];
                lFreelyName = freelyName.Length;
                if (lFreelyName > 255)
                {
                    string err = "Update name length is too big. We manage only name with a maximum lenght of 255 characters!";
                    CompactLogManager.Logger.Error("DataTransfer - DataClientBase - ResquestMessages() ERROR : " + err);
                    throw new System.ApplicationException(err);
                }

                addByteForUpdate += 1 + lFreelyGroup + 1 + lFreelyName;
                // Example: serial 2 chars, group 3, name 4 gives addByteForUpdate 7+1+3+1+4 = 16
                // and an array of 1+2+1+16+5 = 25 bytes, exactly what the writes below fill.
                toSend = new byte[1 + l + 1 + addByteForUpdate + 1 + 1 + 1 + 1 + 1];
            }

            // First byte indicates length of the serial
            int ilSend = 0;
            // ilSend advances past every byte written and ends equal to toSend.Length when the
            // size formulas above match the writes.
            toSend[ilSend++] = (byte)l;
            // Insert serial inside table
            byte[] ilSerial = FileHelper.GetBytesFromString(id);
            // Copies exactly l bytes of the converted serial, l being the string's character
            // count.
            for (int i = ilSend; i < ilSend + l; i++)
            {
                toSend[i] = ilSerial[i - ilSend];
            }
            ilSend += l;

            if (doUpdate)
            {
                // Requested for worker update
                toSend[ilSend++] = 1;

                // Add update type and code
                byte[] tmpUpdateBytes;

                // Update type takes 4 bytes in IntToByteArray's layout, the same helper
                // RequestBytes uses for the length prefix.
                byte[] tmpType = Utility.IntToByteArray((int)updateParam[0]);
                for (int u = ilSend; u < ilSend + 4; u++)
                {
                    toSend[u] = tmpType[u - ilSend];
                }
                ilSend += 4;

                toSend[ilSend++] = (byte)lFreelyGroup;
                tmpUpdateBytes = FileHelper.GetBytesFromString(freelyGroup);
                for (int u = ilSend; u < ilSend + lFreelyGroup; u++)
                {
                    toSend[u] = tmpUpdateBytes[u - ilSend];
                }
                ilSend += lFreelyGroup;

                toSend[ilSend++] = (byte)lFreelyName;
                tmpUpdateBytes = FileHelper.GetBytesFromString(freelyName);
                for (int u = ilSend; u < ilSend + lFreelyName; u++)
                {
                    toSend[u] = tmpUpdateBytes[u - ilSend];
                }
                ilSend += lFreelyName;

                // These int-to-byte casts keep only the low 8 bits in an unchecked context.
                toSend[ilSend++] = (byte)((int)msgUpdate[2]);
                toSend[ilSend++] = (byte)((int)msgUpdate[3]);
                toSend[ilSend++] = (byte)((int)msgUpdate[4]);
            }
            else
            {
                // Not requested for worker update
                toSend[ilSend++] = 0;
            }

            // Is it the first msg?
            if (isFirstMsg)
            {
                toSend[ilSend++] = 1;
            }
            else
            {
                toSend[ilSend++] = 0;
            }

            // Is it the last msg?
            if (isLastMsg)
            {
                toSend[ilSend++] = 1;
            }
            else
            {
                toSend[ilSend++] = 0;
            }

            object[] synchroStatusExtendedTable = null;
            // Status is included only when the client is synchronizable and asked to send it; an
            // empty table becomes null, but the flag and its container slot remain.
            bool addSynchroStatusExtended = synchronizable && sendSynchroStatus;
            if (addSynchroStatusExtended)
            {
                synchroStatusExtendedTable = synchroStatusExtendedList.ToObjectTableForServer();
                if (synchroStatusExtendedTable.Length == 0)
                {
                    synchroStatusExtendedTable = null;
                }
            }

            // Need SynchroStatusExtended?
            if (addSynchroStatusExtended || !synchronizable)
            {
                // Flag 1 means the container's first slot is the synchro status: the table
                // (possibly null) when sending status, or a null placeholder when not
                // synchronizable. A synchronizable client not sending status gets 0 and no slot.
                toSend[ilSend++] = 1;
            }
            else
            {
                toSend[ilSend++] = 0;
            }

            bool addObjectSendToServer = false;
            // Custom args travel only with the last message of a sequence.
            if (isLastMsg && args != null)
            {
                addObjectSendToServer = true;
            }

            // Need object to send?
            if (addObjectSendToServer)
            {
                toSend[ilSend++] = 1;
            }
            else
            {
                toSend[ilSend++] = 0;
            }

            // More messages added
            if (msgs.Count > 0)
            {
                // Tells the server whether per-message entries follow in the container.
                toSend[ilSend++] = 1;
            }
            else
            {
                toSend[ilSend++] = 0;
            }

            #endregion

            #region Create info container for custom data if necessary

            // Flat container the server reads by position: optional synchro slot, optional args,
            // then per message guid, category, content, cached flag, group and group-specific
            // extras. The header flags above say which optional slots are present.
            System.Collections.ArrayList arraylist = new System.Collections.ArrayList();

            // Add SYNCHROSTATUS in container if necessary
            if (addSynchroStatusExtended)
            {
                arraylist.Add(synchroStatusExtendedTable);
                CompactLogManager.Logger.Trace("\r\nSYNCHRO STATUS :\r\n" + synchroStatusExtendedList.GetStatusForServerLog());
            }
            else if (!synchronizable)
            {
                arraylist.Add(null);
            }

            // Add custom data in container if necessary
            if (addObjectSendToServer)
            {
                arraylist.Add(args);
            }

            string lastSubGroup = string.Empty;
            // Add informations for all messages (guid - type - content - ...)
            foreach (DataMessage dm in msgs)
            {
                if (dm.Group == DataMessage.DataMessageGroup.SYNCHRONIZE)
                {
                    CompactLogManager.Logger.Trace("SYNCHRONIZE '" + Convert.ToChar(dm.SubGroupCode) + "'");
                }

                // Builds "Cat1-Cat2-" for the debug line; the trailing dash is removed at 331.
                lastSubGroup += dm.CategoryName + "-";

                arraylist.Add(dm.MessageGuid);

                // Category goes as a byte code when defined, otherwise by name; the reply parser
                // below uses the same byte-or-string convention.
                if (dm.CategoryCode != Utility.UNDEFINED_BYTE)
                {
                    arraylist.Add(dm.CategoryCode);
                }
                else
                {
                    arraylist.Add(dm.CategoryName);
                }
                switch (dm.Group)
                {
                    // SPLITTED content is a byte array sent at most MaxBytes per request. Example:
                    // 10000 bytes with MaxBytes 4000 sends the first 4000 and records 4000 sent.
                    // Remaining is then stored as the full length minus dm.SentBytes as read after
                    // that call.
                    case DataMessage.DataMessageGroup.SPLITTED:
                        byte[] byteResources = (byte[])dm.Content;
                        int length = byteResources.Length;
                        if (length <= dm.MaxBytes)
                        {
                            arraylist.Add(dm.Content);
                            dmList.SetSentBytes(dm, length);
                        }
                        else
                        {
                            // The chunk is taken from offset 0 of Content.
                            byte[] byteChunck = new byte[dm.MaxBytes];
                            for (int i = 0; i < dm.MaxBytes; i++)
                            {
                                byteChunck[i] = byteResources[i];
                            }

                            arraylist.Add(byteChunck);
                            dmList.SetSentBytes(dm, dm.MaxBytes);
                        }
                        dmList.SetRemainingBytes(dm, length - dm.SentBytes);
                        break;
                    default:
                        arraylist.Add(dm.Content);
                        break;
                }
                arraylist.Add(dm.Cached);

                arraylist.Add((int)dm.Group);


                // SPLITTED adds sub-group name and remaining bytes, DBSYNCHRO adds sub-group code
                // and ToSync, and ACK_ORDERED and SYNCHRONIZE add the sub-group code. MQUEUE and
                // unlisted groups add nothing.
                switch (dm.Group)
                {
                    case DataMessage.DataMessageGroup.SPLITTED:
                        arraylist.Add(dm.SubGroupName);
                        arraylist.Add(dm.RemainingBytes);
                        break;
                    case DataMessage.DataMessageGroup.MQUEUE:
                        break;
                    case DataMessage.DataMessageGroup.DBSYNCHRO:
                        arraylist.Add(dm.SubGroupCode);
                        arraylist.Add(dm.ToSync);
                        break;
                    case DataMessage.DataMessageGroup.ACK_ORDERED:
                    case DataMessage.DataMessageGroup.SYNCHRONIZE:
                        arraylist.Add(dm.SubGroupCode);
                        break;
                }
            }

            // Guarded because an empty batch leaves the string empty and Substring(0, -1) would
            // throw.
            if (lastSubGroup.Length >= 1)
            {
                CompactLogManager.Logger.Debug("Send : " + lastSubGroup.Substring(0, lastSubGroup.Length - 1));
            }

            #endregion

            // Call server
            object[] tmpBytes = (object[])this.RequestObject(toSend, arraylist.Count > 0 ? arraylist.ToArray() : null);

            // deviceId is read from whatever _dataState the exchange just left; a nonzero value
            // puts Authenticate_V2 first in the result, even when the reply is empty.
            DataMessageList dmlFromServ = new DataMessageList();

            if (_dataState.deviceId != 0)
            {
                dmlFromServ.Add(new DataMessage("Authenticate_V2", _dataState.deviceId));
            }

            // A null reply comes from RequestObject when RequestBytes returned no bytes, as after
            // an update download.
            if (tmpBytes == null)
            {
                return dmlFromServ;
            }
            else
            {

                #region Extract messages from incoing bytes

                CompactUtilities.CheckWaitObject CheckWaitObjForRequestMessages = new CompactUtilities.CheckWaitObject(1, _compressionUnknownLogEvery);
                {
                    int i = 0;
                    // The reply is a flat object[]: per message serialized bytes, category (byte
                    // or string), receiver, then an optional bool marking a message-queue item.
                    // Example: [bytes, (byte)3, r, true, bytes2, "Cat", r2] yields one MQUEUE
                    // message and one plain message.
                    while (i < tmpBytes.Length)
                    {
                        byte[] serializedBytes = (byte[])tmpBytes[i++];

                        byte mCategoryByte = Utility.UNDEFINED_BYTE;
                        string mCategoryString = string.Empty;
                        if (tmpBytes[i].GetType() == typeof(byte))
                        {
                            mCategoryByte = (byte)tmpBytes[i++];
                        }
                        else
                        {
                            mCategoryString = (string)tmpBytes[i++];
                        }

                        object mReceiver = (object)tmpBytes[i++];

                        bool mMq = false;
                        // The optional bool is detected by runtime type, and the bounds check
                        // covers a final message that has none.
                        if (i < tmpBytes.Length && tmpBytes[i].GetType() == typeof(bool))
                        {
                            mMq = (bool)tmpBytes[i++];
                        }

                        if (mMq)
                        {
                            dmlFromServ.Add(new DataMessage(serializedBytes, mCategoryString, mCategoryByte, mReceiver, DataMessage.DataMessageGroup.MQUEUE));
                        }
                        else
                        {
                            dmlFromServ.Add(new DataMessage(serializedBytes, mCategoryString, mCategoryByte, mReceiver));
                        }

                        // Called once per parsed message with the CheckWaitObject created before
                        // the loop.
                        CompactUtilities.Utility.CheckWait("DataClientBase - RequestMessages", CheckWaitObjForRequestMessages);
                    }

                    return dmlFromServ;
                }

                #endregion

            }

        }

        /// <summary>
        /// A null o sends the header alone; an empty reply returns null instead of being
        /// deserialized.
        /// </summary>
        public object RequestObject(byte[] header, object o)
        {
            byte[] completeBytes;
            byte[] dataBytes = (o == null ? new byte[0] : Serializer.Serialize(o).ToArray());

            completeBytes = new byte[header.Length + dataBytes.Length];
            for (int i = 0; i < header.Length; i++)
            {
                completeBytes[i] = header[i];
            }

            for (int i = header.Length; i < header.Length + dataBytes.Length; i++)
            {
                completeBytes[i] = dataBytes[i - header.Length];
            }

            // Header and payload are compressed together, so the receiver must inflate before
            // reading even the header bytes.
            completeBytes = Zipper.CompressBytes(completeBytes);

            completeBytes = RequestBytes(completeBytes);

            // RequestBytes returns an empty array after storing an update, so null here means no
            // data, not a failure.
            if (completeBytes.Length != 0)
            {
                // Decompress incoming bytes
                completeBytes = Zipper.DeCompressBytes(completeBytes);
                return (Serializer.Deserialize(new MemoryStream(completeBytes)));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Frames data with a 4-byte length, runs RequestResponse and returns the reply content.
        /// For an update it finalizes the downloaded file and returns nothing.
        /// </summary>
        public byte[] RequestBytes(byte[] data)
        {
            IntPtr sock = IntPtr.Zero;
            try
            {
                // Handle taken first so OnError can name the socket if the exchange fails.
                sock = _client.Handle;

                #region Previous dataState

                if (_dataState != null && _dataState.ms.GetType().IsSubclassOf(typeof(FileStream)))
                {
                    // Close the current file if necessary
                    try
                    {
                        ((FileStream)_dataState.ms).Close();
                        CompactLogManager.Logger.Debug("FileStream !closed");
                    }
                    catch { }
                }

                #endregion

                // A fresh state per request, so deviceId, counts and flags from the previous reply
                // are dropped.
                _dataState = new DataStateObject();

                // Add length of the bytes array (written on 4 bytes) before the bytes array itself
                byte[] completeData = new byte[data.Length + 4];
                // Example: 100 compressed bytes go out as 104, the first 4 encoding the length
                // 100.
                byte[] dataLength = Utility.IntToByteArray(data.Length);

                for (int i = 0; i < 4; i++)
                {
                    completeData[i] = dataLength[i];
                }

                for (int i = 0; i < data.Length; i++)
                {
                    completeData[i + 4] = data[i];
                }

                // RequestResponse sends the framed bytes and returns the state holding the reply;
                // that object becomes _dataState.
                _dataState = (DataStateObject)RequestResponse(completeData, _dataState);

                // A reply that announced content but delivered none is reported to OnError and
                // thrown.
                if (_dataState.bytesRead == 0 && _dataState.toReceive > 0)
                {
                    System.ApplicationException appEx = new System.ApplicationException("Received 0 bytes but to receive = " + _dataState.toReceive);
                    OnError(appEx, sock);
                    throw appEx;
                }

                // Locks the reply state before choosing between the update and normal paths.
                lock (_dataState)
                {
                    // The finished Download.tmp is closed, and the shared static stream is cleared
                    // so the next update opens a new one. The file then replaces any earlier
                    // Download1.apk. File errors are swallowed, and the update is flagged ready
                    // regardless.
                    if (_dataState.isUpdate)
                    {
                        #region Update received

                        // Close file in ok state
                        _dataState.ms.Close();
                        DataStateObject.updateFileStream = null;

                        try
                        {
                            File.Delete(Path.Combine(_FLASH_DIR, "Download1.apk"));
                        }
                        catch { }
                        try
                        {
                            File.Move(
                                Path.Combine(_FLASH_DIR, "Download.tmp"),
                                Path.Combine(_FLASH_DIR, "Download1.apk"));
                        }
                        catch { }

                        Utility.SetUpdateReady(true);

                        // The empty array makes RequestObject return null.
                        return new byte[] { };

                        #endregion
                    }
                    else
                    {
                        // Normal replies sit in a MemoryStream and are still compressed;
                        // RequestObject inflates them.
                        return ((MemoryStream)_dataState.ms).ToArray();
                    }
                }
            }
            catch (UpdateReceivedException uEx)
            {
                // Separate clause so an UpdateReceivedException skips the debug logging below.
                throw uEx;
            }
            catch (System.Exception ex)
            {
                // Other failures are logged and rethrown unchanged to the caller.
                CompactLogManager.Logger.Debug("DataClientBase - RequestBytes : " + GetErrorMsg(ex));
                throw;
            }
        }

        /// <summary>
        /// Completion of an asynchronous receive: ends it and passes the bytes to
        /// DoReadCallbackWork. Failures go to OnError and, unless the call was cancelled, to
        /// OnReadCallbackError.
        /// </summary>
        protected override void ReadCallback(IAsyncResult ar)
        {
            // During a reboot the read is dropped with no error handling and no further read
            // started here.
            if (_rebooting)
            {
                CompactLogManager.Logger.Debug("ReadCallback : _rebooting");
                return;
            }

            Socket handler = null;
            try
            {
                // Retrieve the state object and the handler socket 
                // from the asynchronous state object.
                DataStateObject dataState = (DataStateObject)ar.AsyncState;
                handler = dataState.workSocket;

                int bytesRead;
                bytesRead = EndReceive(ar);

                if (bytesRead > 0)
                {
                    DoReadCallbackWork(dataState, handler, bytesRead, ar);
                }
                else
                {
                    // A zero-byte read means the peer closed the connection; raising error 10054
                    // (connection reset) sends it down the same path as a real reset.
                    throw new SocketException(10054);
                }
            }
            catch (System.Exception ex)
            {
                CompactLogManager.Logger.Debug("ReadCallback" + (IsWSACancelBlockingCall(ex) ? " abandoned" : string.Empty) + " : " + GetErrorMsg(ex));

                OnError(ex, handler.Handle);
                // Cancelled blocking calls still reach OnError but skip OnReadCallbackError.
                if (!IsWSACancelBlockingCall(ex))
                {
                    OnReadCallbackError(ex);
                }
            }
        }

        /// <summary>
        /// dataState.ms.Length == 0 marks the start of a new reply; later reads append to the same
        /// stream until toReceive bytes are stored. Any surplus starts the next reply through a
        /// recursive call.
        /// </summary>
        private void DoReadCallbackWork(DataStateObject dataState, Socket handler, int bytesRead, IAsyncResult ar)
        {
            /*

              Analyse bytes received and act by composition :
                   [HEADER][CONTENT])([IF POLL ANSWER] [HEADER][CONTENT])

                Case 1 : [!POLL][OLD HEADER] [NEW HEADER][NEW CONTENT]
                Case 2 : [POLL][POLL HEADER][OLD HEADER] [NEW HEADER][NEW CONTENT]
                Case 3 : [!POLL][OLD HEADER] [NEW HEADER + NEW CONTENT beginning]
                Case 4 : [POLL][POLL HEADER][OLD HEADER] [NEW HEADER + NEW CONTENT beginning]
                Case 5 : [!POLL][OLD HEADER] [NEW HEADER + NEW CONTENT complete]
                Case 6 : [POLL][POLL HEADER][OLD HEADER] [NEW HEADER + NEW CONTENT complete]

             */

            dataState.bytesRead = bytesRead;
            string commentRec = (!dataState.isPollAnswer ? "(!POLL)" : string.Empty);

            int iHeader = 0;
            // A non-empty stream means this read continues the current reply, so iHeader stays 0
            // and the whole buffer is content.
            if (dataState.ms.Length == 0)
            {
                // Current answer is not a poll / We are starting to receive a new bytes array

                int lRequiredBytesHeader = 5;

                // Header layouts: poll answer [1][toReceive 4][deviceId 4][business code 1] is 10
                // bytes; other replies [0][command 1][toReceive 4] are 6 bytes.
                int ilHeader = 0;
                // First byte indicates code of the receive type (1 = poll, 0 = other)
                if (dataState.buffer[ilHeader++] == 1)
                {
                    // Set as soon as a poll header byte is seen, before header completeness is
                    // checked.
                    _receivingBytesDone = true;

                    lRequiredBytesHeader += 5;
                    dataState.isPollAnswer = true;
                }
                else
                {
                    lRequiredBytesHeader += 1;
                    dataState.isPollAnswer = false;
                    commentRec = "(!POLL)";
                }

                // The whole header must arrive in this single read; a split header is rejected at
                // 710.
                if (dataState.bytesRead >= lRequiredBytesHeader)
                {
                    if (!dataState.isPollAnswer)
                    {
                        // Only non-poll replies carry a command byte; poll answers leave command
                        // unchanged.
                        dataState.command = dataState.buffer[ilHeader++];
                    }
                    dataState.toReceive = Utility.ByteArrayToInt(dataState.buffer, ilHeader); // Extrat length to read
                    ilHeader += 4;

                    if (dataState.isPollAnswer)
                    {
                        // RequestMessages later reads deviceId from _dataState to add
                        // Authenticate_V2.
                        dataState.deviceId = Utility.ByteArrayToInt(dataState.buffer, ilHeader); // Extrat deviceId
                        ilHeader += 4;
                    }

                    bool updateHeaderDone = false;

                    // Business code 1 means an update binary; any other value leaves the 10-byte
                    // header as is, and the content goes to a MemoryStream.
                    if (dataState.isPollAnswer)
                    {
                        // Poll answer is not a zip, the answer could be an update binary or other thing

                        // First byte indicates code of the business code
                        if (dataState.buffer[ilHeader++] == 1)
                        {
                            #region Managed by ourself - UPDATE receiving (not in the middleware)

                            if (dataState.isUpdate == false)
                            {
                                dataState.isUpdate = true;
                            }

                            CompactLogManager.Logger.Debug("toReceive : " + dataState.toReceive);

                            // Update headers need 4 more bytes (offsets 10 to 13) holding
                            // receivedSize, which the existing Download.tmp length must match.
                            if (dataState.bytesRead >= lRequiredBytesHeader + 4)
                            {
                                // toReceive counted these 4 bytes, so it is reduced by 4 to count
                                // only file content.
                                dataState.receivedSize = Utility.ByteArrayToInt(dataState.buffer, ilHeader);
                                ilHeader += 4;

                                // Upate length was after the code, so we can avoid it for progress : decrement the toReceive field
                                dataState.toReceive -= 4;

                                // receivedSize 0 starts a fresh download: UpdateReceiving is
                                // raised on the thread pool and any old Download.tmp is deleted.
                                if (dataState.receivedSize == 0)
                                {
                                    ThreadHelper.PutInThreadPool(OnUpdateReceivingThread, "OnUpdateReceivingThread");
                                    try
                                    {
                                        CompactLogManager.Logger.Debug("receivedSize 0 => delete Download.tmp");
                                        File.Delete(Path.Combine(_FLASH_DIR, "Download.tmp"));
                                    }
                                    catch { }
                                }
                                else
                                {
                                    FileInfo fi = new FileInfo(Path.Combine(_FLASH_DIR, "Download.tmp"));

                                    // A nonzero receivedSize must equal the existing file length;
                                    // a mismatch deletes the file and aborts this reply.
                                    if (fi.Exists && fi.Length != dataState.receivedSize)
                                    {
                                        try
                                        {
                                            CompactLogManager.Logger.Debug("length != receivedSize => delete Download.tmp");
                                            File.Delete(Path.Combine(_FLASH_DIR, "Download.tmp"));
                                        }
                                        catch { }

                                        throw new System.ApplicationException("Receive UPDATE - Wrong receivedSize");
                                    }
                                }

                                // One append stream is shared statically across reads and
                                // instances until RequestBytes closes and clears it; new content
                                // lands after the receivedSize bytes already in the file.
                                if (DataStateObject.updateFileStream == null)
                                {
                                    DataStateObject.updateFileStream = new
                                        FileStream(
                                        Path.Combine(_FLASH_DIR, "Download.tmp"),
                                        FileMode.Append,
                                        FileAccess.Write);
                                }

                                dataState.ms = DataStateObject.updateFileStream;
                            }
                            else
                            {
                                throw new System.ApplicationException("Receive UPDATE - Wrong toReceive Size");
                            }
                            // Update content starts after the 14 header bytes.
                            iHeader = lRequiredBytesHeader + 4;
                            updateHeaderDone = true;

                            #endregion
                        }
                    }

                    if (!updateHeaderDone)
                    {
                        if (!dataState.ms.GetType().IsSubclassOf(typeof(MemoryStream)))
                        {
                            dataState.ms = new MemoryStream();
                        }
                        iHeader = lRequiredBytesHeader;
                    }
                }
                else
                {
                    throw new System.ApplicationException("Header not yet totally received: not managed!!!");
                }
            }


            // An appended update file already held receivedSize bytes before this reply, so
            // subtracting them makes currentLength count only this reply's content. Example: file
            // of 1000 bytes, receivedSize 1000, gives currentLength 0.
            int currentLength = (int)dataState.ms.Length - dataState.receivedSize;

            int bytesRemaining = dataState.toReceive - currentLength;

            // Bytes past toReceive belong to the next reply. Example: toReceive 100, 54 stored,
            // then an 80-byte read with no header gives bytesRemaining 46, so only 46 are written.
            int localBytesRead = dataState.bytesRead - iHeader;
            if (localBytesRead > bytesRemaining)
            {
                // If we read too much bytes, it was because we already received a second bytes array : trace width Case 1 & 2
                localBytesRead = bytesRemaining;
            }

            dataState.ms.Write(dataState.buffer, iHeader, localBytesRead);
            dataState.ms.Flush();


            // Uses the unclamped count, so a surplus still counts as reaching toReceive; in the
            // example 54 + 80 = 134 ≥ 100.
            int currentLength2 = currentLength + dataState.bytesRead - iHeader;

            if (currentLength2 >= dataState.toReceive)
            {
                CompactLogManager.Logger.Debug("Rec" + commentRec + " : " + dataState.toReceive);

                // all bytes are there in ms stream
                int bytesRemaining2 = dataState.bytesRead - iHeader - localBytesRead;
                // Continuing the example, 80 − 0 − 46 = 34 surplus bytes are copied from buffer
                // offset 46 into this 4096-byte array. They start the next reply and must contain
                // its full header.
                byte[] otherBytes = new byte[4096];
                if (bytesRemaining2 > 0) // if next packet data was tacked on here
                {
                    CompactLogManager.Logger.Debug((bytesRemaining2) + " next bytes received");

                    for (int i = 0; i < bytesRemaining2; i++)
                    {
                        otherBytes[i] = dataState.buffer[i + bytesRead - bytesRemaining2];
                    }
                }
                // Inform other threads of a received bytes array
                // If class is inherited, the request was page poll : don't use the thread poll
                if (dataState.isPollAnswer)
                {
                    // Poll answers are handed back through the shared _state with mustContinue
                    // cleared instead of raising an event; other replies go to the thread pool for
                    // deserialization.
                    _state = dataState;
                    _state.mustContinue = false;
                }
                else
                {
                    CompactThreadHandler.ThreadHelper.PutInThreadPool(OnReceivedBytesFromServerThread, new object[] { dataState }, "OnReceivedBytesFromServerThread");
                }

                #region Other bytes

                // Surplus bytes are processed recursively with a new state swapped into ar, which
                // must be a DummyAsyncResult because of the cast. Without surplus, reading
                // restarts on ar.
                if (bytesRemaining2 > 0)
                {
                    DataStateObject tempState = new DataStateObject();
                    tempState.workSocket = handler;
                    tempState.buffer = otherBytes;

                    ((DummyAsyncResult)ar).AsyncState = tempState;
                    DoReadCallbackWork(tempState, handler, bytesRemaining2, ar);
                    return;
                }
                else
                {
                    RestartReadingBytes(ar);
                    return;
                }

                #endregion
            }

            // Reply still incomplete: log progress and keep reading into the same state.
            CompactLogManager.Logger.Debug("Rec" + commentRec + " : " + currentLength2);
            // continue read
            ContinueReadingBytes(dataState);
        }

        protected override void OnReceivedBytes(StateObject st)
        {
            // Reads are processed in ReadCallback, so this base hook throws if it is ever called.
            throw new ApplicationException("DataClientBase - OnReceivedBytes not implemented. Readcallback is used instead.");
        }

        public override int GetBytesAvailableForSend()
        {
            // Fixed 536-byte answer; ClearBytesAvailableForSend and CheckBytesSentAndReceived do
            // nothing here.
            return 536;
        }

        public override void ClearBytesAvailableForSend()
        {
        }

        public override int GetReceiveBytesTimeout()
        {
            // -1 marks no configured timeout and falls back to 300, in whatever unit the base
            // class applies.
            if (_receiveBytesTimeout != -1)
            {
                return _receiveBytesTimeout;
            }
            else
            {
                return _defaultReceiveBytesTimeout;
            }
        }

        public override void CheckBytesSentAndReceived(int sent)
        {
        }

        public override bool IsReceiveValid()
        {
            // True only when the latest _dataState announced a positive content length.
            return (_dataState.toReceive > 0);
        }

        #region ReceivedBytesFromServer Event

        // Threads management

        private void OnReceivedBytesFromServerThread(Object o)
        {
            // Thread-pool entry point: the state arrives as element 0 of an object[].
            DataStateObject ds = (DataStateObject)((object[])o)[0];
            OnReceivedBytesFromServer(ds);
        }

        // Deserialize

        private void OnReceivedBytesFromServer(DataStateObject dataState)
        {
            try
            {
                byte command = dataState.command;
                // An empty stream yields null data; otherwise the stream must be a MemoryStream,
                // and it is inflated and deserialized. Update replies never come here, since they
                // are poll answers and skip the thread-pool path.
                object data = (dataState.ms.Length == 0 ? null : Serializer.Deserialize(new MemoryStream(Zipper.DeCompressBytes(((MemoryStream)dataState.ms).ToArray()))));

                OnReceivedBytesFromServerEvent(command, data);
            }
            catch (ICSharpCode.SharpZipLib.SharpZipBaseException ex)
            {
                // Zip errors are sorted by message text. Checksum errors are logged with the
                // sender's address, unknown-method errors are dropped with throttled logging, and
                // any other zip error propagates out of this method instead of reaching the
                // general clause below.
                if (ex.ToString().IndexOf("Header checksum illegal") != -1)
                {
                    string fromAddress = string.Empty;
                    try
                    {
                        // Any failure looking up the remote endpoint leaves the address empty.
                        if (dataState != null)
                        {
                            fromAddress = dataState.workSocket.RemoteEndPoint.ToString();
                        }
                    }
                    catch
                    {
                    }
                    CompactLogManager.Logger.Error("DataClientBase - OnReceivedBytesFromServer() ERROR : SharpZipBaseException : Header checksum illegal in CompactZipper (bytes from '" + fromAddress + "')");
                }
                else if (ex.ToString().IndexOf("Compression Method unknown") != -1)
                {
                    // Manage duplicates compression headers => ignore bytes received
                    if ((_compressionUnknownCounter++ % (DataClientBase._compressionUnknownLogEvery - 1)) == 0)
                    {
                        // Post-increment tests the old count modulo 49, so the 1st, 50th, 99th
                        // occurrence and so on are logged, each reporting the new count.
                        CompactLogManager.Logger.Error("DataClientBase - OnReceivedBytesFromServer() ERROR : Compression Method unknown (" + _compressionUnknownCounter + " time(s))");
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                // Other failures, including a failed MemoryStream cast or an exception from a
                // handler, are logged and not rethrown.
                CompactLogManager.Logger.Error("DataClientBase - OnReceivedBytesFromServer() ERROR : " + ex.ToString());
            }
        }

        // Notification

        public event ReceivedBytesFromServerEventHandler ReceivedBytesFromServerNotifier;

        private void OnReceivedBytesFromServerEvent(byte command, object data)
        {
            if (ReceivedBytesFromServerNotifier != null)
            {
                // Handlers run on the thread-pool thread that deserialized the reply.
                ReceivedBytesFromServerNotifier(command, data);
            }
        }

        #endregion

        #region UpdateReceiving Event

        /// <summary>
        /// Thread-pool entry point; the parameter is ignored.
        /// </summary>
        private void OnUpdateReceivingThread(Object parameters)
        {
            this.OnUpdateReceiving();
        }

        public event UpdateReceivingEventHandler UpdateReceivingNotifier;

        /// <summary>
        /// Raised when a fresh update download begins (receivedSize 0); virtual so subclasses can
        /// replace or extend the notification.
        /// </summary>
        protected virtual void OnUpdateReceiving()
        {
            if (UpdateReceivingNotifier != null)
            {
                UpdateReceivingNotifier();
            }
        }

        #endregion
    }

    #region DummyAsyncResult for DataClient

    /// <summary>
    /// IAsyncResult that reports immediate completion and lets its state be replaced;
    /// DoReadCallbackWork swaps a new state into it before processing surplus bytes.
    /// </summary>
    public class DummyAsyncResult : IAsyncResult
    {
        object _state = null;
        public DummyAsyncResult(object state)
        {
            _state = state;
        }

        public object AsyncState
        {
            get
            {
                return _state;
            }
            // Setter beyond the IAsyncResult contract, needed for that state swap.
            set
            {
                _state = value;
            }
        }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get
            {
                // There is no wait handle, so callers must not wait on this result.
                throw new System.NotImplementedException();
            }
        }

        public bool CompletedSynchronously
        {
            get
            {
                return true;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return true;
            }
        }
    }

    #endregion

    #region CustomException

    /// <summary>
    /// The message is prefixed with a line break so it starts on its own line when logged.
    /// </summary>
    public class CustomSocketException : Exception
    {
        public CustomSocketException()
            : base()
        { }

        public CustomSocketException(string message)
            : base("\r\n" + message)
        { }
    }

    #endregion
}
