using System;

namespace CompactGPSManager.GPSLib
{
	/// <summary>
	/// A fix as the receiver sent it: decimal degrees (south and west negative), altitude above
	/// sea level in metres, and the satellite date and time (UTC).
	/// </summary>
	public class Position
	{
		private decimal latitude;
		private decimal longitude;
		private decimal altitude;
		private DateTime satDate;
		private DateTime satTime;

		public Position(decimal latitude, decimal longitude, decimal altitude, DateTime satDate, DateTime satTime)
		{
			this.latitude=latitude;
			this.longitude=longitude;
			this.altitude=altitude;
			this.satDate=satDate;
			this.satTime=satTime;
		}

		public decimal Latitude_Decimal
		{
			get
			{
				return this.latitude;
			}
		}

		public decimal Longitude_Decimal
		{
			get
			{
				return this.longitude;
			}
		}

		public decimal Altitude
		{
			get
			{
				return this.altitude;
			}
		}

		/// <summary>
		/// Only the date part is meaningful.
		/// </summary>
		public DateTime SatDate
		{
			get
			{
				return this.satDate;
			}
		}

		/// <summary>
		/// Only the time of day is meaningful.
		/// </summary>
		public DateTime SatTime
		{
			get
			{
				return this.satTime;
			}
		}
	}
}
