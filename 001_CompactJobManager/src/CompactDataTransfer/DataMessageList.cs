using System;
using System.Collections.Generic;
using System.Linq;
using CompactPersistenceManager;

namespace CompactDataTransfer
{
    // creates Add, Clear, Insert, Remove, RemoveAt and removes Clone
    // creates : GetEnumerator. 

    public class DataMessageList
    {
        private EventArrayList _eal;
        private List<DataMessage> _list;
        // we can handle the sync object of the eventArrayList when _persist is true
        private bool _persist = true;
        private object _syncRoot = new object();

        public DataMessageList(string key) 
        {
            _eal = new EventArrayList(key);
        }
        public DataMessageList(string key, bool synchronized)
        {
            _eal = new EventArrayList(key, synchronized);
        }
        public DataMessageList(EventArrayList eal)
        {
            _eal = eal; // may be null
        }
        public DataMessageList() 
        {
            _persist = false;
            _list = new List<DataMessage>();
        }

        public DataMessageList(ICollection<DataMessage> c)
        {
            _persist = false;
            _list = new List<DataMessage>(c);
        }
        /// <summary>
        /// 'clone'
        /// </summary>
        /// <param name="list"></param>
        public DataMessageList(DataMessageList list) 
        {
            _persist = false;
            _list = new List<DataMessage>();
            foreach (DataMessage dm in  list)
            {
                _list.Add(dm);
            }
        }
        
        public bool IsPersisted
        {
            get { return _persist; }
        }
        public string Key
        {
            get
            {
                if (_persist)
                    return _eal.Key;
                else
                    throw new ApplicationException("CompactDataTransfer - DataMessageList - This list is not _persisted!!! There is no key.");
            }
        }
        public List<DataMessage> List
        {
            // In persisted mode every read builds a fresh list of DataMessage from the object
            // tables, so edits to the returned items or list never reach storage unless written
            // back through Update. In memory mode the live list is returned.
            get 
            {
                if (_persist)
                {
                    List<DataMessage> dmList = new List<DataMessage>();
                    lock (SyncRoot)
                    {
                        foreach (object[] dmotable in _eal.List)
                        {
                            dmList.Add(DataMessage.ObjectTableToDataMessage(dmotable));
                        }
                    }
                    return dmList;
                }
                else
                    return _list;
            }
        }

        public EventArrayList EventArrayList
        {
            get
            {
                if (_persist)
                    return _eal;
                else
                    throw new ApplicationException("CompactDataTransfer - DataMessageList - This list is not _persisted!!! There is no eventArrayList.");
            }
        }

        public int Count
        {
            get
            {
                if (_persist)
                    return _eal.Count;
                else
                    return _list.Count;
            }
        }
        public object SyncRoot
        {
            get 
            {
                if (_persist)
                    return _eal.SyncRoot;
                else
                    return _syncRoot;
            }
        }
       
        // Get : return => type of the item in the after this method!
        public DataMessage GetItem(int index)
        {

            if (_persist)
            {
                lock (SyncRoot)
                {
                    return DataMessage.ObjectTableToDataMessage((object[])_eal.GetItem(index));
                }
            }
            else
                return _list[index];
        }

       

        public int Add(DataMessage item)
        {
            // Both branches run under the lock so the add and the index lookup in memory mode see
            // the same list.
            lock (SyncRoot)
            {
                if (_persist)
                {
                    return _eal.Add(item.ToObjectTable()); // std : index where the message has been added
                }
                else
                {
                    List.Add(item);
                    return GetIndex(item);
                }
            }
        }

        public void Insert(int index, DataMessage item)
        {
            lock (SyncRoot)
            {
                if (_persist)
                    _eal.Insert(index, item.ToObjectTable());
                else
                    _list.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (SyncRoot)
            {
                if (_persist)
                    _eal.RemoveAt(index);
                else
                    _list.RemoveAt(index);
            }
        }
        public void Clear()
        {
            lock (SyncRoot)
            {
                if (_persist)
                    _eal.Clear(); // the clear method of the eventArrayList is not dangerous because the synchronization is set from the beginning.
                else
                    _list.Clear();
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // the foreach pattern just works !!!
            return List.GetEnumerator();
        }



        /// <summary>
        /// Looks the item up by GUID, not by reference; if nothing matches, nothing is removed.
        /// </summary>
        public void Remove(DataMessage item)
        {
            // this method works also when item is null
            int index = GetIndex(item);
            if (index > -1)
            {
                RemoveAt(index);
            }
        }

        public bool Contains(DataMessage item)
        {
            if (GetIndex(item) > -1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Walks the snapshot from List; stops at the first message of the group.
        /// </summary>
        public bool ContainsGroup(DataMessage.DataMessageGroup group)
        {
            return ContainsGroup(group, List);
        }
        public bool ContainsGroup(DataMessage.DataMessageGroup group, List<DataMessage> list)
        {
            bool bln = false;

            // lock, lock, lock!!! WE MUST LOCK THIS ACCESS BECAUSE THE CONTENT OF THE LIST IS NOT A COPY OF THIS OBJECT, BUT A NEW LIST OF DM WE HAVE TO FILL...
            lock (SyncRoot)
            {
                foreach (DataMessage dm in list)
                {
                    if (dm.Group == group)
                    {
                        bln = true;
                        break;
                    }
                }
            }
            return bln;
        }
        public List<DataMessage> Clone(List<DataMessage> list)
        {
            List<DataMessage> l = new List<DataMessage>();

            // lock, lock, lock!!! WE MUST LOCK THIS ACCESS BECAUSE THE CONTENT OF THE LIST IS NOT A COPY OF THIS OBJECT, BUT A NEW LIST OF DM WE HAVE TO FILL...
            lock (SyncRoot)
            {
                foreach (DataMessage dm in list)
                {
                    DataMessage newDm = new DataMessage();
                    dm.CopyTo(newDm); // we only want to copy a container (we don't want the same serized ouput stream!!!)...
                    l.Add(newDm);
                }
            }
            return l;
        }
        /// <summary>
        /// For a persisted list, List already builds new objects, so no extra copy is made; in
        /// memory, messages are copied into new containers.
        /// </summary>
        public List<DataMessage> Clone()
        {
            if (_persist)
                return List;
            else
                return Clone(List);
        }


        // The 'update' is not a very safe action with a Eventarraylist (but maybe whith a 'strong' access to the object[])
        // But the 'strong' mode cannot be use without risk : it is very easy to crash because of a bad use of this method...
        // So this method is 'private' (DataMessageList are updates only in this class)
        private void Update(int index, DataMessage item)
        {
            if (index < 0)
            {
                throw new ApplicationException("CompactDataTransfer - DataMessageList - Index must be a positive integer.");
                
            }
            lock (SyncRoot)
            {
                if (_persist)
                    _eal.Update(index, item.ToObjectTable()); // protect with .SyncRoot, .Lock()
                else
                    _list[index] = item;
            }
        }

        // cannot see through the serializable container...
        private int GetIndex(DataMessage item, List<DataMessage> list)
        {
            // Matching is by GUID only; returns -1 when no message matches.
            int intIndex = -1;
            int intPos = 0;
            
            lock (SyncRoot)
            {
                foreach (DataMessage dm in list)
                {
                    if (dm.HasSameGuid(item))
                    {
                        intIndex = intPos;
                        break;
                    }
                    intPos++;
                }
            }
            return intIndex;
        }
        private int GetIndex(DataMessage dm)
        {
            return GetIndex(dm, List);
        }


        /// <summary>
        /// This method allows the persistance manager to send the DataMessage of type DBSYNCHRO to the Internet
        /// by setting the toSync property of these DataMessage to true.
        /// </summary>
        /// <param name="synchroName">If you want to send only certain messages, you set the synchroName in order to identify the messages to update...</param>
        public void SetToSync(string synchroName)
        {
            SetToSync (synchroName, List);
        }

        /// <summary>
        /// Empty synchroName selects every DBSYNCHRO message. Only messages not yet flagged are
        /// rewritten, so calling twice costs no extra writes.
        /// </summary>
        private void SetToSync(string synchroName, List<DataMessage> list)
        {
            int intPos = 0;

            lock (SyncRoot)
            {
                foreach (DataMessage dm in new List<DataMessage>(list))
                {
                    if (dm.Group == DataMessage.DataMessageGroup.DBSYNCHRO)
                    {
                        if (synchroName == string.Empty || dm.SubGroupName == synchroName)
                        {
                            if (dm.ToSync == false)
                            {
                                dm.ToSync = true;
                                Update(intPos, dm);
                            }
                        }
                        
                    }
                    intPos++;
                }
            }
        }

        /// <summary>
        /// Not very dangerous, because the 'content' is not identified by the guid.
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="content"></param>
        public void ChangeContent(DataMessage dm, object content)
        {
            // The index is found before the content changes; the GUID is unaffected, so the lookup
            // stays valid.
            int index = GetIndex(dm);
            if (index < 0)
            {
                throw new ApplicationException("CompactDataTransfer - DataMessageList - ChangeContent : This message was not found in the list => impossible to update its 'content'.");
            }
            dm.Content = content;
            Update(index, dm);
        }
        public void SetSentBytes(DataMessage dm, int sentBytes)
        {
            int index = GetIndex(dm);
            if (index < 0)
            {
                throw new ApplicationException("CompactDataTransfer - DataMessageList - SetSentBytes : This message was not found in the list => impossible to update its 'sentBytes'.");
            }
            dm.SentBytes = sentBytes;
            Update(index, dm);
        }
        public void SetRemainingBytes(DataMessage dm, int remainingBytes)
        {
            int index = GetIndex(dm);
            if (index < 0)
            {
                throw new ApplicationException("CompactDataTransfer - DataMessageList - SetRemainingBytes : This message was not found in the list => impossible to update its 'remainingBytes'.");
            }
            dm.RemainingBytes = remainingBytes;
            Update(index, dm);
        }

        /// <summary>
        /// This method changes the guid of a DataMessage located in a DataMessageList. 
        /// Careful : no granted if the list is a clone of a persisted list...
        /// For sync is sending to internet, you can update the visible guid of a DataMessage but in this case, the DM are not 'the same'
        /// You should only have to use this method for a serialized list..
        /// </summary>
        /// <param name="dm"></param>
        public void ChangeGuid(DataMessage dm)
        {
            int index = GetIndex(dm);
            if (index < 0)
            {
                throw new ApplicationException("CompactDataTransfer - DataMessageList - ChangeGuid : This message was not found in the list => impossible to update its 'guid'.");
            }
            dm.GetNewGuid();
            Update(index, dm);
        }

        public void RemoveAllDbSynchroMsg() 
        {
            // during the synchronization export, we remove '*' categoryName in the synchroName category
            RemoveDbSynchroMsg(string.Empty, string.Empty);
        }
        /// <summary>
        /// This method allows to anihilate all the 'DBSynchronization' messages of the current sync data message list to avoid the transmission of old DBSynchronization datas.
        /// This is a default method with default parameters : remove the 'GetAllModifiedDataSinceThisLastSync'. 
        /// </summary>
        /// <param name="synchroName">You can identify the 'synchro' name to remove only a certain type of DBSYnchroMsg before exporting them again</param>
        /// <param name="categoryName">You can identify the 'category' name to remove only a certain type of DBSYnchroMsg before exporting them again</param>
        public void RemoveDbSynchroMsg(string synchroName, string categoryName)
        {
            RemoveDbSynchroMsg(synchroName, categoryName, List);
        }
        /// <summary>
        /// Empty strings act as wildcards for both filters, so ("", "") removes every DBSYNCHRO
        /// message.
        /// </summary>
        private void RemoveDbSynchroMsg(string synchroName, string categoryName, List<DataMessage> list) 
        {
            // and also the subgroup name in 'serialized'mode
            // in internet mode, we don't remove anything : the file is removed on each receive with ListAllDataMessageFromUrl / DeleteDataMessageFromUrl /
            // see SyncMethod for Data Download from Internet...
            lock (SyncRoot)
            {
                // Walks backwards so RemoveAt does not shift the indexes still to be visited.
                // Items are read with GetItem rather than from list, so each check uses the
                // current stored entry.
                for (int i = list.Count-1; i >-1; i--)
                {
                    DataMessage dm = GetItem(i);
                    if (dm.Group == DataMessage.DataMessageGroup.DBSYNCHRO)
                    {
                        if (synchroName == string.Empty || dm.SubGroupName == synchroName)
                        {
                            if (categoryName == string.Empty || dm.CategoryName == categoryName)
                            {
                                RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }

        public bool FirstMessageIs (string categoryName)
        {
            return MessageAtIndexIs(0, categoryName);
        }

        /// <summary>
        /// Returns false instead of throwing when the index is past the end; a negative index is
        /// not guarded and reaches GetItem.
        /// </summary>
        public bool MessageAtIndexIs (int index, string categoryName)
        {
            bool bln = false;

            if (Count > index)
            {
                bln = GetItem(index).CategoryName == categoryName; // should be only 0 : the first message ... test with 'Login; categroy name'
            }
            return bln;
        }
    }
}
