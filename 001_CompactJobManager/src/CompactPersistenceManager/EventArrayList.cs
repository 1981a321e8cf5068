#region

using System;
using System.Collections;
using CompactThreadHandler;

#endregion

namespace CompactPersistenceManager {
    /// <summary>
    ///     Class de gestion des événements sur ArrayList
    ///     Utilisé par CompactPesistenceController pour la synchonisation ArrayList
    /// </summary>
    public class EventArrayList {
        /// <summary>
        /// Type name this list is stored under; GetTypeName returns it without needing an instance.
        /// </summary>
        private const string _typeName = "ArrayList";
        private ArrayList _al;
        /// <summary>
        /// Milliseconds each mutating call waits for the mutex before logging a timeout and doing
        /// nothing.
        /// </summary>
        private const int _timeOut = 20000;
        /// <summary>
        /// Passed to every notifier so listeners can tell which stored list changed.
        /// </summary>
        private string _key = "";
        /// <summary>
        /// Serializes all mutating calls; reads only take the SyncRoot lock and never wait on this
        /// mutex.
        /// </summary>
        private readonly ThreadMutex _mutex = new ThreadMutex();

        public EventArrayList(string key) {
            _key = key;
            _al = new ArrayList();
        }

        /// <summary>
        /// With synchronized true every single ArrayList call is locked on its own, on top of the
        /// locks taken here.
        /// </summary>
        public EventArrayList(string key, bool synchronized) {
            _key = key;
            if (synchronized)
                _al = ArrayList.Synchronized(new ArrayList());
            else
                _al = new ArrayList();
        }

        public string Key => _key;

        /// <summary>
        /// Exposes the live list, so changes made through it raise no event and are never
        /// persisted.
        /// </summary>
        public ArrayList List => _al;

        /// <summary>
        ///     retourne TRUE si l'event Insert est défini
        /// </summary>
        public bool HasInsertEvent => EventArrayListInsertNotifier != null; 

        /// <summary>
        ///     retourne TRUE si l'event Update est défini
        /// </summary>
        public bool HasUpdateEvent => EventArrayListUpdateNotifier != null;

        /// <summary>
        ///     retourne TRUE si l'event RemoveAt est défini
        /// </summary>
        public bool HasRemoveAtEvent => EventArrayListRemoveAtNotifier != null;

        /// <summary>
        ///     retourne TRUE si l'event Clear est défini
        /// </summary>
        public bool HasClearEvent => EventArrayListClearNotifier != null;

        /// <summary>
        ///     retourne TRUE si l'event Set est défini
        /// </summary>
        public bool HasSetEvent => EventArrayListSetNotifier != null;

        /// <summary>
        ///     Retourne le nombre d'éléments contenus
        /// </summary>
        public int Count {
            get {
                lock (SyncRoot)
                    return _al.Count;
            }
        }

        /// <summary>
        /// Set and Clear can swap _al for another list, so this value and the lock it gives change
        /// afterwards.
        /// </summary>
        public object SyncRoot => _al.SyncRoot;

        /// <summary>
        /// Called from finally blocks; any release failure becomes a MutexException carrying the
        /// caller's name.
        /// </summary>
        private void ReleaseMutex(string caller) {
            try {
                _mutex.ReleaseMutex();
            } catch (Exception ex) {
                throw new MutexException(caller + " : " + ex.Message);
            }
        }

        /// <summary>
        ///     Retourne l'objet contenu à la position spécifiée
        /// </summary>
        /// <param name="index"></param>
        /// <returns>Object</returns>
        public object GetItem(int index) {
            // Reads without any lock or mutex; an out-of-range index throws
            // ArgumentOutOfRangeException.
            return _al[index];
        }


        /// <summary>
        ///     Relace tous le contenu par la collection spécifiée
        /// </summary>
        /// <param name="c"></param>
        public void Set(ICollection c) {
            // On timeout the list is left as it was and the caller gets no error, only a log line.
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    lock (_al.SyncRoot) {
                        // Snapshot taken before replacing, so the old contents can be put back if
                        // the listener runs out of memory.
                        var sav = (ArrayList) _al.Clone();
                        // Copies c into a new list; a null c throws ArgumentNullException, which
                        // is logged and swallowed below.
                        _al = new ArrayList(c);
                        try {
                            OnSet(_al);
                        } catch (OutOfMemoryException) {
                            // Only OutOfMemoryException rolls back; any other listener failure
                            // keeps the new contents and is just logged.
                            _al = sav;
                            throw;
                        }
                    }

                    return;
                } catch (OutOfMemoryException) {
                    // Rethrown before the general handler so low memory reaches the caller instead
                    // of being logged away.
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - Set() ERROR : " + ex);
                } finally {
                    ReleaseMutex("Set");
                }
            } else {
                Log("EventArrayList - Set mutex timeout");
            }
        }

        /// <summary>
        ///     Ajoute un nouvelle Objet à la liste et enregistre la modification au gestionnaire de persistance
        /// </summary>
        public int Add(object item) {
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    // Stays -1 if anything other than low memory fails, so callers must check for
                    // -1 rather than expect an exception.
                    var result = -1;

                    lock (SyncRoot) {
                        result = _al.Add(item);
                        try {
                            //dispatch
                            OnItemInsert(result, item);
                        } catch (OutOfMemoryException) {
                            // Removes the first equal item, which is the new one only if no
                            // earlier equal item exists.
                            _al.Remove(item);
                            throw;
                        }
                    }

                    return result;
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - Add() ERROR : " + ex);
                } finally {
                    ReleaseMutex("Add");
                }
            } else {
                Log("EventArrayList - Add mutex timeout");
            }

            return -1;
        }

        /// <summary>
        ///     Insert un Objet à la position spécifié dans la liste et enregistre la modification
        ///     au gestionnaire de persistance
        /// </summary>
        public void Insert(int index, object item) {
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    lock (SyncRoot) {
                        // An index beyond Count throws before any event fires; the error is logged
                        // and the call returns quietly.
                        _al.Insert(index, item);
                        try {
                            //dispatch
                            OnItemInsert(index, item);
                        } catch (OutOfMemoryException) {
                            // Removes the first equal item, not necessarily the one just placed at
                            // index.
                            _al.Remove(item);
                            throw;
                        }
                    }

                    return;
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - Insert() ERROR : " + ex);
                } finally {
                    ReleaseMutex("Insert");
                }
            } else {
                Log("EventArrayList - Insert mutex timeout");
            }
        }

        /// <summary>
        ///     Met à jour un Objet à la position spécifié dans la liste et enregistre la modification
        ///     au gestionnaire de persistance
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Update(int index, object item) {
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    lock (_al.SyncRoot) {
                        // Previous value is kept so the slot can be restored if the listener runs
                        // out of memory.
                        var sav = _al[index];
                        _al[index] = item;
                        try {
                            OnItemUpdate(index, item);
                        } catch (OutOfMemoryException) {
                            _al[index] = sav;
                            throw;
                        }
                    }

                    return;
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - Update() ERROR : " + ex);
                } finally {
                    ReleaseMutex("Update");
                }
            } else {
                Log("EventArrayList - Update mutex timeout");
            }
        }

        /// <summary>
        ///     Supprime un Objet de la liste et enregistre la modification au gestionnaire de persistance
        /// </summary>
        public void Remove(object item) {
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    var idx = -1;
                    lock (SyncRoot) {
                        // The position is read before removal because the listener is only told
                        // the index, not the item.
                        idx = _al.IndexOf(item); //on sauvegarde l'emplacement avant suppression
                        object obj = null;
                        if (idx > -1) obj = _al[idx];
                        // Removing an item that is absent is allowed; then no event is raised.
                        _al.Remove(item);
                        try {
                            //dispatch
                            if (idx > -1) OnItemRemoveAt(idx); //dans le doute
                        } catch (OutOfMemoryException) {
                            // idx is always at least 0 here, since the listener is only called
                            // when the item was found.
                            _al.Insert(idx, obj);
                            throw;
                        }
                    }

                    return;
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - Remove() ERROR : " + ex);
                } finally {
                    ReleaseMutex("Remove");
                }
            } else {
                Log("EventArrayList - Remove mutex timeout");
            }
        }

        /// <summary>
        ///     Supprime l'objet de la position spécifiée
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index) {
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    lock (SyncRoot) {
                        object item = null;
                        // Item is kept so it can go back to the same index on rollback; a bad
                        // index throws first and is logged.
                        item = _al[index];
                        _al.RemoveAt(index);
                        try {
                            OnItemRemoveAt(index);
                        } catch (OutOfMemoryException) {
                            _al.Insert(index, item);
                            throw;
                        }
                    }

                    return;
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - RemoveAt() ERROR : " + ex);
                } finally {
                    ReleaseMutex("RemoveAt");
                }
            } else {
                Log("EventArrayList - RemoveAt mutex timeout");
            }
        }

        /// <summary>
        ///     Supprime tous les objets de la liste
        /// </summary>
        public void Clear() {
            if (_mutex.WaitOne(_timeOut, false)) {
                try {
                    lock (SyncRoot) {
                        // Clear empties the list in place; the rollback puts back a copy, so
                        // holders of the old reference still see it empty.
                        var sav = (ArrayList) _al.Clone();
                        _al.Clear();
                        try {
                            // The clear listener gets only the key, not the emptied list.
                            OnItemClear();
                        } catch (OutOfMemoryException) {
                            _al = sav;
                            throw;
                        }
                    }

                    return;
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception ex) {
                    Log("EventArrayList - Clear() ERROR : " + ex);
                } finally {
                    ReleaseMutex("Clear");
                }
            } else {
                Log("EventArrayList - Clear mutex timeout");
            }
        }

        /// <summary>
        ///     Retourne True si l'objet est contenu dans la liste
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(object item) {
            lock (SyncRoot)
                return _al.Contains(item);
        }

        /// <summary>
        ///     Enumération de la liste sous forme de tableau
        /// </summary>
        public object[] ToArray() {
            lock (SyncRoot)
                return _al.ToArray();
        }

        /// <summary>
        ///     retourne une concaténation entre la liste locale et la liste spécifiée
        /// </summary>
        /// <param name="eal"></param>
        /// <returns></returns>
        public ArrayList Concat(EventArrayList eal) {
            lock (SyncRoot) {
                var newlist = (ArrayList) _al.Clone();
                // Reads the other list without taking its lock; a null eal throws
                // NullReferenceException.
                newlist.AddRange(eal._al);
                return newlist;
            }
        }

        /// <summary>
        ///     Enumération de la liste
        /// </summary>
        public IEnumerator GetEnumerator() {
            // The lock covers only creating the enumerator; iterating runs unlocked and throws if
            // the list changes meanwhile.
            lock (SyncRoot)
                return _al.GetEnumerator();
        }

        public ArrayList Clone() {
            lock (SyncRoot)
                return (ArrayList) _al.Clone();
        }

        public static string GetTypeName() {
            return _typeName;
        }

        /// <summary>
        ///     Retourne la position de l'objet dans la liste
        /// </summary>
        public int IndexOf(object item) {
            lock (SyncRoot)
                return _al.IndexOf(item);
        }

        /// <summary>
        ///     Evénement lors d'une ajout d'objet dans la liste
        ///     permet d'intercepter en temps réel les modifications pour sauvegarder en
        ///     bdd avec le gestionnaire de persistance
        /// </summary>
        public event EventArrayListInsertEventHandler EventArrayListInsertNotifier;

        /// <summary>
        ///     Dispatch le message d'insertion objet à tous les abonnés (gestionnaire de persistance)
        /// </summary>
        protected virtual void OnItemInsert(int index, object item) {
            // Listeners receive the live list, so they run inside the caller's lock and must not
            // block on this mutex.
            if (HasInsertEvent) EventArrayListInsertNotifier(index, item, _key, _al);
        }

        /// <summary>
        ///     Evénement lors d'une mise à jour d'objet dans la liste
        ///     permet d'intercepter en temps réel les modifications pour sauvegarder en
        ///     bdd avec le gestionnaire de persistance
        /// </summary>
        public event EventArrayListUpdateEventHandler EventArrayListUpdateNotifier;

        /// <summary>
        ///     Dispatch le message de mise à jour d'objet à tous les abonnés (gestionnaire de persistance)
        /// </summary>
        protected virtual void OnItemUpdate(int index, object item) {
            if (HasUpdateEvent) EventArrayListUpdateNotifier(index, item, _key, _al);
        }

        /// <summary>
        ///     Evénement lors d'une suppression d'objet dans la liste
        ///     permet d'intercepter en temps réel les modifications pour sauvegarder en
        ///     bdd avec le gestionnaire de persistance
        /// </summary>
        public event EventArrayListRemoveAtEventHandler EventArrayListRemoveAtNotifier;

        /// <summary>
        ///     Dispatch le message de suppression d'objet à tous les abonnés (gestionnaire de persistance)
        /// </summary>
        protected virtual void OnItemRemoveAt(int index) {
            if (HasRemoveAtEvent) EventArrayListRemoveAtNotifier(index, _key, _al);
        }

        /// <summary>
        ///     Evénement lors d'un vidage d'objet dans la liste
        ///     permet d'intercepter en temps réel les modifications pour sauvegarder en
        ///     bdd avec le gestionnaire de persistance
        /// </summary>
        public event EventArrayListClearEventHandler EventArrayListClearNotifier;

        /// <summary>
        ///     Dispatch le message de nettoyage de la liste à tous les abonnés (gestionnaire de persistance)
        /// </summary>
        protected virtual void OnItemClear() {
            if (HasClearEvent) EventArrayListClearNotifier(_key);
        }

        /// <summary>
        ///     Evénement lors d'un remplacement d'objet dans la liste
        ///     permet d'intercepter en temps réel les modifications pour sauvegarder en
        ///     bdd avec le gestionnaire de persistance
        /// </summary>
        public event EventArrayListSetEventHandler EventArrayListSetNotifier;

        /// <summary>
        ///     Dispatch le message de modification de la liste à tous les abonnés (gestionnaire de persistance)
        /// </summary>
        protected virtual void OnSet(ArrayList al) {
            // al is the new list already stored in _al, not the collection the caller passed in.
            if (HasSetEvent) EventArrayListSetNotifier(_key, al);
        }

        #region Exceptions

        public class MutexException : Exception {
            public MutexException() { }

            /// <summary>
            /// The leading line break and prefix mark the source in multi-line logs.
            /// </summary>
            public MutexException(string message)
                : base("\r\nEventArrayList - " + message) { }

            public MutexException(string message, Exception ex)
                : base("\r\nEventArrayList - " + message, ex) { }
        }

        #endregion

        #region LOG

        private void Log(string msg) {
            CompactLogManager.Logger.Debug(msg);
        }

        #endregion
    }
}
