/*
 * From is the MomentInfo used as the From side of a FromTo. Each constructor first builds a
 * MomentInfo, either from raw CAN and GPS values or from a date alone, and hands it to the base
 * copy constructor. ObjectTableToFrom returns null whenever MomentInfo.ObjectTableToMomentInfo
 * does, and Clone wraps a cloned base in a new From.
 */
using System;

using CompactUtilities;
using CompactDataTransfer;
using CompactGPSManager;
using CompactPositionManager;

namespace CompactJobManager
{
	
	public class From : MomentInfo
	{
		public From (DateTime date, string dbbName, double usedFuelTotal, int distanceTotal, double latitude, double longitude, PositionMgr.PositionState gpsState, int driverId, int vehicleId, int trailerId)
			: this (new MomentInfo (date, dbbName, new CanInfo (usedFuelTotal, distanceTotal), new GPSPoint (latitude, longitude), gpsState, driverId, vehicleId, trailerId))
		{
		}

		public From (DateTime date)
			: this (new MomentInfo (date))
		{
		}
		
		public From (MomentInfo momentInfo)
			: base (momentInfo)
		{
		}
		
		public static From ObjectTableToFrom (object[] o)
		{
			MomentInfo momentInfo = MomentInfo.ObjectTableToMomentInfo (o);
			if (momentInfo != null)
				return new From (momentInfo);
			else
				return null;
		}
		
		public From Clone ()
		{
			return new From (base.Clone ());
		}
	}
}
