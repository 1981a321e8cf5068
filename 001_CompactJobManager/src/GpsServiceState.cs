/*
 * Declares GPS service states: Unknown is -1, and the rest run from 0 to 5.
 */
#region Public description of Gps device state
public enum GpsServiceState
{
	Off = 0,
	On  = 1,
	StartingUp = 2,
	ShuttingDown = 3,
	Unloading = 4,
	Uninitialized = 5,
	Unknown = -1,
}
#endregion
