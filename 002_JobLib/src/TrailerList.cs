/*
 * A List of Trailer whose Add, Remove and GetIndexOf all take the lock exposed as SyncRoot. Add
 * skips items that Contains already finds, whereas Remove and GetIndexOf locate items by Id. Code
 * that enumerates the list should hold SyncRoot, as the copy constructor does on the source list.
 */
using System;

namespace JobLib
{	
	#region Trailer List
    public class TrailerList : System.Collections.Generic.List<Trailer>
    {  
		private object _syncRoot = new object();

		
		public TrailerList():base() {}
        public TrailerList(TrailerList trailerList):base() 
        {
			lock(trailerList.SyncRoot) 
			{
				foreach(Trailer driver in trailerList) Add(driver);
			}		
		}
		
							
		public object SyncRoot 
		{
			get 
			{
				return _syncRoot;
			}
		}	
		
		public int GetIndexOf(Trailer trailer) 
		{
			int index = -1;
			lock(_syncRoot) 
			{
				for(int i=0; i < Count; i++) 
				{
					// Returns the first position with an equal Id, or -1; a null argument throws
					// NullReferenceException once the list has any items.
					if (this[i].Id == trailer.Id) {
						index = i;
						break;
					}
				}
			}
			return index;
		}

		public bool Remove(Trailer trailer) 
		{
			bool removed = false;
			lock(_syncRoot) 
			{
				// GetIndexOf takes the same lock again, and Monitor locks are reentrant, so this
				// nested call on the same thread does not block.
				int index = GetIndexOf(trailer);
				if (index > -1) 
				{
					base.Remove(this[index]);
					removed = true;
				}
			}
			return removed;
		}

		public void Add(Trailer trailer) 
        {			
			lock(_syncRoot)
			{
				if (!base.Contains(trailer))
				{
					base.Add(trailer);
				}
			}
		}
    }
	#endregion
}
