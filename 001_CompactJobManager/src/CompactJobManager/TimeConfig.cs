/*
 * TimeConfig holds four integer limits. They are passed in the order undefined, inactivity,
 * position manager inactivity and bad state, and are exposed through read-only internal getters.
 * No unit or range check is applied to them here, so zero or negative values are kept as given.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de TimeConfig.
	/// </summary>
	public class TimeConfig
	{
		private int _maxUndefined;
		private int _maxInactivity;
		private int _maxPosMgrInactivity;
		private int _maxBadState;
		
		internal TimeConfig (int maxUndefined, int maxInactivity, int maxPosMgrInactivity, int maxBadState)
		{
			_maxUndefined = maxUndefined;
			_maxInactivity = maxInactivity;
			_maxPosMgrInactivity = maxPosMgrInactivity;
			_maxBadState = maxBadState;
		}

		internal int MaxUndefined
		{
			get{return _maxUndefined;}
		}

		internal int MaxInactivity
		{
			get{return _maxInactivity;}
		}

		internal int MaxPosMgrInactivity
		{
			get{return _maxPosMgrInactivity;}
		}

		internal int MaxBadState
		{
			get{return _maxBadState;}
		}
	}
}
