/*
 * PlanningWrongOrderConfig wraps one flag, set by code in this assembly at construction and only
 * readable afterwards.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de PlanningWrongOrderConfig.
	/// </summary>
	public class PlanningWrongOrderConfig
	{
		private bool _enabled;

		internal PlanningWrongOrderConfig (bool enabled)
		{
			_enabled = enabled;
		}

		internal bool Enabled
		{
			get{return _enabled;}
		}
	}
}
