/*
 * Event data that carries one States value, set in the constructor and then read-only.
 */
using System;

namespace CompactGPSManager.GPSLib
{
	public class GpsCommStateEventArgs : EventArgs
	{
		private States state;
		public States State
		{
			get
			{
				return this.state;
			}
		}
		public GpsCommStateEventArgs(States state)
		{
			this.state = state;
		}
	}
}
