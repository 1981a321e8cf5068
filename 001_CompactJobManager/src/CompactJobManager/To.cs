/*
 * To is a MomentInfo subtype. Its constructors build a MomentInfo from raw readings or from a date
 * alone and pass it to the base constructor.
 */
using System;
using CompactPositionManager;
using CompactGPSManager;
using CompactDataTransfer;

namespace CompactJobManager
{
	/// <summary>
	/// Hold tos info sent by a client at a given moment.
	/// </summary>
	public class To : MomentInfo
	{
		public To(DateTime date, string dbbName, double usedFuelTotal, int distanceTotal, double latitude, double longitude, PositionMgr.PositionState gpsState,
            int driverId, int vehicleId, int trailerId) : this(new MomentInfo(date, dbbName, new CanInfo(usedFuelTotal, distanceTotal), new GPSPoint(latitude, longitude), gpsState, driverId, vehicleId, trailerId))
		{
			
		}

		public To(DateTime date) : this(new MomentInfo(date))
		{
			
		}

		public To(MomentInfo momentInfo) : base(momentInfo)
		{
			
		}

		public static To ObjectTableToTo(object[] o)
		{
			MomentInfo mi = MomentInfo.ObjectTableToMomentInfo(o);
			// A null from the MomentInfo parser gives null here, not an empty To.
			if (mi != null)
				return new To(mi);

			return null;
		}

		public To Clone()
		{
			// Wraps the base clone in a new To so the result keeps the To type.
			return new To(base.Clone());
		}
	}
}
