/*
 * Keeps the items of a ListBox2Derived in a List and refreshes that control after each change,
 * serving as both the generic and the non-generic list interface. Adding and refreshing check the
 * control's InvokeRequired; when called off its thread, they pack the call and its arguments into
 * an object array, run it through ParentInvokableForm.Invoke, and let an unpacker call the same
 * method again on the UI thread. Other changes update the list on the calling thread and marshal
 * only the refresh. Mutating members dereference m_parent, so they need the parent given to the
 * internal constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace OpenNETCF.Windows.Forms
{
	public class ItemCollectionDerived : IList<ListItemDerived>, IList
	{
		private delegate int ListItemAddHandler (ListBox2Derived parent, ListItemDerived item);
		private delegate void ListRefreshHandler(ListBox2Derived parent);
		private delegate void ListItemInsertHandler(ListBox2Derived parent, ListItemDerived item, int index);
		private delegate bool ListItemRemoveHandler(ListBox2Derived parent, ListItemDerived item);

		private List<ListItemDerived> m_list = new List<ListItemDerived>();
		private object _syncRoot = new object();
		private ListBox2Derived m_parent;

		public ItemCollectionDerived()
		{
		}

		internal ItemCollectionDerived(ListBox2Derived parent)
		{
			m_parent = parent;
		}

		#region IList<ListItem> Members
		/// <summary>
		/// Ajoute un item à la liste
		/// </summary>
		/// <param name="value">Objet à ajouter</param>
		/// <returns>La nouvelle instance</returns>
		public ListItemDerived Add(ListItemDerived value)
		{
			AddItemToList(m_parent, value);
			return value;
		}

		public ListItemDerived Add(string value)
		{
			ListItemDerived newItem = new ListItemDerived(value);
			newItem.Parent = m_parent;
			Add(newItem);

			return newItem;
		}

		public int Add(object value)
		{
			// A value that is not a ListItemDerived becomes null here, and AddItemToList then
			// fails when it sets that item's Parent.
			return AddItemToList(m_parent, value as ListItemDerived);
		}

		/// <summary>
		/// Returns 1 after adding on the UI thread and -1 when the call was marshalled; neither
		/// value is the new item's index.
		/// </summary>
		private int AddItemToList(ListBox2Derived parent, ListItemDerived item)
		{
			if (parent.InvokeRequired)
			{
				// Re-entering through Invoke means the second call sees InvokeRequired as false
				// and takes the add branch.
				ListItemAddHandler method = AddItemToList;
				DoInvoke(method, parent, item);

				return -1;
			}
			else
			{
				item.Parent = m_parent;
				m_list.Add(item);

				RefreshParent(parent);
			}
			return 1;
		}

		private void DoInvoke(ListItemAddHandler listItemAddHandler, ListBox2Derived parent, ListItemDerived item)
		{
			// The outer array is Invoke's argument list and the inner array is the single object
			// the invoker receives, in the order delegate, parent, item that
			// ListItemAddHandlerInvoker unpacks.
			parent.ParentInvokableForm.Invoke(new CompactUtilities.MethodCallInvoker(ListItemAddHandlerInvoker), new object[] { new object[] { listItemAddHandler, parent, item } });
		}

		private void ListItemAddHandlerInvoker(object o)
		{
			object[] paramList = (object[])o;
			ListItemAddHandler meth = (ListItemAddHandler)paramList[0];
			ListBox2Derived lbParent = (ListBox2Derived)paramList[1];
			ListItemDerived item = (ListItemDerived)paramList[2];
			meth(lbParent, item);

		}

		public void Clear()
		{
			m_list.Clear();
			RefreshParent(m_parent);
		}

		public bool Contains(ListItemDerived value)
		{
			return m_list.Contains(value);
		}

		public bool Contains(object value)
		{
			return m_list.Contains((ListItemDerived)value);
		}

		public void CopyTo(ListItemDerived[] array, int arrayIndex)
		{
			m_list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Copies the target into a typed array, overlays the list at index, then writes the whole
		/// array back from position 0. Example: a 5-slot array and 2 items at index 3 change only
		/// slots 3 and 4. Any non-null element that is not a ListItemDerived makes the cast throw.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			ListItemDerived[] listArray = new ListItemDerived[array.Length];
			int i = 0;

			foreach (object o in array)
			{
				listArray[i++] = (ListItemDerived)o;
			}
			m_list.CopyTo(listArray, index);
			listArray.CopyTo(array, 0);
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public bool IsSynchronized
		{
			get { return true; }
		}

		public IEnumerator<ListItemDerived> GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		public int IndexOf(ListItemDerived value)
		{
			return m_list.IndexOf(value);
		}

		public int IndexOf(object value)
		{
			return m_list.IndexOf((ListItemDerived)value);
		}

		public void Insert(int index, ListItemDerived value)
		{
			InsertItemInList(m_parent, value, index);
		}

		public void Insert(int index, object value)
		{
			InsertItemInList(m_parent, value as ListItemDerived, index);
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Retourne un objet donné selon son index
		/// </summary>
		public ListItemDerived this[int index]
		{
			get { return m_list[index]; }
			set
			{
				m_list[index] = (ListItemDerived)value;

				RefreshParent(m_parent);
			}
		}

		object IList.this[int index]
		{
			get { return m_list[index]; }
			set
			{
				m_list[index] = (ListItemDerived)value;

				RefreshParent(m_parent);
			}
		}

		public ListItemDerived this[string text]
		{
			get
			{
				// A linear search that returns the first item whose Text matches, or null.
				foreach (ListItemDerived curItem in m_list)
				{
					if (curItem.Text == text)
					{
						return curItem;
					}
				}
				return null;
			}
		}

		public object SyncRoot
		{
			get { return _syncRoot; }
		}

		private void InsertItemInList(ListBox2Derived parent, ListItemDerived item, int index)
		{
			m_list.Insert(index, item);

			RefreshParent(parent);
		}

		private void RefreshParent(ListBox2Derived parent)
		{
			if (parent.InvokeRequired)
			{
				ListRefreshHandler method = RefreshParent;
				DoInvoke(method, parent);

				return;
			}
			parent.Refresh();
		}

		private void DoInvoke(ListRefreshHandler listRefreshHandler, ListBox2Derived parent)
		{
			parent.ParentInvokableForm.Invoke(new CompactUtilities.MethodCallInvoker(ListRefreshHandlerInvoker), new object[] { new object[] { listRefreshHandler, parent } });
		}

		private void ListRefreshHandlerInvoker(object o)
		{
			object[] paramList = (object[])o;
			ListRefreshHandler meth = (ListRefreshHandler)paramList[0];
			ListBox2Derived lbParent = (ListBox2Derived)paramList[1];
			meth(lbParent);
		}

		public void Remove(ListItemDerived value)
		{
			RemoveItemFromList(m_parent, value);
		}

		public void Remove(object value)
		{
			RemoveItemFromList(m_parent, value as ListItemDerived);
		}

		public void RemoveAt(int index)
		{
			m_list.RemoveAt(index);

			RefreshParent(m_parent);
		}

		private bool RemoveItemFromList(ListBox2Derived parent, ListItemDerived item)
		{
			// The parent is refreshed even when the item was not found and nothing changed.
			bool retVal = m_list.Remove(item);

			RefreshParent(parent);

			return retVal;
		}
		#endregion

		#region ICollection<ListItem> Members

		void ICollection<ListItemDerived>.Add(ListItemDerived item)
		{
			AddItemToList(m_parent, item);
		}

		bool ICollection<ListItemDerived>.Remove(ListItemDerived item)
		{
			return RemoveItemFromList(m_parent, item);
		}

		#endregion

		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion
	}
}
