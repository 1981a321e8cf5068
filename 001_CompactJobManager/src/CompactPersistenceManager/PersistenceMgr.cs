/*
 * Mirrors in-memory lists and object fields into a database through a DbHelper.
 * PersistEventArrayList hooks an EventArrayList's notifiers, so each insert, update, remove, clear
 * or set on the list is written inside a transaction command from GetTransactCommand and then
 * committed, or rolled back on error. When a write fails or the list row is missing, most handlers
 * rewrite the whole list through RecreateEventArrayList. Single fields and registered persistent
 * objects are serialized with CompactFormatter in SetPersistedValue and read back by RecoverState,
 * which walks an object's instance fields by reflection. RegisterPersistentObject must run first
 * for fields marked PersistentObject, because both SetPersistedValue and RecoverState look those
 * names up in _pObjectKeyList.
 */
using System;
using System.Reflection;
using System.Data;
using System.Data.Common;
using System.Collections;
using CompactSynchroManagerClient;
using CompactModuleManager;
using CompactDataTransfer;
using CompactLogManager;
using CompactDatabaseManager;
using CompactConfigFileManager;

namespace CompactPersistenceManager
{
    /// <summary>
    /// Errors are mostly logged through PersistenceError or the logger rather than passed to
    /// callers. OutOfMemoryException is rethrown by several handlers so it reaches higher levels.
    /// </summary>
    public class PersistenceMgr : IPersistable, IDisposable
    {
        /// <summary>
        /// Prefix put in front of every message built by PersistenceError.
        /// </summary>
        private const string _namespace = "CompactPersistenceManager";

        /// <summary>
        /// Passing !_CHECKEXISTENCE (false) to CreateEventArrayListBase skips the id lookup and
        /// always creates a new list row. Handlers use it when they have just found that no row
        /// exists for the key.
        /// </summary>
        private const bool _CHECKEXISTENCE = true;

        /// <summary>
        /// Only read through the static ItemKey property; nothing else in this class uses it.
        /// </summary>
        private const string _itemKey = "ArrayItem";

        /// <summary>
        /// Owned by this instance: built in the constructors and disposed in Dispose(true).
        /// </summary>
        private DbHelper _persistenceDb;

        /// <summary>
        /// Field names collected by RegisterPersistentObject. Names are added without a duplicate
        /// check, and KeyExist only tests membership, so repeats change nothing.
        /// </summary>
        private ArrayList _pObjectKeyList = new ArrayList();

        /// <summary>
        /// Both constructors differ only in the arguments forwarded to DbHelper.
        /// </summary>
        public PersistenceMgr(string connectionString, string connectorType)
        {
            _persistenceDb = new DbHelper(connectionString, connectorType);
        }

        public PersistenceMgr(string connectionString, string connectorType, string dbFileName)
        {
            _persistenceDb = new DbHelper(connectionString, connectorType, dbFileName);
        }

        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern: releases the DbHelper, then tells the GC that no finalization
        /// is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The class declares no finalizer, so the disposing == false path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _persistenceDb.Dispose();
            }
        }

        #endregion

        #region Public methods

        public static string ItemKey
        {
            get { return PersistenceMgr._itemKey; }
        }

        public DbHelper DbHelper
        {
            get { return _persistenceDb; }
        }
               
        /// <summary>
        /// Each Has...Event flag is checked first, so a list that is already wired for that event
        /// is not subscribed a second time. RecoverState calls this on every list it restores.
        /// </summary>
        public void PersistEventArrayList(EventArrayList eal)
        {
            if (!eal.HasInsertEvent)
                eal.EventArrayListInsertNotifier += new EventArrayListInsertEventHandler(this.EventArrayListInsertNotifier);

            if (!eal.HasUpdateEvent)
                eal.EventArrayListUpdateNotifier += new EventArrayListUpdateEventHandler(this.EventArrayListUpdateNotifier);

            if (!eal.HasRemoveAtEvent)
                eal.EventArrayListRemoveAtNotifier += new EventArrayListRemoveAtEventHandler(this.EventArrayListRemoveAtNotifier);

            if (!eal.HasClearEvent)
                eal.EventArrayListClearNotifier += new EventArrayListClearEventHandler(this.EventArrayListClearNotifier);

            if (!eal.HasSetEvent)
                eal.EventArrayListSetNotifier += new EventArrayListSetEventHandler(this.EventArrayListSetNotifier);
        }

        #region EventArrayList Handlers

        /// <summary>
        /// Writes a single inserted item at its index when the list row exists. If the row is
        /// missing, it writes the whole current contents of al as a new list instead.
        /// RecreateEventArrayList opens its own transaction command, separate from cmd, and cmd is
        /// committed afterward in both branches.
        /// </summary>
        public void EventArrayListInsertNotifier(int indexOfNewElt, object item, string key, ArrayList al)
        {
            DbCommand cmd = null;
            
            try
            {
                cmd = _persistenceDb.GetTransactCommand();

                int eventArrayListId = _persistenceDb.GetPersistedArrayListId(key);

                if (eventArrayListId > 0)
                {
                    _persistenceDb.InsertPersistedArrayItem(item, indexOfNewElt, eventArrayListId, cmd);
                }
                else
                {
                    CompactLogManager.Logger.Debug("EventArrayListInsertNotifier : Recreate will be done : eventArrayList('" + key + "') !exist");

                    // EventArrayList does not exist in database because cancel event was probably activated
                    RecreateEventArrayList(key, al, !_CHECKEXISTENCE);
                }

                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                // Rollback comes first, so a half-written insert is undone before any recreation
                // starts.
                _persistenceDb.Rollback(cmd);

                // Exact type comparison: only OutOfMemoryException itself is rethrown, not types
                // derived from it.
                if (exc.GetType() == typeof(OutOfMemoryException))
                    throw;
                
                PersistenceError("EventArrayListInsertNotifier() ERROR (Recreate() will be done)", exc);

                // in case of error recreates event arrayList
                RecreateEventArrayList(key, al);
            }
        }

        /// <summary>
        /// Same flow as the insert handler, but it updates the stored item at indexOfElt and logs
        /// failures at Debug level instead of through PersistenceError.
        /// </summary>
        public void EventArrayListUpdateNotifier(int indexOfElt, object item, string key, ArrayList al)
        {
            DbCommand cmd = null;
            
            try
            {
                cmd = _persistenceDb.GetTransactCommand();
                
                int eventArrayListId = _persistenceDb.GetPersistedArrayListId(key);

                if (eventArrayListId > 0)
                {
                    _persistenceDb.UpdatePersistedArrayItem(item, indexOfElt, eventArrayListId, cmd);
                }
                else
                {
                    CompactLogManager.Logger.Debug("EventArrayListUpdateNotifier : Recreate will be done : eventArrayList('" + key + "') !exist");

                    // EventArrayList does not exist in database because cancel event was probably activated
                    RecreateEventArrayList(key, al, !_CHECKEXISTENCE);
                }

                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);

                if (exc.GetType() == typeof(OutOfMemoryException))
                    throw;
                
                CompactLogManager.Logger.Debug("EventArrayListUpdateNotifier : Recreate will be done : " + exc.ToString());

                // in case of error recreates event arrayList
                RecreateEventArrayList(key, al);
            }
        }

        /// <summary>
        /// Same flow again, removing the stored item at index. On failure the whole list is rebuilt
        /// from al, which already reflects the removal.
        /// </summary>
        public void EventArrayListRemoveAtNotifier(int index, string key, ArrayList al)
        {
            DbCommand cmd = null;
            
            try
            {
                cmd = _persistenceDb.GetTransactCommand();
                
                int eventArrayListId = _persistenceDb.GetPersistedArrayListId(key);

                if (eventArrayListId > 0)
                {
                    _persistenceDb.RemovePersistedArrayItem(index, eventArrayListId, cmd);
                }
                else
                {
                    CompactLogManager.Logger.Debug("EventArrayListRemoveAtNotifier( : Recreate will be done : eventArrayList('" + key + "') !exist");

                    // EventArrayList does not exist in database because cancel event was probably activated
                    RecreateEventArrayList(key, al, !_CHECKEXISTENCE);
                }

                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);

                if (exc.GetType() == typeof(OutOfMemoryException))
                    throw;
                
                CompactLogManager.Logger.Debug("EventArrayListRemoveAtNotifier : Recreate will be done : " + exc.ToString());

                // in case of error recreates event arrayList
                RecreateEventArrayList(key, al);
            }
        }
                
        /// <summary>
        /// A missing list row is not an error here, because there is nothing to clear. Unlike the
        /// other handlers, failures are only logged: there is no recreate and no
        /// OutOfMemoryException rethrow.
        /// </summary>
        public void EventArrayListClearNotifier(string key)
        {
            DbCommand cmd = null;
            
            try
            {
                cmd = _persistenceDb.GetTransactCommand();
                
                int eventArrayListId = _persistenceDb.GetPersistedArrayListId(key);

                if (eventArrayListId > 0)
                {
                    _persistenceDb.ClearPersistedArrayList(eventArrayListId, cmd);
                }
                else
                {
                    string msg = "EventArrayList (key = '" + key + "') not exist in database. Not necessary to clear the list in DB";
                    CompactLogManager.Logger.Debug("EventArrayListClearNotifier : " + msg);
                }

                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);

                PersistenceError("EventArrayListClearNotifier()", exc);
            }
        }

        /// <summary>
        /// Rewrites the whole list inside cmd, clearing and refilling an existing row or creating a
        /// new one. If that fails, it falls back to a recreate in a fresh transaction.
        /// </summary>
        public void EventArrayListSetNotifier(string key, ArrayList al)
        {
            DbCommand cmd = null;

            try
            {
                cmd = _persistenceDb.GetTransactCommand();

                CreateEventArrayListBase(key, al, _CHECKEXISTENCE, cmd);
 
                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);

                if (exc.GetType() == typeof(OutOfMemoryException))
                    throw;
                
                CompactLogManager.Logger.Debug("EventArrayListSetNotifier : Recreate will be done : " + exc.ToString());

                RecreateEventArrayList(key, al);
            }
        }

        #endregion

        #region False event notifiers send to EventArrayList
        /// <summary> This method checks if the key is present in the specified list. </summary>
        private bool KeyExist(string key, ArrayList list)
        {
            // Linear scan using ordinal string equality. Each element is cast to string, so a
            // non-string entry would throw InvalidCastException.
            foreach (object keyElt in list)
            {
                string currentKey = (string)keyElt;
                if (currentKey == key)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Persistent Object

        /// <summary>
        /// Returns 1 once all fields are scanned and -1 on any exception. A null obj throws, is
        /// caught and gives -1, and names added before a failure stay in the list.
        /// </summary>
        public int RegisterPersistentObject(object obj)
        {
            int result = -1;
            try
            {
                // Only instance fields declared or visible on the runtime type are scanned.
                // Private fields of base classes are not returned.
                foreach(FieldInfo fieldInfo in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetField | BindingFlags.GetField))
                {
                        string fieldName = fieldInfo.Name;
                        // GetCustomAttributes(false) ignores inherited attributes. The exact type
                        // comparison below also ignores subclasses of PersistentObject.
                        foreach (object attribute in fieldInfo.GetCustomAttributes(false))
                        {
                            if (attribute.GetType() == typeof(Attributes.PersistentObject))
                            {
                                _pObjectKeyList.Add(fieldName);
                            }
                        }
                }
                result = 1;
            }
            catch(Exception exc)
            {
                CompactLogManager.Logger.Error("PersistenceMgr - RegisterPersistentObject() ERROR : " + exc.ToString());
            }
            return result;
        }
        #endregion

        #region Set methods
        /// <summary>
        /// Called only from SetPersistedValue with an EventArrayList value, because of the cast
        /// below. The id lookup runs without cmd, but the clear, create and inserts all use cmd, so
        /// they commit or roll back together.
        /// </summary>
        private void SetEventArrayList(Object value, string key, DbCommand cmd)
        {
            int persistedId = _persistenceDb.GetPersistedArrayListId(key);
            if (persistedId > 0)
            {
                // Clearing first means the refill below rewrites every item at positions
                // 0..Count-1, rather than merging with old rows.
                _persistenceDb.ClearPersistedArrayList(persistedId, cmd);

                // Fill in the list
                FillInPersistedArrayList(persistedId, (EventArrayList)value, cmd);
            }
            else
            {
                // Create the list
                persistedId = _persistenceDb.CreatePersistedArrayList(key, cmd);

                // Fill in the list
                FillInPersistedArrayList(persistedId, (EventArrayList)value, cmd);
            }
        }

        /// <summary>
        /// Items are stored with their list position as the index. For example, a three-item list
        /// gives inserts at 0, 1 and 2. An empty list leaves only the cleared or newly created list
        /// row.
        /// </summary>
        private void FillInPersistedArrayList(int eventArrayListId, EventArrayList targetList, DbCommand cmd)
        {
            for (int i = 0; i < targetList.Count; i++)
            {
                _persistenceDb.InsertPersistedArrayItem(targetList.GetItem(i), i, eventArrayListId, cmd);
            }
        }

        /// <summary>
        /// ArrayList overload used by CreateEventArrayListBase; it reads items through the indexer
        /// instead of GetItem.
        /// </summary>
        private void FillInPersistedArrayList(int eventArrayListId, ArrayList targetList, DbCommand cmd)
        {
            for (int i = 0; i < targetList.Count; i++)
            {
                _persistenceDb.InsertPersistedArrayItem(targetList[i], i, eventArrayListId, cmd);
            }
        }
        #endregion
        #region Get methods

        /// <summary>
        /// Returns the stored list when its row exists. Otherwise it creates an empty row in a
        /// separate transaction and returns a new empty EventArrayList for the key. It returns null
        /// only when an exception escapes, and the result is not wired to any handlers.
        /// </summary>
        public EventArrayList GetPersistedArrayList(string key)
        {
            EventArrayList persistedList = null;
            try
            {
                int persistedId = _persistenceDb.GetPersistedArrayListId(key);
                if (persistedId > 0)
                {
                    persistedList = _persistenceDb.RetrievePersistedArrayList(persistedId, key);
                }
                else
                {
                    // CreatePersistedArrayList logs and swallows its own errors, so an empty list
                    // is still returned even if the row was not created.
                    CreatePersistedArrayList(key);
                    persistedList = new EventArrayList(key);
                }
            }
            catch (Exception exc)
            {
                PersistenceError("GetPersistedArrayList()", exc);
            }
            return persistedList;
        }

        /// <summary>
        /// This method creates the persistence object but does not give the id value.
        /// Could be used to specify key to the creation (used to prevent other developers that something should be in database
        /// but does not yet exist).
        /// </summary>
        /// <param name="key"></param>
        private void CreatePersistedArrayList(string key)
        {
            // Runs in its own transaction so the new row is committed whether or not the caller
            // later writes items.
            DbCommand cmd = null;
            try
            {
                cmd = _persistenceDb.GetTransactCommand();
                _persistenceDb.CreatePersistedArrayList(key, cmd);
                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);

                PersistenceError("CreatePersistedArrayList('" + key + "')", exc);
            }
        }
        #endregion

        /// <summary>
        /// This method is always called when trying to modify an element that doesn't exist in the database.
        /// It renews the list in order that a problem doesn't occur in a loop and in order that 
        /// there are no ok element in the list when there is a problem in the database.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="al"></param>
        private void RecreateEventArrayList(string key, ArrayList al)
        {
            RecreateEventArrayList(key, al, _CHECKEXISTENCE);
        }

        /// <summary>
        /// Does nothing but log while DbHelper reports Rebooting. Otherwise it rebuilds the list in
        /// a fresh transaction; a failure there is logged as an inconsistent database, with only
        /// OutOfMemoryException propagated.
        /// </summary>
        private void RecreateEventArrayList(string key, ArrayList al, bool checkExistence)
        {
            if (!_persistenceDb.Rebooting)
            {
                DbCommand cmd = null;
                try
                {
                    cmd = _persistenceDb.GetTransactCommand();
                    CreateEventArrayListBase(key, al, checkExistence, cmd);
                    _persistenceDb.Commit(cmd);
                }
                catch (Exception exc)
                {
                    _persistenceDb.Rollback(cmd);

                    // in case of error keep on the throw of the exception until arriving to higher level
                    if (exc.GetType() == typeof(OutOfMemoryException))
                        throw;
                    
                    PersistenceError("RecreateEventArrayList('" + key + "') ERROR (Persisted DB is not correct !!!)", exc);
                }
            }
            else
            {
                CompactLogManager.Logger.Debug("PersistenceMgr - RecreateEventArrayList not done because the device is rebooting");
            }
        }

        /// <summary>
        /// With checkExistence true and a stored id of, say, 7, it clears list 7 and reinserts
        /// al[0..n-1]. With checkExistence false, the id stays -1 and the else branch always
        /// creates a new row.
        /// </summary>
        private void CreateEventArrayListBase(string key, ArrayList al, bool checkExistence, DbCommand cmd)
        {
            int eventArrayListId = -1;

            if(checkExistence)
            {
                eventArrayListId = _persistenceDb.GetPersistedArrayListId(key);
            }
            // Also testing checkExistence keeps the -1 default from reaching the clear branch when
            // the lookup was skipped.
            if(checkExistence && eventArrayListId > 0)
            {
                _persistenceDb.ClearPersistedArrayList(eventArrayListId, cmd);
                // Fill in the list
                FillInPersistedArrayList(eventArrayListId, al, cmd);
            }
            else
            {
                // Create the list
                eventArrayListId = _persistenceDb.CreatePersistedArrayList(key, cmd);
                // Fill in the list
                FillInPersistedArrayList(eventArrayListId, al, cmd);
            }
        }

        /// <summary> As DbHelper is hide in PersistenceManager, this method is necessary to access database for query request.</summary>
        public DataTable ExecuteQuery(string query)
        {
            // Both query helpers pass the SQL text straight to DbHelper and return its result
            // unchanged.
            return _persistenceDb.ExecuteQuery(query);
        }

        /// <summary> As DbHelper is hide in PersistenceManager, this method is necessary to access database for non query request.</summary>
        public int ExecuteNonQuery(string query)
        {
            return _persistenceDb.ExecuteNonQuery(query);
        }

        /// <summary> Set the persisted Value on the database </summary>
        public void SetPersistedValue(object value, string key)
        {
            // Everything runs in one transaction command, so the list or value writes and the
            // commit succeed or roll back together.
            DbCommand cmd = null;

            try
            {
                cmd = _persistenceDb.GetTransactCommand();

                // Boolean checks if the */EventArrayList/* case was not successfully done
                bool listWasNotSet = false;

                // When the value is an EventArrayList, check if the key was not already set.
                // If it wasn't the case, it is considered as a PersistedValue because it is serializable.
                if (value != null)
                {
                    Type type = value.GetType();
                    // Exact type checks: subclasses of EventArrayList or DataMessageList go to the
                    // serialization path below instead.
                    if (type == typeof(EventArrayList))
                    {
                        SetEventArrayList(value, key, cmd);
                    }
                    else if (type == typeof(DataMessageList))
                    {
                        // A DataMessageList is stored as its inner EventArrayList under the same
                        // key.
                        SetEventArrayList(((DataMessageList)value).EventArrayList, key, cmd);
                    }
                    else
                    {
                        listWasNotSet = true;
                    }
                }
                else
                {
                    listWasNotSet = true;
                }
                
                if (listWasNotSet)
                {                
                    // First step - Check if the value is an SPersistence object
                    Object objToPersist = value;
                    PersistedValue persistedObject;
                    // Registered keys are treated as IPersistentObject: the value is turned into
                    // its object table before serialization. A null value on a registered key is
                    // serialized as null.
                    if (KeyExist(key, _pObjectKeyList))
                    {
                        if (value != null)
                        {
                            // A value that does not implement IPersistentObject throws
                            // InvalidCastException here, which the outer catch rolls back and
                            // logs.
                            IPersistentObject pObj = (IPersistentObject)value;
                            objToPersist = pObj.ToObjectTable();
                        }
                        persistedObject = _persistenceDb.GetPersistedObject(key, cmd);
                    }
                    else if (value != null)
                    {
                        Type type = value.GetType();
                        // The value's runtime type, together with the key, selects the stored
                        // record. For example, an int value 5 under key "count" looks up a record
                        // for typeof(int) and "count".
                        persistedObject = _persistenceDb.GetPersistedValue(type, key, cmd);
                    }
                    else
                    {
                        // If the value is null and it is not a PersitentObject the value should not be persisted
                        throw new ApplicationException("PersistenceMgr - SetPersistedValue() for attribute 'PersistentField' cannot be null! " +
                                                       "Value will not be persisted.");
                    }

                    // Serialize the value to persist
                    persistedObject.Value = CompactFormatter.Serializer.Serialize(objToPersist).ToArray();

                    //Second step - check the id to verify if the object exists or not
                    if (persistedObject.Id > 0)
                    {
                        _persistenceDb.UpdatePersistedValue(persistedObject, cmd);
                    }
                    else
                    {
                        _persistenceDb.AddPersistedValue(persistedObject, cmd);
                    }
                }

                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);
                
                // In case of rebooting, the exception is considered as a normal event
                if (exc.GetType() == typeof(DBHelperBase.DbRebootingException))
                    CompactLogManager.Logger.Debug("SetPersistedValue : " + exc.ToString());
                else
                    CompactLogManager.Logger.Error("PersistenceMgr - SetPersistedValue() ERROR : " + exc.ToString());

            }
        }

        /// <summary>
        /// Method to recover the state - return true if the object was created
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool RecoverState(object obj)
        {
            // Returns true only when every field was processed. Any exception, including a null
            // list field or a type mismatch in SetValue, clears all persistent data and returns
            // false.
            bool result = false;
            try
            {
                foreach (FieldInfo fieldInfo in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetField | BindingFlags.GetField))
                {
                    // Variables //
                    Type fieldType = fieldInfo.FieldType;
                    string fieldName = fieldInfo.Name;                    

                    // Event array list
                    if (fieldType == typeof(EventArrayList))
                    {
                        // The field must already hold a list: its Key chooses the stored list, and
                        // a null field throws into the catch.
                        EventArrayList eventList = (EventArrayList)fieldInfo.GetValue(obj);
                        // GetPersistedArrayList gives back a new empty list when nothing is
                        // stored. The fallback to the current field list below is reached only
                        // when that call hit an exception.
                        EventArrayList persistedList = GetPersistedArrayList(eventList.Key);
                        if (persistedList != null)
                        {
                            PersistEventArrayList(persistedList);
                            fieldInfo.SetValue(obj, persistedList);
                        }
                        else
                        {
                            PersistEventArrayList(eventList);
                            fieldInfo.SetValue(obj, eventList);
                        }
                    }
                    else if (fieldType == typeof(DataMessageList))
                    {
                        DataMessageList dmList = (DataMessageList)fieldInfo.GetValue(obj);
                        // DataMessageList and SynchroClientStatusList are restored only when
                        // IsPersisted is set. SubmoduleList and ConfigFileErrorList below are
                        // always restored.
                        if (dmList.IsPersisted)
                        {
                            EventArrayList eventList = GetPersistedArrayList(dmList.Key);
                            if (eventList != null)
                            {
                                PersistEventArrayList(eventList);
                                // The restored EventArrayList is wrapped in a new DataMessageList,
                                // which replaces the field's previous instance.
                                fieldInfo.SetValue(obj, new DataMessageList(eventList));
                            }
                            else
                            {
                                PersistEventArrayList(dmList.EventArrayList);
                                fieldInfo.SetValue(obj, dmList);
                            }
                        }
                    }
                    else if (fieldType == typeof(SynchroClientStatusList))
                    {
                        SynchroClientStatusList sclList = (SynchroClientStatusList)fieldInfo.GetValue(obj);
                        if(sclList.IsPersisted)
                        {
                            EventArrayList eventList = GetPersistedArrayList(sclList.Key);
                            if (eventList != null)
                            {
                                PersistEventArrayList(eventList);
                                fieldInfo.SetValue(obj, new SynchroClientStatusList(eventList));
                            }
                            else
                            {
                                PersistEventArrayList(sclList.EventArrayList);
                                fieldInfo.SetValue(obj, sclList);
                            }
                        }
                    }
                    else if (fieldType == typeof(SubmoduleList))
                    {
                        SubmoduleList subList = (SubmoduleList)fieldInfo.GetValue(obj);
                        EventArrayList eventList = GetPersistedArrayList(subList.Key);
                        if (eventList != null)
                        {
                            PersistEventArrayList(eventList);
                            fieldInfo.SetValue(obj, new SubmoduleList(eventList));
                        }
                        else
                        {
                            PersistEventArrayList(subList.EventArrayList);
                            fieldInfo.SetValue(obj, subList);
                        }
                    }
                    else if (fieldType == typeof(ConfigFileErrorList))
                    {
                        ConfigFileErrorList cfList = (ConfigFileErrorList)fieldInfo.GetValue(obj);
                        EventArrayList eventList = GetPersistedArrayList(cfList.Key);
                        if (eventList != null)
                        {
                            PersistEventArrayList(eventList);
                            fieldInfo.SetValue(obj, new ConfigFileErrorList(eventList));
                        }
                        else
                        {
                            PersistEventArrayList(cfList.EventArrayList);
                            fieldInfo.SetValue(obj, cfList);
                        }
                    }

                    // Attributes are checked for every field, including the list fields handled
                    // above.
                    foreach (object attribute in fieldInfo.GetCustomAttributes(false))
                    {
                        Type attType = attribute.GetType();
                        if (attType == typeof(Attributes.PersistentField))
                        {
                            // The lookup uses the field name as key and runs outside any
                            // transaction. value.Value is assigned directly, so a type mismatch
                            // makes SetValue throw into the catch.
                            PersistedValue value = _persistenceDb.GetPersistedValue(fieldInfo.FieldType, fieldName);
                            if (value != null && value.Id > 0)
                            {
                                fieldInfo.SetValue(obj, value.Value);
                            }
                        }
                        else if (attType == typeof(Attributes.PersistentObject))
                        {
                            // The field name must have been registered through
                            // RegisterPersistentObject first. Otherwise the value is skipped and
                            // only an error is logged.
                            if(KeyExist(fieldName, _pObjectKeyList))
                            {
                                PersistedValue value = _persistenceDb.GetPersistedObject(fieldName);
                                if (value != null && value.Id > 0)
                                {
                                    // Requires fieldType to have a public parameterless
                                    // constructor. The new instance only converts the stored
                                    // object[] back into the object that is assigned to the field.
                                    IPersistentObject pObj = (IPersistentObject)Activator.CreateInstance(fieldType);
                                    fieldInfo.SetValue(obj, pObj.ObjectTableToObject((object[])value.Value));
                                }
                            }
                            else
                            {
                                CompactLogManager.Logger.Error("PersistenceMgr - RecoverState() ERROR : PersistentObject interface was not found in list. " +
                                                        "Variable value not recovered for key '" + fieldName + "'");
                            }
                        }
                    }
                }
                result = true;
            }
            catch (Exception exc)
            {
                string msgRemark = "Versions are too different. Recover can't be applied due to some incompatibility between the two versions.";
                CompactLogManager.Logger.Error("PersistenceMgr - RecoverState() ERROR : " + exc.ToString() + msgRemark);
                // Clear persistent data because an error occurred when recovering.
                // The persistent data has to be cleared in order to prevent an error
                // at the next start if the system will not be changed.
                // => !!! When updating, this is the NEXT version that will be in catch !!!
                ClearPersistentData();
            }
            return result;
        }

        /// <summary>
        /// Runs in its own transaction and only logs a failure, so RecoverState still returns false
        /// normally.
        /// </summary>
        private void ClearPersistentData()
        {
            DbCommand cmd = null;
            try
            {
                cmd = _persistenceDb.GetTransactCommand();
                _persistenceDb.ClearPersistentData(cmd);
                _persistenceDb.Commit(cmd);
            }
            catch (Exception exc)
            {
                _persistenceDb.Rollback(cmd);
                PersistenceError("ClearPersistentData() ERROR : persisted data were not deleted", exc);
            }
        }

        #endregion
        #region Static PersistenceError methods

        /// <summary>
        /// Used when there is no real exception: wraps a placeholder PersistenceException so the
        /// shared formatting and logging still apply.
        /// </summary>
        public static void PersistenceError(string msg)
        {
            PersistenceError(msg, new PersistenceException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
        }

        /// <summary>
        /// The message holds the namespace, class, caller text and the full original exception.
        /// </summary>
        public static void PersistenceError(string msg, Exception ex)
        {
            string temp = _namespace + " - " + "PersistenceMgr - " + msg + " - \r\n\r\nERROR : " + ex.ToString();
            try
            {
                // Throwing and catching at once gives the logged exception a filled-in stack
                // trace. The log level is chosen from the original ex, not from this wrapper.
                throw new PersistenceException(temp);
            }
            catch (Exception exc)
            {
                // In case of rebooting, the exception is considered as a normal event
                if (ex.GetType() == typeof (DBHelperBase.DbRebootingException))
                    CompactLogManager.Logger.Debug(exc.ToString());
                else
                    CompactLogManager.Logger.Error(exc.ToString());
            }
        }
        #endregion

        #region PersistenceException class

        /// <summary>
        /// Nested exception type used by PersistenceError; the message constructor prefixes a line
        /// break so the logged text starts on its own line.
        /// </summary>
        public class PersistenceException : Exception
        {
            public PersistenceException() : base() {}
            public PersistenceException(string message) : base("\r\n" + message) {}
        }

        #endregion
    }
}
