namespace CompactGPSManager.GPSLib
{
	#region Public enum description

	/// <summary>
	/// Mode values are single bits.
	/// </summary>
	public enum Fix_Indicator
	{
		NotSet = 0x0,
		Mode2D = 0x1 << 0,
		Mode3D = 0x1 << 1
	}

	/// <summary>
	/// Fix quality type; NotSet means no fix type is known.
	/// </summary>
	public enum Fix_TypeMode
	{
		NotSet = 0,
		SPS = 1,
		DSPS = 2,
		PPS = 3,
		RTK = 4
	}

	/// <summary>
	/// Defines if data contains altitude above sea level or not.
	/// </summary>
	public enum Fix_Type
	{
		NotSet = 0,
		NoAltitude = 1,
		WithAltitude = 2
	}

	public enum Fix_Mode
	{
		Auto,
		Manual
	}
	#endregion
}
