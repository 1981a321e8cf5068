/*
 * ValidityConfig keeps two integers, PositionValidity and CanValidity. The internal constructor
 * sets them without any range check, and internal getters with no setters read them.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de ValidityConfig.
	/// </summary>
	public class ValidityConfig
	{
		private int _positionValidity;
		private int _canValidity;
		
		internal ValidityConfig (int positionValidity, int canValidity)
		{
			_positionValidity = positionValidity;
			_canValidity = canValidity;
		}

		internal int PositionValidity
		{
			get{return _positionValidity;}
		}

		internal int CanValidity
		{
			get{return _canValidity;}
		}
	}
}
