/*
 * Declares two enums, LockScreenType and LockType, each with NONE as zero.
 */
namespace CompactFormManager
{
	#region Public enum description
	public enum LockScreenType
	{
		NONE		= 0,
		FULL		= 1,
		SEMI_FULL	= 2
	}

	public enum LockType
	{
		NONE		= 0,
		NORMAL		= 1,
		FORBIDDEN	= 2
	}
	#endregion
}
