/*
 * Keeps the client-side state of each named synchronization (name, one-byte code, sync id, change
 * id, enabled flag and group) and decodes the server's synchronization replies.
 * SynchroClientStatusList stores entries in one of two ways: as seven-element object rows in an
 * EventArrayList, or as objects in a plain list. In the EventArrayList mode every read decodes
 * fresh copies, so each mutating method ends by writing the entry back through Update.
 * SynchroClientStatusExtendedList wraps entries with a request flag and arguments, merges a status
 * list into itself by name, and flattens the enabled entries into tables for the server.
 * SynchroResult and SynchroResultElement unpack a nested object-array reply into per-object lists
 * of inserted, updated and deleted ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLog;
using CompactPersistenceManager;
using CompactUtilities;



namespace CompactSynchroManagerClient
{
    /// <summary>
    /// Holds one synchronization entry. Both codes start at Utility.UNDEFINED_BYTE, which the list
    /// code treats as "no code assigned yet", as happens for rows decoded from the shorter layouts.
    /// </summary>
    public class SynchroClientStatus
    {
        #region fields

        /// <summary>
        /// Both ids start at 0, the same values Reset writes back.
        /// </summary>
        private int _syncId;
        private int _changeId;
        private byte _syncCode = Utility.UNDEFINED_BYTE;
        private string _syncName = String.Empty;
        /// <summary>
        /// Defaults to true, so entries made with the short constructor or decoded from
        /// three-element rows are enabled.
        /// </summary>
        private bool _enabled = true;
        private byte _syncGroupCode = Utility.UNDEFINED_BYTE;
        private string _syncGroupName = String.Empty;

        #endregion
        #region constructors

        /// <summary>
        /// Skips all validation. Clone and ObjectTableToSynchroClientStatus rely on this to build
        /// instances whose codes may still be undefined.
        /// </summary>
        public SynchroClientStatus() {}

        /// <summary>
        /// Short form for configuring a new entry: both ids start at 0 and the entry is enabled.
        /// </summary>
        public SynchroClientStatus(string syncName, byte syncCode, string syncGroupName, byte syncGroupCode) :
            this(syncName, syncCode, 0, 0, true, syncGroupName, syncGroupCode) {
        }

        /// <summary>
        /// Throws ApplicationException when the name is empty or the code equals UNDEFINED_BYTE,
        /// and does the same for the group pair. Every instance built through here must pass both
        /// checks, including the replacements made by SetSyncId through IncChangeId and the copies
        /// made by the extended class.
        /// </summary>
        public SynchroClientStatus(string syncName, byte syncCode, int syncId, int changeId, bool enabled, string syncGroupName, byte syncGroupCode) {
            if(syncName == String.Empty || syncCode == Utility.UNDEFINED_BYTE) {
                throw new ApplicationException("CompactSynchroManagerClient - SynchroClientStatus - CONSTRUCTOR : You must specify the 'syncCode' and the 'syncName'");
            }
            if(syncGroupName == String.Empty || syncGroupCode == Utility.UNDEFINED_BYTE) {
                throw new ApplicationException("CompactSynchroManagerClient - SynchroClientStatus - CONSTRUCTOR : You must specify the 'syncGroupCode' and the 'syncGroupName'");
            }
            _syncCode = syncCode;
            _syncName = syncName;
            _syncId = syncId;
            _changeId = changeId;
            _enabled = enabled;
            _syncGroupCode = syncGroupCode;
            _syncGroupName = syncGroupName;
        }

        #endregion

        #region public properties

        public byte SyncCode {
            get {
                return _syncCode;
            } set {
                _syncCode = value;
            }
        }

        public string SyncName {
            get {
                return _syncName;
            } set {
                _syncName = value;
            }
        }

        public int SyncId {
            get {
                return _syncId;
            } set {
                _syncId = value;
            }
        }

        public int ChangeId {
            get {
                return _changeId;
            } set {
                _changeId = value;
            }
        }

        public bool Enabled {
            get {
                return _enabled;
            } set {
                _enabled = value;
            }
        }

        public byte SyncGroupCode {
            get {
                return _syncGroupCode;
            } set {
                _syncGroupCode = value;
            }
        }

        public string SyncGroupName {
            get {
                return _syncGroupName;
            } set {
                _syncGroupName = value;
            }
        }

        #endregion
        #region public methods

        /// <summary>
        /// Copies field by field through the unvalidated constructor, so an instance with undefined
        /// codes can still be cloned. All fields are values or immutable strings, so the copy
        /// shares no mutable state with the original.
        /// </summary>
        public SynchroClientStatus Clone()
        {
            return new SynchroClientStatus(){
                SyncCode = _syncCode, 
                SyncName = _syncName, 
                SyncId = _syncId,
                ChangeId = _changeId,
                Enabled = _enabled,
                SyncGroupCode = _syncGroupCode,
                SyncGroupName = _syncGroupName
            };
        }

        /// <summary>
        /// Builds a seven-element row in the fixed order code, name, syncId, changeId, enabled,
        /// group code, group name. This is the shape stored in the EventArrayList, and
        /// ObjectTableToSynchroClientStatus reads the same positions for length 7, so any change to
        /// the order here must be matched there.
        /// </summary>
        public object[] ToObjectTable()
        {
            return new object[]{
                _syncCode, 
                _syncName, 
                _syncId, 
                _changeId,
                _enabled,
                _syncGroupCode,
                _syncGroupName
            };
        }

        /// <summary>
        /// Decodes a row by its length. Up to five elements is the older layout with no code:
        /// [name, syncId, changeId] or [name, syncId, changeId, enabled, groupName]. Seven elements
        /// is the ToObjectTable layout. Any other length returns an instance left at its defaults.
        /// The casts unbox, so each slot must hold exactly the expected type; for example, a boxed
        /// long in the syncId slot throws InvalidCastException.
        /// </summary>
        public static SynchroClientStatus ObjectTableToSynchroClientStatus(object[] synchroClientStatusObjectTable)
        {
            SynchroClientStatus synchroClientStatus = new SynchroClientStatus();
            if(synchroClientStatusObjectTable.Length <= 5) {
                // old version, syncGroup not known
                synchroClientStatus._syncCode = Utility.UNDEFINED_BYTE;
                synchroClientStatus._syncName = (string)synchroClientStatusObjectTable[0];
                synchroClientStatus._syncId = (int)synchroClientStatusObjectTable[1];
                synchroClientStatus._changeId = (int)synchroClientStatusObjectTable[2];
                // A three-element row carries no enabled flag, so the entry is treated as enabled
                // and its group is left unknown.
                if(synchroClientStatusObjectTable.Length == 3) {
                    synchroClientStatus._enabled = true;
                    synchroClientStatus._syncGroupCode = Utility.UNDEFINED_BYTE;
                    synchroClientStatus._syncGroupName = String.Empty;
                } else {
                    // The five-element form knows the group name but not its code, so both codes
                    // stay undefined until Add adopts the configured ones.
                    synchroClientStatus._enabled = (bool)synchroClientStatusObjectTable[3];
                    synchroClientStatus._syncGroupCode = Utility.UNDEFINED_BYTE;
                    synchroClientStatus._syncGroupName = (string)synchroClientStatusObjectTable[4];
                }
            } else if(synchroClientStatusObjectTable.Length == 7) {
                // new version, taking care of syncGroup
                synchroClientStatus._syncCode = (byte)synchroClientStatusObjectTable[0];
                synchroClientStatus._syncName = (string)synchroClientStatusObjectTable[1];
                synchroClientStatus._syncId = (int)synchroClientStatusObjectTable[2];
                synchroClientStatus._changeId = (int)synchroClientStatusObjectTable[3];
                synchroClientStatus._enabled = (bool)synchroClientStatusObjectTable[4];
                synchroClientStatus._syncGroupCode = (byte)synchroClientStatusObjectTable[5];
                synchroClientStatus._syncGroupName = (string)synchroClientStatusObjectTable[6];
            }
            return synchroClientStatus;
        }

        #endregion
    }

    /// <summary>
    /// Adds runtime-only state: whether a synchronization was asked for, and its arguments. The
    /// inherited ToObjectTable does not include either, so they are never part of a stored row.
    /// </summary>
    public class SynchroClientStatusExtended : SynchroClientStatus
    {
        #region fields

        private bool _synchronizeAsked;
        /// <summary>
        /// Starts as an empty array rather than null, so ToObjectTableForServer emits four elements
        /// unless Args is explicitly set to null.
        /// </summary>
        private object[] _args = new object[]{};

        #endregion
        #region constructors

        public SynchroClientStatusExtended() {}

        /// <summary>
        /// Goes through the validating base constructor, so the source needs a non-empty name and
        /// defined codes. SynchronizeAsked starts false and Args starts empty.
        /// </summary>
        public SynchroClientStatusExtended(SynchroClientStatus synchroClientStatus) : 
            this(synchroClientStatus.SyncName, 
                 synchroClientStatus.SyncCode,
                 synchroClientStatus.SyncId,
                 synchroClientStatus.ChangeId,
                 synchroClientStatus.Enabled,
                 synchroClientStatus.SyncGroupName,
                 synchroClientStatus.SyncGroupCode)
        {}

        public SynchroClientStatusExtended(string syncName, byte syncCode, int syncId, int changeId, bool enabled, string syncGroupName, byte syncGroupCode) :
            base (syncName, syncCode, syncId, changeId, enabled, syncGroupName, syncGroupCode) {}

        #endregion

        #region public properties

        public bool SynchronizeAsked {
            get {
                return _synchronizeAsked;
            } set {
                _synchronizeAsked = value;
            }
        }

        public object[] Args {
            get {
                return _args;
            } set {
                _args = value;
            }
        }

        #endregion
        #region public methods

        /// <summary>
        /// True only when the entry is enabled and a synchronization has been requested. A disable
        /// merged in through Update blocks synchronization without clearing _synchronizeAsked.
        /// </summary>
        public bool CanSynchronize() {
            return Enabled && _synchronizeAsked;
        }

        /// <summary>
        /// ChangeId is always copied, but only a difference in SyncId or Enabled counts as a
        /// change. Example: local SyncId 5, ChangeId 2, enabled; incoming SyncId 5, ChangeId 9,
        /// enabled. ChangeId becomes 9 and the method returns false. Name, code and group are never
        /// copied.
        /// </summary>
        public bool Update(SynchroClientStatus synchroClientStatus) {
            bool changed = false;
            ChangeId = synchroClientStatus.ChangeId;
            if(SyncId != synchroClientStatus.SyncId || Enabled != synchroClientStatus.Enabled) {
                SyncId = synchroClientStatus.SyncId;
                Enabled = synchroClientStatus.Enabled;
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Check if there has changes in the synchroClientStatus compare to this instance.
        /// Mainly, we check the syncId and the enabled flag.
        /// </summary>
        /// <param name="synchroClientStatus"></param>
        /// <returns></returns>
        public bool CheckChanges(SynchroClientStatus synchroClientStatus) {
            // Makes the same comparison as Update without writing anything, so a difference in
            // ChangeId alone is ignored here as well.
            bool changed = false;
            if(SyncId != synchroClientStatus.SyncId || Enabled != synchroClientStatus.Enabled) {
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Returns true when the lengths match and every incoming element's Equals holds against
        /// the stored element at the same position. For example, {1,"a"} against {1,"a"} is true,
        /// but {1,"a"} against {"a",1} is false.
        /// </summary>
        public bool ArgsEquals(object[] args) {
            bool result = true;
            if(args.Length != _args.Length) {
                result = false;
            } else {
                for(int i=0; i<args.Length;i++) {
                    if(!args[i].Equals(_args[i])) {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Appends " - " after each argument, then trims the last three characters. For example,
        /// {1,"x"} gives "1 - x - ", which becomes "1 - x". No arguments give an empty string.
        /// </summary>
        public string ArgsToString() {
            string tmp = string.Empty;
            foreach(object arg in _args) {
                tmp += arg + " - ";
            }
            if(tmp.Length > 3) return tmp.Remove(tmp.Length -3, 3);
            else return tmp;
        }

        /// <summary>
        /// Builds the compact form sent to the server: [SyncCode, SyncId, SyncGroupCode], plus the
        /// whole args array as a fourth element when Args is not null. Name, ChangeId and Enabled
        /// are not sent.
        /// </summary>
        public object[] ToObjectTableForServer()
        {
            object[] table;
            if(_args == null) {
                table = new object[3];
            } else {
                table = new object[4];
            }
            table[0] = SyncCode;
            table[1] = SyncId;
            table[2] = SyncGroupCode;
            if(_args != null) {
                table[3] = _args;
            }
            return table;
        }

        /// <summary>
        /// Hides the base Clone. Builds the copy from a base clone through the validating copy
        /// constructor, then restores the two extra fields. The args array is shared by reference,
        /// so changing its elements shows in both instances.
        /// </summary>
        public new SynchroClientStatusExtended Clone()
        {
            return new SynchroClientStatusExtended(base.Clone()){
                _synchronizeAsked = _synchronizeAsked,
                _args = _args
            };
        }

        #endregion
    }

    /// <summary>
    /// The methods declared here lock SyncRoot, but inherited members such as Add, Remove and the
    /// indexer are not guarded by it.
    /// </summary>
    public class SynchroClientStatusExtendedList : List<SynchroClientStatusExtended>
    {
        private Object _syncRoot = new Object();

        public SynchroClientStatusExtendedList() : base() {}
        public SynchroClientStatusExtendedList(ICollection<SynchroClientStatusExtended> c) : base(c) {}

        /// <summary>
        /// Returns a private lock object for the methods below. Monitor locks are reentrant, so
        /// Update can call GetItem, which locks again, on the same thread.
        /// </summary>
        public new Object SyncRoot
        {
            get
            {
                return _syncRoot;
            }
        }

        /// <summary>
        /// Merges by SyncName. Known names are updated in place through the entry's Update, unknown
        /// names are appended as new wrappers, and entries missing from the input are kept. Returns
        /// true when anything was added or had its SyncId or Enabled changed. Iterating the
        /// argument uses its GetEnumerator, which in the EventArrayList mode walks freshly decoded
        /// copies.
        /// </summary>
        public bool Update(SynchroClientStatusList synchroClientStatusList) {
            bool changed = false;
            lock(SyncRoot) {
                foreach(SynchroClientStatus synchroClientStatus in synchroClientStatusList) {
                    SynchroClientStatusExtended synchroClientStatusExtended = GetItem(synchroClientStatus.SyncName);
                    if(synchroClientStatusExtended != null) {
                        if(synchroClientStatusExtended.Update(synchroClientStatus)) {
                            changed = true;
                        }
                    } else {
                        Add(new SynchroClientStatusExtended(synchroClientStatus));
                        changed = true;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Check if there has changes in the synchroClientStatusList compare to this instance.
        /// Mainly, we check the syncId and the enabled flag.
        /// </summary>
        /// <param name="synchroClientStatusList"></param>
        /// <returns></returns>
        public bool CheckChanges(SynchroClientStatusList synchroClientStatusList) {
            // Read-only counterpart of Update that stops at the first difference. An input name
            // not present here counts as a change; entries present here but absent from the input
            // do not.
            bool changed = false;
            lock(SyncRoot) {
                foreach(SynchroClientStatus synchroClientStatus in synchroClientStatusList) {
                    SynchroClientStatusExtended synchroClientStatusExtended = GetItem(synchroClientStatus.SyncName);
                    if(synchroClientStatusExtended != null) {
                        if(synchroClientStatusExtended.CheckChanges(synchroClientStatus)) {
                            changed = true;
                            break;
                        }
                    } else {
                        changed = true;
                        break;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Linear search for the first entry with this name; returns null when there is none.
        /// </summary>
        public SynchroClientStatusExtended GetItem(string syncName) {
            SynchroClientStatusExtended synchroClientStatusExtended = null;
            lock(SyncRoot) {
                foreach(SynchroClientStatusExtended tmp in this) {
                    if(tmp.SyncName == syncName) {
                        synchroClientStatusExtended = tmp;
                        break;
                    }
                }
            }
            return synchroClientStatusExtended;
        }

        /// <summary>
        /// Same search by the one-byte code; returns null when there is none.
        /// </summary>
        public SynchroClientStatusExtended GetItem(byte syncCode) {
            SynchroClientStatusExtended synchroClientStatusExtended = null;
            lock(SyncRoot) {
                foreach(SynchroClientStatusExtended tmp in this) {
                    if(tmp.SyncCode == syncCode) {
                        synchroClientStatusExtended = tmp;
                        break;
                    }
                }
            }
            return synchroClientStatusExtended;
        }
        
        /// <summary>
        /// Produces one server table per enabled entry, in list order. Disabled entries are left
        /// out entirely, so the result has fewer rows than the list when any entry is disabled.
        /// </summary>
        public object[] ToObjectTableForServer() {
            ArrayList objectTable = new ArrayList();
            lock(SyncRoot) {
                foreach(SynchroClientStatusExtended synchroClientStatus in this) {
                    if(synchroClientStatus.Enabled) {
                        objectTable.Add(synchroClientStatus.ToObjectTableForServer());
                    }
                }
            }
            return objectTable.ToArray();
        }

        /// <summary>
        /// Builds one tab-indented line per enabled entry. For example, name "Orders", code 65,
        /// SyncId 3, ChangeId 7 and group "Main" give a tab followed by 'Orders - 'A' - 3,7 -
        /// 'Main'. The code is printed as the character with that value.
        /// </summary>
        public string GetStatusForServerLog() {
            string logMessage = string.Empty;
            String crlf = "\r\n";
            lock(SyncRoot) {
                foreach(SynchroClientStatus synchroClientStatus in this) {
                    if(synchroClientStatus.Enabled) {
                        logMessage += 
                            "\t'" + 
                            synchroClientStatus.SyncName + 
                            " - '" + 
                            Convert.ToChar(synchroClientStatus.SyncCode) + 
                            "' - " +
                            synchroClientStatus.SyncId + "," + synchroClientStatus.ChangeId +
                            " - '" +
                            synchroClientStatus.SyncGroupName + "'" +
                            crlf;
                    }
                }
            }
            // Removes only the final separator. With no enabled entries the message stays empty.
            if(logMessage.EndsWith(crlf)) {
                logMessage = logMessage.Remove(logMessage.Length - crlf.Length, crlf.Length);
            }
            return logMessage;
        }
    }

    /// <summary>
    /// Keyed list of SynchroClientStatus with two backing modes chosen by the constructor. When
    /// _persist is true, entries live as seven-element rows in an EventArrayList and locking uses
    /// that list's SyncRoot. When it is false, entries live in a plain list with a private lock.
    /// Add keeps each name paired with a single code.
    /// </summary>
    public class SynchroClientStatusList
    {
        #region fields

        /// <summary>
        /// _eal is used only when _persist is true and _list only when it is false; the unused one
        /// stays null.
        /// </summary>
        private EventArrayList _eal;
        private List<SynchroClientStatus> _list;
        private bool _persist = true;
        private Object _syncRoot = new Object();

        #endregion
        #region constructors

        /// <summary>
        /// Creates an EventArrayList under the given key. This constructor, the one taking a key
        /// and a synchronized flag, and the one taking an EventArrayList all keep _persist true.
        /// </summary>
        public SynchroClientStatusList(string key) {
            _eal = new EventArrayList(key);
        }

        public SynchroClientStatusList(string key, bool synchronized) {
            _eal = new EventArrayList(key, synchronized);
        }

        public SynchroClientStatusList(EventArrayList eal) {
            _eal = eal;
        }
        
        /// <summary>
        /// In-memory mode: there is no key and no EventArrayList, so the Key and EventArrayList
        /// properties throw.
        /// </summary>
        public SynchroClientStatusList() {
            _persist = false;
            _list = new List<SynchroClientStatus>();
        }

        public SynchroClientStatusList(ICollection<SynchroClientStatus> c) {
            _persist = false;
            _list = new List<SynchroClientStatus>(c);
        }
        
        #endregion

        #region public properties

        public bool IsPersisted {
            get {
                return _persist;
            }
        }
        
        public string Key {
            get {
                if(_persist) {
                    return _eal.Key;
                } else {
                    throw new ApplicationException("CompactSynchroManagerClient - SynchroClientStatusList - This list is not _persisted!!! There is no key.");
                }
            }
        }
        
        /// <summary>
        /// In the EventArrayList mode, each call decodes every row into new objects, so the
        /// returned list and its items are snapshots. Changes to them reach the stored rows only
        /// through Update. In memory mode the live list itself is returned.
        /// </summary>
        public List<SynchroClientStatus> List {
            get {
                if(_persist) {
                    List<SynchroClientStatus> list = new List<SynchroClientStatus>();
                    lock(SyncRoot) {
                        foreach(Object[] oa in _eal.List) {
                            list.Add(SynchroClientStatus.ObjectTableToSynchroClientStatus(oa));
                        }
                    }
                    return list;
                } else {
                    return _list;
                }
            }
        }

        public EventArrayList EventArrayList {
            get {
                if(_persist) {
                    return _eal;
                } else {
                    throw new ApplicationException("CompactSynchroManagerClient - SynchroClientStatusList - This list is not _persisted!!! There is no eventArrayList.");
                }
            }
        }

        public int Count {
            get {
                if(_persist) {
                    return _eal.Count;
                } else {
                    return _list.Count;
                }
            }
        }

        public bool Persisted {
            get {
                return _persist;
            }
        }
        
        /// <summary>
        /// In the EventArrayList mode this returns that list's own SyncRoot, so locking here and
        /// inside the EventArrayList uses one object.
        /// </summary>
        public Object SyncRoot
        {
            get
            {
                if(_persist) {
                    return _eal.SyncRoot;
                } else {
                    return _syncRoot;
                }
            }
        }
        #endregion
        #region public methods

        /// <summary>
        /// Reads by position. In the EventArrayList mode the row is decoded into a new instance. In
        /// memory mode the stored instance itself is returned, so edits to it take effect even
        /// without Update.
        /// </summary>
        public SynchroClientStatus GetItem(int index) {
            SynchroClientStatus synchroClientStatus;
            if(_persist) {
                lock(SyncRoot) {
                    synchroClientStatus = SynchroClientStatus.ObjectTableToSynchroClientStatus((Object[])_eal.GetItem(index));
                }
            } else {
                return List[index];
            }
            return synchroClientStatus;
        }

        /// <summary>
        /// Searches a List snapshot, so in the EventArrayList mode the result is a copy. Returns
        /// null when no entry has the name.
        /// </summary>
        public SynchroClientStatus GetItem(string syncName) {
            return GetItem(syncName, List);
        }

        private SynchroClientStatus GetItem(string syncName, List<SynchroClientStatus> list) {
            SynchroClientStatus synchroClientStatus = null;
            lock(SyncRoot) {
                foreach(SynchroClientStatus tmp in list) {
                    if(tmp.SyncName == syncName) {
                        synchroClientStatus = tmp;
                        break;
                    }
                }
            }
            return synchroClientStatus;            
        }

        public SynchroClientStatus GetItem(byte syncCode) {
            return GetItem(syncCode, List);
        }

        private SynchroClientStatus GetItem(byte syncCode, List<SynchroClientStatus> list) {
            SynchroClientStatus synchroClientStatus = null;
            lock(SyncRoot) {
                foreach(SynchroClientStatus tmp in list) {
                    if(tmp.SyncCode == syncCode) {
                        synchroClientStatus = tmp;
                        break;
                    }
                }
            }
            return synchroClientStatus;
        }

        /// <summary>
        /// Returns UNDEFINED_BYTE for an unknown name, the same value held by an entry that has no
        /// code assigned yet.
        /// </summary>
        public byte GetSyncCode(string syncName) {
            SynchroClientStatus synchroClientStatus = GetItem(syncName);
            if(synchroClientStatus != null) {
                return synchroClientStatus.SyncCode;
            } else {
                return Utility.UNDEFINED_BYTE;
            }
        }

        /// <summary>
        /// Add a new SynchroClientStatus, or update if the syncName or the syncCode already exist.
        /// We throw an ApplicationException if the syncCode already exist but for an other syncName.
        /// We throw an ApplicationException if the syncName already exist but for an other syncCode.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(SynchroClientStatus item) {
            // index is the position of the code and tmpIndex the position of the name. Both -1
            // appends a new entry. Equal and found means the same entry, and only its group is
            // refreshed. Name found with no code match adopts the code if the stored one is
            // undefined. Every other case throws. Example: "A"/'x' at 0 and "B"/'y' at 1; adding
            // "A"/'y' gives index 1 and tmpIndex 0, so it throws.
            int index = GetIndex(item.SyncCode);
            int tmpIndex = GetIndex(item.SyncName);
            if(index == tmpIndex) { // Same sync code & sync name
                // Neither the name nor the code exists yet. The returned index is the new
                // position: the EventArrayList's Add result, or Count - 1 in memory mode.
                if(index == -1) {
                    lock(SyncRoot) {
                        if(_persist) {
                            index = _eal.Add(item.ToObjectTable());
                        } else {
                            List.Add(item);
                            index = List.Count - 1;
                        }
                    }
                } else { // we get the first object and update the config (group code & group name)
                    // Writes back only a changed group code or name. The stored sync id, change id
                    // and enabled flag are kept and not taken from item.
                    SynchroClientStatus tmpSynchroClientStatus = GetItem(index);
                    if(item.SyncGroupCode != tmpSynchroClientStatus.SyncGroupCode || item.SyncGroupName != tmpSynchroClientStatus.SyncGroupName) {
                        tmpSynchroClientStatus.SyncGroupCode = item.SyncGroupCode;
                        tmpSynchroClientStatus.SyncGroupName = item.SyncGroupName;
        				Update(index, tmpSynchroClientStatus);
                    }
                }
            } else if(index == -1) {
                SynchroClientStatus tmpSynchroClientStatus = GetItem(tmpIndex); // we never get null
                // An undefined code marks an entry decoded from the older layouts, which carry no
                // code; such an entry takes the configured code and group here. A defined code
                // that differs means the name is already bound to another code.
                if(tmpSynchroClientStatus.SyncCode == Utility.UNDEFINED_BYTE) {
                    index = tmpIndex;
                    tmpSynchroClientStatus.SyncCode = item.SyncCode;
                    tmpSynchroClientStatus.SyncGroupCode = item.SyncGroupCode;
                    tmpSynchroClientStatus.SyncGroupName = item.SyncGroupName;
    				Update(index, tmpSynchroClientStatus);
                } else {
                    throw new ApplicationException("SynchroClientStatusList - Add(SynchroClientStatus item) ERROR : syncCode '"+((char)item.SyncCode)+"' (or syncName '"+item.SyncName+"') already exist for another syncName (or another syncCode). Check your xml config file.");
                }
            } else {
                // Reached when the code already belongs to an entry whose name differs from
                // item's, whether or not item's name exists elsewhere in the list.
                throw new ApplicationException("SynchroClientStatusList - Add(SynchroClientStatus item) ERROR : syncCode '"+((char)item.SyncCode)+"' (or syncName '"+item.SyncName+"') already exist for another syncName (or another syncCode). Check your xml config file.");
            }
            return index;
        }

        public int Add(string syncName, byte syncCode, string syncGroupName, byte syncGroupCode) {
            return Add(new SynchroClientStatus(syncName, syncCode, syncGroupName, syncGroupCode));
        }

        /// <summary>
        /// Replaces the whole entry at a position. Every mutating method below ends here, so the
        /// EventArrayList mode sees the change.
        /// </summary>
        private void Update(int index, SynchroClientStatus item) {
            lock(SyncRoot) {
                if(_persist) {
                    _eal.Update(index, item.ToObjectTable());
                } else {
                    List[index] = item;
                }
            }
        }

        /// <summary>
        /// Matches by SyncCode only; the name and other fields of item are ignored. An unknown code
        /// does nothing.
        /// </summary>
        public void Remove(SynchroClientStatus item) {
            int index = GetIndex(item.SyncCode);
            if(index > -1) {
                RemoveAt(index);
            }
        }
        
        /// <summary>
        /// Later positions shift down by one, so indexes obtained earlier no longer point at the
        /// same entries.
        /// </summary>
        public void RemoveAt(int index) {
            lock(SyncRoot) {
                if(_persist) {
                    _eal.RemoveAt(index);
                } else {
                    _list.RemoveAt(index);
                }
            }
        }

        public void Clear() {
            lock(SyncRoot) {
                if(_persist) {
                    _eal.Clear();
                } else {
                    _list.Clear();
                }
            }
        }

        /// <summary>
        /// Checks membership by code only, so an entry with the same name but another code is not
        /// found.
        /// </summary>
        public bool Contains(SynchroClientStatus item) {
            if(GetIndex(item.SyncCode) > -1) {
                return true;
            } else {
                return false;
            }
        }

        public bool Contains(string syncName) {
            if(GetIndex(syncName) > -1) {
                return true;
            } else {
                return false;
            }
        }

        public SynchroClientStatus[] ToArray() {
            return List.ToArray();
        }

        /// <summary>
        /// Non-generic enumerator over List, which lets foreach work. In the EventArrayList mode it
        /// walks a snapshot that later writes do not alter.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return List.GetEnumerator();
        }

        /// <summary>
        /// Always returns an in-memory list. From the EventArrayList mode it wraps the decoded
        /// snapshot, whose items are already new objects. From memory mode each item is cloned and
        /// passed through Add, so the name and code pairing checks run again. Writes to the copy
        /// never reach the EventArrayList.
        /// </summary>
        public SynchroClientStatusList Clone() {
            SynchroClientStatusList list;
            if(_persist) {
                list = new SynchroClientStatusList(List);
            } else {
                list = new SynchroClientStatusList();
                lock(SyncRoot) {
                    foreach(SynchroClientStatus synchroClientStatus in List) {
                        list.Add(synchroClientStatus.Clone());
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Produces one seven-element row per entry, in list order, in the same shape stored in the
        /// EventArrayList.
        /// </summary>
        private Object[] ToObjectTable(List<SynchroClientStatus> list) {
            Object[] objectTable = new Object[list.Count];
            for(int i=0; i<list.Count; i++) {
                SynchroClientStatus synchroClientStatus = (SynchroClientStatus)list[i];
                objectTable[i] = synchroClientStatus.ToObjectTable();
            }
            return objectTable;
        }

        public Object[] ToObjectTable() {
            return ToObjectTable(List);
        }

        /// <summary>
        /// Returns the position of the first entry with this code, or -1. The count follows list
        /// order, matching the positions used by GetItem(int), Update and RemoveAt.
        /// </summary>
        private int GetIndex(byte syncCode, List<SynchroClientStatus> list) {
            int index = -1;
            int curIndex = 0;
            lock(SyncRoot) {
                foreach(SynchroClientStatus synchroClientStatus in list) {
                    if(synchroClientStatus.SyncCode == syncCode) {
                        index = curIndex;
                        break;
                    }
                    curIndex ++;
                }
            }
            return index;
        }

        private int GetIndex(byte syncCode) {
            return GetIndex(syncCode, List);
        }

        /// <summary>
        /// Same position search, by name.
        /// </summary>
        private int GetIndex(string syncName, List<SynchroClientStatus> list) {
            int index = -1;
            int curIndex = 0;
            lock(SyncRoot) {
                foreach(SynchroClientStatus synchroClientStatus in list) {
                    if(synchroClientStatus.SyncName == syncName) {
                        index = curIndex;
                        break;
                    }
                    curIndex ++;
                }
            }
            return index;
        }

        private int GetIndex(string syncName) {
            return GetIndex(syncName, List);
        }

        /// <summary>
        /// Writes only when the id differs, but returns true whenever the name is known. Returns
        /// false and logs an error when it is not. The entry is replaced by a new instance built
        /// with the validating constructor.
        /// </summary>
        public bool SetSyncId(string syncName, int syncId) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                if(synchroClientStatus.SyncId != syncId) {
                    // syncId is changed
                    Update(index, new SynchroClientStatus(synchroClientStatus.SyncName, synchroClientStatus.SyncCode, syncId, synchroClientStatus.ChangeId, synchroClientStatus.Enabled, synchroClientStatus.SyncGroupName, synchroClientStatus.SyncGroupCode));
                }
                result = true;
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - SetSyncId() : Could not set sync id for synchroName '" + syncName + "' because it's not configured (synchro status not found)");
            }
            return result;
        }

        /// <summary>
        /// Always writes. For example, SyncId 4 becomes 5 and every other field is kept.
        /// </summary>
        public bool IncSyncId(string syncName) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                Update(index, new SynchroClientStatus(synchroClientStatus.SyncName, synchroClientStatus.SyncCode, synchroClientStatus.SyncId + 1, synchroClientStatus.ChangeId, synchroClientStatus.Enabled, synchroClientStatus.SyncGroupName, synchroClientStatus.SyncGroupCode));
                result = true;
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - IncSyncId() : Could not increment sync id for synchroName '" + syncName + "' because it's not configured (synchro status not found)");
            }
            return result;
        }

        /// <summary>
        /// Follows the same rules as SetSyncId, applied to ChangeId.
        /// </summary>
        public bool SetChangeId(string syncName, int changeId) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                if(synchroClientStatus.ChangeId != changeId) {
                    // changeId is changed
                    Update(index, new SynchroClientStatus(synchroClientStatus.SyncName, synchroClientStatus.SyncCode, synchroClientStatus.SyncId, changeId, synchroClientStatus.Enabled, synchroClientStatus.SyncGroupName, synchroClientStatus.SyncGroupCode));
                }
                result = true;
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - SetChangeId() : Could not set change id for synchroName '" + syncName + "' because it's not configured (synchro status not found)");
            }
            return result;
        }

        /// <summary>
        /// Always writes. For example, ChangeId 9 becomes 10 and every other field is kept.
        /// </summary>
        public bool IncChangeId(string syncName) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                Update(index, new SynchroClientStatus(synchroClientStatus.SyncName, synchroClientStatus.SyncCode, synchroClientStatus.SyncId, synchroClientStatus.ChangeId + 1, synchroClientStatus.Enabled, synchroClientStatus.SyncGroupName, synchroClientStatus.SyncGroupCode));
                result = true;
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - IncChangeId() : Could not increment change id for synchroName '" + syncName + "' because it's not configured (synchro status not found)");
            }
            return result;
        }

        /// <summary>
        /// Zeroes SyncId and ChangeId of each entry where either is nonzero, writing it back by its
        /// position. Entries already at 0,0 are neither rewritten nor logged. In the EventArrayList
        /// mode the item is a snapshot copy, which is why Update must follow.
        /// </summary>
        private void Reset(List<SynchroClientStatus> list) {
            for(int i =0; i<list.Count; i ++) {
                SynchroClientStatus synchroClientStatus = (SynchroClientStatus)list[i];
                if(synchroClientStatus.SyncId != 0 || synchroClientStatus.ChangeId != 0) {
                    CompactLogManager.Logger.Debug("Reset sync '" + synchroClientStatus.SyncName + "'");
                    synchroClientStatus.SyncId = 0;
                    synchroClientStatus.ChangeId = 0;
                    Update(i, synchroClientStatus);
                }
            }
        }

        public void Reset() {
            Reset(List);
        }

        /// <summary>
        /// Returns true when the name exists, even if nothing needed resetting. Returns false with
        /// an error log otherwise.
        /// </summary>
        public bool Reset(string syncName) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                if(synchroClientStatus.SyncId != 0 || synchroClientStatus.ChangeId != 0) {
                    CompactLogManager.Logger.Debug("Reset sync '" + synchroClientStatus.SyncName + "'");
                    synchroClientStatus.SyncId = 0;
                    synchroClientStatus.ChangeId = 0;
                    Update(index, synchroClientStatus);
                }
                result = true;
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - ResetSynchroClientStatus() : Could not reset sync id and change id for synchroName '" + syncName + "' because it's not configured (synchro status not found, index = -1)");
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the flag actually flips from false to true. Returns false both
        /// when the entry is already enabled (not logged) and when the name is unknown (logged).
        /// </summary>
        public bool EnableSynchro(string syncName) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                if(!synchroClientStatus.Enabled) {
                    synchroClientStatus.Enabled = true;
                    Update(index, synchroClientStatus);
                    result = true;
                }
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - EnableSynchro() : Could not set enabled flag to true for synchroName '" + syncName + "' because it's not configured (synchro status not found, index = -1)");
            }
            return result;
        }

        /// <summary>
        /// Mirror of EnableSynchro: returns true only when the flag actually flips from true to
        /// false.
        /// </summary>
        public bool DisableSynchro(string syncName) {
            bool result = false;
            int index = GetIndex(syncName);
            if(index > -1) {
                SynchroClientStatus synchroClientStatus = GetItem(index);
                if(synchroClientStatus.Enabled) {
                    synchroClientStatus.Enabled = false;
                    Update(index, synchroClientStatus);
                    result = true;
                }
            } else {
                CompactLogManager.Logger.Error("SynchroManagerClient - SynchroClientStatusList - DisableSynchro() : Could not set enabled flag to false for synchroName '" + syncName + "' because it's not configured (synchro status not found, index = -1)");
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Decodes a server reply shaped as [entries, syncId, syncAll], where entries is an array of
    /// [objectName, actions] pairs, into a table of SynchroResultElement keyed by object name.
    /// </summary>
    public class SynchroResult
    {
        #region fields

        /// <summary>
        /// Each SynchroResult instance keeps its own flag, set when it is built.
        /// </summary>
        private bool _valid;
        private bool _syncAll;
        /// <summary>
        /// Stays -1 when the reply is not valid.
        /// </summary>
        private int _syncId = -1;
        private Hashtable _synchroResult = new Hashtable();

        #endregion
        #region constructors

        /// <summary>
        /// _valid must be assigned before GetSyncResult runs, because that method reads the field
        /// instead of rechecking. GetSyncId and GetSyncAll recheck validity themselves, so their
        /// order does not matter.
        /// </summary>
        public SynchroResult(Object[] syncResult) {
            _valid = CheckValidity(syncResult);
            _syncId = GetSyncId(syncResult);
            _syncAll = GetSyncAll(syncResult);
            _synchroResult = GetSyncResult(syncResult);
        }

        #endregion

        #region public properties
        public bool Valid {
            get {
                return _valid;
            }
        }

        public int SyncId {
            get {
                return _syncId;
            }
        }

        public bool SyncAll {
            get {
                return _syncAll;
            }
        }

        public Hashtable Result {
            get {
                return _synchroResult;
            }
        }    
        #endregion
        #region private methods

        /// <summary>
        /// A valid reply is non-null and non-empty, and its first element is a non-empty object
        /// array. A reply with an empty entry list counts as invalid even if it carries a syncId,
        /// so SyncId then reads -1.
        /// </summary>
        private bool CheckValidity(Object[] syncResult) {
            return (syncResult != null && syncResult.Length != 0 && ((object[])syncResult[0]).Length != 0);
        }

        private int GetSyncId(Object[] syncResult) {
            int syncId = -1;
            if(CheckValidity(syncResult)) {
                syncId = (int)syncResult[1];
            }
            return syncId;
        }

        private bool GetSyncAll(Object[] syncResult) {
            bool syncAll = false;
            if(CheckValidity(syncResult)) {
                // Only the boxed int 1 means synchronize all; any other int gives false.
                syncAll = (int)syncResult[2] == 1;
            }
            return syncAll;
        }

        /// <summary>
        /// Each entry becomes one SynchroResultElement. Hashtable.Add throws ArgumentException when
        /// two entries share an object name. An invalid reply yields an empty table.
        /// </summary>
        private Hashtable GetSyncResult(Object[] syncResult) {
            Hashtable synchroResult = new Hashtable();
            if(_valid) {
                Object[] tabResult = (Object[])syncResult[0];
                foreach(Object[] currentResult in tabResult) {
                    string objectName = (string)currentResult[0];
                    Object[] objectNameResult = (Object[])currentResult[1];
                    SynchroResultElement synchroResultElement = new SynchroResultElement(objectName, objectNameResult);
                    synchroResult.Add(objectName, synchroResultElement);
                }
            }
            return synchroResult;
        }

        #endregion

        #region public methods

        /// <summary>
        /// The Hashtable indexer returns null for an unknown name, so callers get null rather than
        /// an exception.
        /// </summary>
        public SynchroResultElement GetResult(string objectName) {
            return (SynchroResultElement)_synchroResult[objectName];
        }

        #endregion
    }

    /// <summary>
    /// Each action entry is [action string, ArrayList]. For "DELETE" the ArrayList holds the ids
    /// themselves; for "INSERT" and "UPDATE" each element is an array whose first item is the id.
    /// </summary>
    public class SynchroResultElement
    {
        #region fields

        /// <summary>
        /// Used only by GetIds to choose which of the three id lists to return.
        /// </summary>
        public enum ActionResult {INSERTED, UPDATED, DELETED}

        /// <summary>
        /// Compared by value with the first item of each action entry, so the text must match
        /// exactly, including case.
        /// </summary>
        private const string _actionInsert = "INSERT"; 
        private const string _actionUpdate = "UPDATE"; 
        private const string _actionDelete = "DELETE"; 
        /// <summary>
        /// Each element keeps its own flag. It is true when this element has met a null entry.
        /// </summary>
        private bool _noData;
        private string _objectName = string.Empty; 
        private List<int> _insertedId = new List<int>(); 
        private List<int> _updatedId = new List<int>(); 
        private List<int> _deletedId = new List<int>(); 

        #endregion
        #region constructors

        /// <summary>
        /// Runs three separate scans over the same action entries, one per action. An action with
        /// no entry yields an empty list.
        /// </summary>
        public SynchroResultElement(string objectName, Object[] syncResultForObjectName) {
            _objectName = objectName;
            _insertedId = GetInsertedId(syncResultForObjectName);
            _updatedId = GetUpdatedId(syncResultForObjectName);
            _deletedId = GetDeletedId(syncResultForObjectName);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Each of these string properties is rebuilt from its list on every read.
        /// </summary>
        public string InsertedIdList {
            get {
                return GetInsertedIdList();
            }
        }

        public string UpdatedIdList {
            get {
                return GetUpdatedIdList();
            }
        }

        public string DeletedIdList {
            get {
                return GetDeletedIdList();
            }
        }
        
        public bool NoData {
            get {
                return _noData;
            }
        }

        public string ObjectName {
            get {
                return _objectName;
            }
        }

        public List<int> InsertedId {
            get {
                return _insertedId;
            }
        }

        public List<int> UpdatedId {
            get {
                return _updatedId;
            }
        }

        public List<int> DeletedId {
            get {
                return _deletedId;
            }
        }

        #endregion
        #region public methods

        /// <summary>
        /// Returns the element's own lists, not copies, so adding to the result changes this
        /// element. The default branch is reachable only for a value cast from an int outside the
        /// three defined members.
        /// </summary>
        public List<int> GetIds(ActionResult actionResult) {
            List<int> result = new List<int>();
            switch(actionResult) {
                case ActionResult.INSERTED:
                    result = this.InsertedId;
                    break;
                case ActionResult.UPDATED:
                    result = this.UpdatedId;
                    break;
                case ActionResult.DELETED:
                    result = this.DeletedId;
                    break;
                default:
                    throw new ApplicationException("SynchroResultElement - GetIds() ERROR : the provided ActionResult '" + actionResult.ToString() + "' is not yet managed!");
            }
            return result;
        }

        #endregion
        #region private methods

        private List<int> GetInsertedId(Object[] syncResultForObjectName) {
            return GetIdListForAction(syncResultForObjectName, _actionInsert);
        }

        private List<int> GetUpdatedId(Object[] syncResultForObjectName) {
            return GetIdListForAction(syncResultForObjectName, _actionUpdate);
        }

        private List<int> GetDeletedId(Object[] syncResultForObjectName) {
           return GetIdListForAction(syncResultForObjectName, _actionDelete);
        }

        /// <summary>
        /// Takes the first entry whose action matches and ignores later entries for the same
        /// action. Null entries met before the match set _noData. Because each scan stops at its
        /// match, the order matters. Example: [INSERT, null, UPDATE]: the INSERT scan stops at
        /// position 0, but the UPDATE scan passes the null at position 1, so _noData is set.
        /// </summary>
        private List<int> GetIdListForAction(Object[] syncResultForObjectName, string action) {
            List<int> idList = new List<int>();
            if(syncResultForObjectName != null) {
                foreach(Object[] dataForObjectName in syncResultForObjectName) {
                    if(dataForObjectName == null) {
                        _noData = true;
                    } else {
                        if((string)dataForObjectName[0] == action) {
                            idList = GetIdList((ArrayList)dataForObjectName[1], action);
                            break;
                        }
                    }
                }
            }
            return idList;
        }

        /// <summary>
        /// Convert.ToInt32 accepts any boxed numeric value or numeric string, so a boxed long 42 or
        /// the string "42" both become 42.
        /// </summary>
        private static List<int> GetIdList(ArrayList dataForObjectNameAndAction, string action) {
            List<int> idList = new List<int>();
            if(action == _actionDelete) {
                foreach(Object id in dataForObjectNameAndAction) {
                    idList.Add(Convert.ToInt32(id));
                }
            } else {
                foreach(Object[] data in dataForObjectNameAndAction) {
                    idList.Add(Convert.ToInt32(data[0]));
                }
            }
            return idList;
        }

        /// <summary>
        /// Writes each id followed by ";", so [3, 7] gives "3;7;" and an empty list gives "".
        /// </summary>
        private string GetIdList(List<int> list) {
            string idList = string.Empty;
            foreach(int id in list) {
                idList += id + ";";
            }
            return idList;
        }

        private string GetInsertedIdList() {
            return GetIdList(_insertedId);
        }

        private string GetUpdatedIdList() {
            return GetIdList(_updatedId);
        }

        private string GetDeletedIdList() {
            return GetIdList(_deletedId);
        }

        /// <summary>
        /// True when any of the three id lists has items. The strings are built only to test their
        /// length, which is nonzero exactly when the matching list is non-empty.
        /// </summary>
        public bool SomethingHasChanged() {
            if(this.DeletedIdList.Length > 0 || this.UpdatedIdList.Length > 0 || this.InsertedIdList.Length > 0 ) {
                return true;
            } else {
                return false;
            }
        }
        #endregion
    }
}
