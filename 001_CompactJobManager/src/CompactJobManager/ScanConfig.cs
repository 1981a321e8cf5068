/*
 * ScanConfig holds two switches, for scanning at loading and at unloading. The internal
 * constructor sets them and the internal getters read them, and nothing changes them afterwards.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de ScanConfig.
	/// </summary>
	public class ScanConfig
	{
		private bool _scanAtLoadingEnabled;
		private bool _scanAtUnloadingEnabled;
		
		internal ScanConfig (bool scanAtLoadingEnabled, bool scanAtUnloadingEnabled)
		{
			_scanAtLoadingEnabled = scanAtLoadingEnabled;
			_scanAtUnloadingEnabled = scanAtUnloadingEnabled;
		}

		internal bool ScanAtLoadingEnabled
		{
			get{return _scanAtLoadingEnabled;}
		}

		internal bool ScanAtUnloadingEnabled
		{
			get{return _scanAtUnloadingEnabled;}
		}
	}
}
