namespace CompactGPSManager.GPSLib
{
	/// <summary>
	/// Speed over ground and track (degrees from true north).
	/// </summary>
	public class Movement
	{
		private decimal speedKnots;
		private decimal track;

		public Movement(decimal speedKnots, decimal track)
		{
			this.speedKnots=speedKnots;
			this.track=track;
		}

		public decimal SpeedKnots
		{
			get
			{
				return this.speedKnots;
			}
		}

		/// <summary>
		/// One knot is 1.852 km/h.
		/// </summary>
		public decimal SpeedKph
		{
			get
			{
				return this.speedKnots*1.852m;
			}
		}

		public decimal Track
		{
			get
			{
				return this.track;
			}
		}
	}
}
