/*
 * A List of Driver that guards its own Add, Remove and GetIndexOf with a private lock exposed as
 * SyncRoot. Callers that enumerate should hold that lock too, as the copy constructor does with
 * its source. Add and Remove hide the List methods rather than override them, so calls made
 * through a List<Driver> reference skip the lock and the duplicate check.
 */
using System;

namespace JobLib
{   
	#region Driver List
    public class DriverList: System.Collections.Generic.List<Driver> 
    { 			
		private object _syncRoot = new object();

		public DriverList():base() {}
        public DriverList(DriverList driverList):base() 
        {
			lock(driverList.SyncRoot) 
			{
				foreach(Driver driver in driverList) 
					this.Add(driver);
			}		
		}
							
		public object SyncRoot 
		{
			get 
			{
				return _syncRoot;
			}
		}	
		
		public int GetIndexOf(Driver driver) 
		{
			int index = -1;
			lock(_syncRoot) 
			{
				for(int i=0; i < this.Count; i++) 
				{
					// Matches on Id alone, so a different Driver object with the same Id is found;
					// the first match wins and -1 means none.
					if (this[i].Id == driver.Id) 
					{
						index = i;
						break;
					}
				}
			}
			return index;
		}

		public bool Remove(Driver driver) 
		{
			bool removed = false;
			lock(_syncRoot) 
			{
				int index = this.GetIndexOf(driver);
				if (index > -1) 
				{
					base.Remove(this[index]);
					removed = true;
				}
			}
			return removed;
		}

		public void Add(Driver driver)
		{			
			lock(_syncRoot)
			{
				// Duplicates are detected with Contains, which uses the element type's Equals,
				// while GetIndexOf and Remove compare Id.
				if (!base.Contains(driver))
				{
					base.Add(driver);
				}
			}
		}
    }
	#endregion
}
