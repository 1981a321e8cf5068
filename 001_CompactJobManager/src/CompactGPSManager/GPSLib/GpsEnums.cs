/*
 * Declares five enums for discovery outcome, direction, lifecycle state, status and distance
 * units, each with explicit values.
 */
namespace CompactGPSManager.GPSLib
{
	#region Public enum description

	public enum AutoDiscoverStates
	{
		Testing = 0,
		FailedToOpen = 1,
		Opened = 2,
		Failed = 3,
		NoGPSDetected = 4
	}

	public enum CardinalDirection
	{
		North = 0,
		East = 1,
		South = 2,
		/// <summary>
		/// No member is assigned 3; West takes 4 and the diagonals take 5 through 8.
		/// </summary>
		West = 4,
		NorthWest = 5,
		NorthEast = 6,
		SouthWest = 7,
		SouthEast = 8,
		Stationary = 9
	}

	public enum States
	{
		AutoDiscovery = 0,
		Opening = 1,
		Running = 2,
		Stopping = 3,
		Stopped = 4
	}

	public enum StatusType
	{
		NotSet = 0,
		OK = 1,
		Warning = 2
	}

	public enum Units
	{
		Kilometers = 0,
		Miles = 1,
		Knots = 2
	}
	#endregion
}
