/*
 * Keeps pending configuration-file moves in an EventArrayList, each stored as the object array
 * from ConfigFileError.ToObjectTable, and returns them as ConfigFileError objects rebuilt on every
 * read. The temporary file path identifies an entry: Add either appends a new row or rewrites the
 * paths of the row that has the same temp path. Every read and write locks the EventArrayList's
 * SyncRoot. Lookups by index rely on the rebuilt List having the same order as the stored rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CompactPersistenceManager;

namespace CompactConfigFileManager
{
    public class ConfigFileErrorList
    {
        #region Attributs
        private EventArrayList _eal;
        #endregion

        #region Constructeur
        public ConfigFileErrorList(string key)
        {
            _eal = new EventArrayList(key);
        }
        public ConfigFileErrorList(string key, bool synchronized)
        {
            _eal = new EventArrayList(key, synchronized);
        }
        /// <summary>
        /// Keeps a reference to the given EventArrayList, so changes made through this wrapper also
        /// appear through that instance.
        /// </summary>
        public ConfigFileErrorList(EventArrayList eal)
        {
            _eal = eal;
        }
        #endregion

        #region Methodes
        public String Key
        {
            get
            {
                return _eal.Key;
            }
        }
        /// <summary>
        /// Builds a new list on each call, so callers can enumerate or change it while the stored
        /// rows change. Each stored row must be an object[], or the foreach cast throws.
        /// </summary>
        public List<ConfigFileError> List
        {
            get
            {
                List<ConfigFileError> cfgFileErrorList = new List<ConfigFileError>();
                lock (this.SyncRoot)
                {
                    foreach (object[] cfgFileErrorObject in this._eal.List)
                        cfgFileErrorList.Add(ConfigFileError.ObjectTableToConfigFileError(cfgFileErrorObject));
                }
                return cfgFileErrorList;
            }
        }
        public EventArrayList EventArrayList
        {
            get
            {
                return _eal;
            }
        }
        public Int32 Count
        {
            get
            {
                return _eal.Count;
            }
        }
        public Object SyncRoot
        {
            get
            {
                return _eal.SyncRoot;
            }
        }
        public int GetIndex(ConfigFileError item)
        {
            return GetIndex(item.TempCfgFile);
        }
        /// <summary>
        /// Does a linear search with == on TempCfgFile and returns the position of the first match,
        /// or -1 if there is none. Enumerating List takes SyncRoot again inside this lock; Monitor
        /// lets a thread re-enter a lock it already holds.
        /// </summary>
        private int GetIndex(string tempCfgFile)
        {
            int i = -1; // tempCfgFile is unique => Index 0 or more
            int k = 0;
            lock (this.SyncRoot)
            {
                foreach (ConfigFileError cfg in this.List)
                {
                    if (cfg.TempCfgFile == tempCfgFile)
                    {
                        i = k;
                        break;
                    }
                    k++;
                }
            }
            return i;
        }
        /// <summary>
        /// A negative index returns null. An index past the end is passed to EventArrayList.GetItem
        /// without a check.
        /// </summary>
        public ConfigFileError GetItem(int index)
        {
            ConfigFileError item;
            if (index >= 0)
            {
                lock (this.SyncRoot)
                {
                    item = ConfigFileError.ObjectTableToConfigFileError((object[])this._eal.GetItem(index));
                }
            }
            else
                return null;
            return item;
        }
        /// <summary>
        /// If the temp path is already listed, only MobileCfgFile and BackupFile are replaced and
        /// the stored ReadOnly is kept. For example, adding ("t","m2","b2",true) over
        /// ("t","m","b",false) gives ("t","m2","b2",false).
        /// </summary>
        public void Add(ConfigFileError item)
        {
            int index = GetIndex(item);
            if (index == -1)
            {
                lock (this.SyncRoot)
                {
                    this._eal.Add(item.ToObjectTable());
                }
            }
            else // Modification des chemins
            {
                ConfigFileError newCfgFileError = GetItem(index);
                newCfgFileError.MobileCfgFile = item.MobileCfgFile;
                newCfgFileError.BackupFile = item.BackupFile;
                this.Update(index, newCfgFileError);
            }
        }
        /// <summary>
        /// A temp path that is not in the list is ignored.
        /// </summary>
        public void Remove(string tempCfgFile)
        {
            int index = GetIndex(tempCfgFile);
            if (index > -1)
                this.RemoveAt(index);
        }
        public void RemoveAt(int index)
        {
            lock (this.SyncRoot)
            {
                this._eal.RemoveAt(index);
            }
        }
        public void Clear()
        {
            lock (this.SyncRoot)
            {
                this._eal.Clear();
            }
        }
        public IEnumerator GetEnumerator()
        {
            return this.List.GetEnumerator();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the freshly built List. It is a snapshot that stays valid while rows are
        /// removed, so ConfigFileMgr can retry entries and delete them in the same loop.
        /// </summary>
        public List<ConfigFileError> Clone()
        {
            return this.List;
        }
        private void Update(int index, ConfigFileError item)
        {
            lock (this.SyncRoot)
            {
                this._eal.Update(index, item.ToObjectTable());
            }
        }
        #endregion
    }
}
