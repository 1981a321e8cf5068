using System;
using System.Collections;
using CompactDataTransfer;

namespace CompactConnectionManager
{
    /// <summary>
    /// Tools methods needed by ConnectionManager
    /// </summary>
    public class CMTools
    {
        /// <summary>
        /// Mark a TREATED message received as a response
        /// Modify content for splitted msg
        /// </summary>
        /// <param name="m">The sent message</param>
        /// <param name="resp">The list of response messages</param>
        /// <param name="msgsToSend">List of the messages to send in CM internal</param>
        /// <returns>True if a response marked</returns>
        public static bool ManageTreatedSplittedMsg(DataMessage m, DataMessageList resp, DataMessageList msgsToSend)
        {
            // Returns true only when some response shares the guid of m; if none does, the queue
            // is left untouched and false is returned.
            bool result = false;
            foreach (DataMessage r in resp)
            {
                // The response takes the group and subgroup of the sent message, so a private
                // reply reaches whoever sent the request.
                if (r.HasSameGuid(m))							// Same guid
                {
                    r.Group = m.Group;							// Set private as in answered msg
                    r.SubGroupCode = m.SubGroupCode;			// Same subgroup than first sent
                    r.SubGroupName = m.SubGroupName;
                    // Locked in case new sent msg added in same time (sendCMD)
                    lock (msgsToSend.SyncRoot)
                    {
                        // A value of zero means the whole content went out, so the message leaves
                        // the queue; otherwise the unsent tail is kept for the next send.
                        if (m.RemainingBytes == 0)
                        {
                            msgsToSend.Remove(m);				// Delete message in list
                        }
                        else
                        {
                            // Take remaining bytes of message content
                            byte[] temp = (byte[])m.Content;
                            // The tail starts at SentBytes, so SentBytes plus RemainingBytes must
                            // not exceed the content length. Example: content of 10 bytes with
                            // SentBytes 4 and RemainingBytes 6 keeps bytes 4 to 9.
                            byte[] newCont = new Byte[m.RemainingBytes];
                            for (int i = 0; i < m.RemainingBytes; i++)
                            {
                                newCont[i] = (byte)temp[i + m.SentBytes];
                            }
                            // The guid changes before the content, so the next response to the
                            // remaining part can be matched by its own guid, not taken as a reply
                            // to this part.
                            msgsToSend.ChangeGuid(m);			// Change guid, new get new id
                            msgsToSend.ChangeContent(m, newCont);	// Changed content
                        }
                        result = true;
                        // Only the first response with a matching guid is marked; later responses
                        // with the same guid stay unchanged.
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mark a message as TREATED
        /// </summary>
        /// <param name="m">The sent message</param>
        /// <param name="resp">The list of response messages</param>
        /// <param name="msgsToSend">List of the messages to send in CM internal</param>
        /// <returns>True if the message was removed</returns>
        public static bool ManageTreatedMsg(DataMessage m, DataMessageList resp, DataMessageList msgsToSend)
        {
            // A non-public message stays queued until a response with its guid arrives; a public
            // message is removed at once, with or without a reply.
            bool result = false;
            // Someone is waiting this response
            if (m.Group != DataMessage.DataMessageGroup.DEFAULT)
            {
                foreach (DataMessage r in resp)
                {
                    if (r.HasSameGuid(m))
                    {
                        r.Group = m.Group;					// Set private as in answered msg
                        r.SubGroupCode = m.SubGroupCode;	// Same subgroup than first sent
                        r.SubGroupName = m.SubGroupName;
                        lock (msgsToSend.SyncRoot)
                        {
                            msgsToSend.Remove(m);
                            result = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                lock (msgsToSend.SyncRoot)
                {
                    msgsToSend.Remove(m);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The first message is the version info, use generic message category "VERINFO"
        /// </summary>
        /// <param name="versionInfoMsgCategory"></param>
        /// <param name="msgList"></param>
        /// <returns></returns>
        public static bool FirstMessageIsVersionInfo(String versionInfoMsgCategory, DataMessageList msgList)
        {
            // Count is checked first, so an empty list gives false without asking for its first
            // message.
            return msgList.Count > 0 && msgList.FirstMessageIs(versionInfoMsgCategory);
        }

        /// <summary>
        ///  Return true if message list contains one of categories in parameters
        /// </summary>
        /// <param name="categoriesStr">Categories to look for</param>
        /// <param name="msgList"></param>
        /// <returns></returns>
        public static bool RemainMessages(String[] categoriesStr, DataMessageList msgList)
        {
            // An empty category array or an empty list gives false.
            bool remainMsg = false;

            ArrayList categories = new ArrayList();
            foreach (String s in categoriesStr)
                categories.Add(s);

            // The lock keeps the list from changing while it is enumerated, since messages can be
            // added from another thread.
            lock (msgList.SyncRoot)
            {
                foreach (DataMessage m in msgList)
                    if (categories.Contains(m.Category.Name))
                    {
                        remainMsg = true;
                        break;
                    }
            }
            return remainMsg;
        }

        /// <summary>
        /// Return number of message in message list
        /// </summary>
        /// <param name="categoriesStr">Categories to look for</param>
        /// <param name="msgList"></param>
        /// <returns></returns>
        public static int RemainingNbMessages(String[] categoriesStr, DataMessageList msgList)
        {
            // Every match is counted, so duplicate categories in the array do not count a message
            // twice.
            int nbRemainMsg = 0;

            ArrayList categories = new ArrayList();
            foreach (String s in categoriesStr)
                categories.Add(s);

            lock (msgList.SyncRoot)
            {
                foreach (DataMessage m in msgList)
                    if (categories.Contains(m.Category.Name))
                    {
                        nbRemainMsg++;
                    }
            }
            return nbRemainMsg;
        }

        public static String DbbPhoneStatusToString(ConnectionMgr.DbbPhoneStatus dbbPhoneStatus)
        {
            // Any status not listed below, including new ones, is shown as NONE.
            String result = "NONE";
            switch (dbbPhoneStatus)
            {
                case ConnectionMgr.DbbPhoneStatus.CALLING:
                    result = "CALLING";
                    break;
                case ConnectionMgr.DbbPhoneStatus.IN_CALL:
                    result = "IN_CALL";
                    break;
                case ConnectionMgr.DbbPhoneStatus.RECEIVING:
                    result = "RECEIVING";
                    break;
            }
            return result;
        }
    }
}
