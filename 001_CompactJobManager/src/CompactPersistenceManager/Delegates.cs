/*
 * Declares five void callbacks for set, update, insert, remove-at and clear on a keyed ArrayList.
 * Clear passes only the key; the others also pass the list, plus an index and an item where
 * relevant.
 */
namespace CompactPersistenceManager
{
    #region Public delegate description
    public delegate void EventArrayListSetEventHandler(string key, System.Collections.ArrayList al);
    public delegate void EventArrayListUpdateEventHandler(int index, object item, string key, System.Collections.ArrayList al);
    public delegate void EventArrayListInsertEventHandler(int index, object item, string key, System.Collections.ArrayList al);
    public delegate void EventArrayListRemoveAtEventHandler(int index, string key, System.Collections.ArrayList al);
    public delegate void EventArrayListClearEventHandler(string key);
    #endregion
}
