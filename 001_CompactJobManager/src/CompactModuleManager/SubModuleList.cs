/*
 * Keeps a keyed, ordered list of submodule numbers in an EventArrayList and uses it as a
 * back-navigation stack. Reads and removals check bounds and return -1 or false instead of
 * throwing, so an empty list is safe to query.
 */
using System;
using CompactPersistenceManager;

namespace CompactModuleManager {
  public class SubmoduleList {
    private EventArrayList _eal;

    public SubmoduleList(string key) {
      _eal=new EventArrayList(key);
    }

    public SubmoduleList(EventArrayList eal) {
      _eal=eal;
    }

    public string Key {
      get {
        return(_eal.Key);
      }
    }

    public EventArrayList EventArrayList {
      get {
        return _eal;
      }
    }

    /// <summary>
    /// Boxes the int into the underlying list; GetItem later unboxes it with an int cast.
    /// </summary>
    public int Add(int subModuleAsInt) {
      return _eal.Add(subModuleAsInt);
    }

    /// <summary>
    /// On an empty list the index is -1, so RemoveAt declines and nothing happens.
    /// </summary>
    public void RemoveLast() {
      RemoveAt(Count-1);
    }

    public bool RemoveAt(int index) {
      bool removed=false;
      if ((index>-1)&&(index<Count)) {
        _eal.RemoveAt(index);
        removed=true;
      }
      return(removed);
    }

    public void Clear() {
      _eal.Clear();
    }

    public int Count {
      get {
        return(_eal.Count);
      }
    }

    public int GetLastItem() {
      return(GetItem(Count-1));
    }

    public int GetItem(int index) {
      int subModuleAsInt=-1;

      if ((index>-1)&&(index<Count)) {
        subModuleAsInt=(int)_eal.GetItem(index);
      }

      return subModuleAsInt;
    }

    /// <summary>
    /// Pops the current entry and returns the new top, e.g. [3, 5, 7] becomes [3, 5] and returns 5;
    /// with one or zero entries it returns -1.
    /// </summary>
    public int GetPrevious() {
      RemoveLast();

      return GetLastItem();
    }

  }
}
