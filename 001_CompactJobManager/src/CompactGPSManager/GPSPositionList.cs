/*
 * Keeps an ordered collection of GPSPosition in one of two modes, fixed at construction. Lists
 * built from a key or an EventArrayList are persisted: each position is stored as its object table
 * in the EventArrayList and rebuilt as a new GPSPosition on every read. The other constructors
 * keep live references in a plain List. Most members branch on _persist, changes lock SyncRoot,
 * and lookups match by GPSPosition.IsEqual rather than by reference.
 */
using System.Collections;
using System.Collections.Generic;

using CompactPersistenceManager;

namespace CompactGPSManager
{
    public class GPSPositionList
    {
        private EventArrayList _eal;
        private List<GPSPosition> _list;

        /// <summary>
        /// True for the key and EventArrayList constructors and cleared by the in-memory ones,
        /// which also create _list; exactly one of _eal and _list is ever set.
        /// </summary>
        private bool _persist = true;
        private object _syncRoot = new object();

        public GPSPositionList(string key)
        {
            _eal = new EventArrayList(key);
        }

        public GPSPositionList(string key, bool synchronized)
        {
            _eal = new EventArrayList(key, synchronized);
        }

        public GPSPositionList(EventArrayList eal)
        {
            _eal = eal;
        }

        public GPSPositionList()
        {
            _persist = false;
            _list = new List<GPSPosition>();
        }

        public GPSPositionList(ICollection<GPSPosition> c)
        {
            _persist = false;
            _list = new List<GPSPosition>(c);
        }

        /// <summary>
        /// Copies references, not clones; when the source list is persisted, its enumerator yields
        /// freshly deserialized positions, so the copy shares no objects with it.
        /// </summary>
        public GPSPositionList(GPSPositionList list)
        {
            _persist = false;
            _list = new List<GPSPosition>();

            foreach (GPSPosition g in list)
                _list.Add(g);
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

                throw new System.ApplicationException("CompactGPSManager - GPSPositionList - This list is not _persisted!!! There is no key.");
            }
        }
        /// <summary>
        /// In persisted mode each call builds a new list of new positions, so changes to the
        /// returned list or its items never reach storage; in memory mode the live _list itself is
        /// returned.
        /// </summary>
        public List<GPSPosition> List
        {
            get
            {
                if (_persist)
                {
                    List<GPSPosition> l = new List<GPSPosition>();

                    lock (SyncRoot)
                    {
                        foreach (object[] o in _eal.List)
                            l.Add(GPSPosition.ObjectTableToGPSPosition(o));
                    }

                    return l;
                }

                return _list;
            }
        }
        public EventArrayList EventArrayList
        {
            get
            {
                if (_persist)
                    return _eal;

                throw new System.ApplicationException("CompactGPSManager - GPSPositionList - This list is not _persisted!!! There is no eventArrayList.");
            }
        }
        public int Count
        {
            get 
            {
                if (_persist)
                    return _eal.Count;

                return _list.Count;
            }
        }
        /// <summary>
        /// Persisted lists lock on the EventArrayList's own SyncRoot, so this wrapper and any other
        /// code locking that same object exclude each other.
        /// </summary>
        public object SyncRoot
        {
            get 
            {
                if (_persist)
                    return _eal.SyncRoot;

                return _syncRoot;
            }
        }

        /// <summary>
        /// Persisted reads deserialize on every call, so two calls with the same index return
        /// distinct but equal objects.
        /// </summary>
        public GPSPosition GetItem(int index)
        {
            if (_persist)
            {
                lock (SyncRoot)
                {
                    return GPSPosition.ObjectTableToGPSPosition((object[])_eal.GetItem(index));
                }
            }

            return _list[index];
        }

        /// <summary>
        /// In memory mode the returned index comes from an IsEqual search, not from the append
        /// position: adding b to [a] where a.IsEqual(b) returns 0, the index of a. Monitor locks
        /// are reentrant, so GetIndex taking SyncRoot again inside this lock does not block.
        /// </summary>
        public int Add(GPSPosition item)
        {
            lock (SyncRoot)
            {
                if (_persist)
                    return _eal.Add(item.ToObjectTable());

                List.Add(item);

                return GetIndex(item);
            }
        }

        public void Insert(int index, GPSPosition item)
        {
            lock (SyncRoot)
            {
                if (_persist)
                {
                    _eal.Insert(index, item.ToObjectTable());
                    return;
                }

                _list.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (SyncRoot)
            {
                if (_persist)
                {
                    _eal.RemoveAt(index);
                    return;
                }

                _list.RemoveAt(index);
            }
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                if (_persist)
                {
                    _eal.Clear();
                    return;
                }

                _list.Clear();
            }
        }

        public IEnumerator GetEnumerator()
        {            
            return List.GetEnumerator();
        }

        /// <summary>
        /// Removes only the first item that IsEqual matches; if nothing matches, the list is
        /// unchanged.
        /// </summary>
        public void Remove(GPSPosition item)
        {
            int index = GetIndex(item);

            if (index > -1)
                RemoveAt(index);
        }

        public bool Contains(GPSPosition item)
        {
            if (GetIndex(item) > -1)
                return true;

            return false;
        }

        public List<GPSPosition> Clone(List<GPSPosition> list)
        {
            List<GPSPosition> clone = new List<GPSPosition>();

            lock (SyncRoot)
            {
                foreach (GPSPosition g in list)
                {
                    GPSPosition gpsPos = (GPSPosition)g.Clone();

                    clone.Add(gpsPos);
                }
            }

            return clone;
        }

        /// <summary>
        /// A persisted list returns List directly because it already yields new instances; an
        /// in-memory list is cloned item by item. Either way, the copies have no GpsIDPosition
        /// sources.
        /// </summary>
        public List<GPSPosition> Clone()
        {
            if (_persist)
                return List;

            return Clone(List);
        }

        /// <summary>
        /// Linear scan returning the first IsEqual match, or -1 if none. In persisted mode the list
        /// passed in is a full deserialization, so every lookup reads every stored item.
        /// </summary>
        private int GetIndex(GPSPosition item, List<GPSPosition> list)
        {
            int i = -1;
            int tempi = 0;

            lock (SyncRoot)
            {
                foreach (GPSPosition gp in list)
                {
                    if (gp.IsEqual(item))
                    {
                        i = tempi;
                        break;
                    }

                    tempi++;
                }
            }

            return i;
        }
        private int GetIndex(GPSPosition pos)
        {
            return GetIndex(pos, List);
        }        
    }
}
