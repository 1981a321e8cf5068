/*
 * A List of Vehicle whose Add, Remove and GetIndexOf serialize through a private lock exposed as
 * SyncRoot. Add ignores items that Contains already finds, while lookups and removal go by Id. The
 * copy constructor holds the source's lock while copying, and other enumerating code should do the
 * same.
 */
using System;

namespace JobLib
{	
	#region VehicleList
    public class VehicleList : System.Collections.Generic.List<Vehicle> 
    { 			
		private object _syncRoot = new object();

		public VehicleList():base() {}
        public VehicleList(VehicleList vehicleList) : base() 
        {
			lock(vehicleList.SyncRoot) 
			{
				foreach(Vehicle vehicle in vehicleList) 
					Add(vehicle);
			}		
		}
							
		public object SyncRoot 
		{
			get 
			{
				return _syncRoot;
			}
		}	
		
		public int GetIndexOf(Vehicle vehicle) 
		{
			int index = -1;
			lock(_syncRoot) 
			{
				for(int i=0; i < this.Count; i++) 
				{
					// Because the list is typed to Vehicle, this compares Vehicle's own Id rather
					// than the one Entity holds.
					if (this[i].Id == vehicle.Id) 
					{
						index = i;
						break;
					}
				}
			}
			return index;
		}

		public bool Remove(Vehicle vehicle) 
		{
			bool removed = false;
			lock(_syncRoot) 
			{
				int index = this.GetIndexOf(vehicle);
				if (index > -1) 
				{
					base.Remove(this[index]);
					removed = true;
				}
			}
			return removed;
		}

		public void Add(Vehicle vehicle)
		{			
			lock(_syncRoot)
			{
				// This duplicate check uses the element's Equals, not Id, so it can differ from
				// what GetIndexOf finds.
				if (!base.Contains(vehicle))
				{
					base.Add(vehicle);
				}
			}
		}
    }
	#endregion
}
