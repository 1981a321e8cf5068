/*
 * PackagingConfig carries four packaging switches: enabled at loading, enabled at unloading,
 * absolute mode and forced encoding. The constructor and the getters are internal, so only code in
 * this assembly creates or reads them. No setter exists, so the values stay as built.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de PackagingConfig.
	/// </summary>
	public class PackagingConfig
	{
		private bool _packagingAtLoadingEnabled;
		private bool _packagingAtUnloadingEnabled;
		private bool _packagingAbsoluteMode;
		private bool _packagingForcedEncoding;
		
		/// <summary>
		/// The arguments map one to one, in order, onto the four fields.
		/// </summary>
		internal PackagingConfig (
				bool	packagingAtLoadingEnabled, 
				bool	packagingAtUnloadingEnabled, 
				bool	packagingAbsoluteMode, 
				bool	packagingForcedEncoding)
		{
			_packagingAtLoadingEnabled = packagingAtLoadingEnabled;
			_packagingAtUnloadingEnabled = packagingAtUnloadingEnabled;
			_packagingAbsoluteMode = packagingAbsoluteMode;
			_packagingForcedEncoding = packagingForcedEncoding;
		}

		internal bool PackagingAtLoadingEnabled
		{
			get{return _packagingAtLoadingEnabled;}
		}

		internal bool PackagingAtUnloadingEnabled
		{
			get{return _packagingAtUnloadingEnabled;}
		}

		internal bool PackagingAbsoluteMode
		{
			get{return _packagingAbsoluteMode;}
		}

		internal bool PackagingForcedEncoding
		{
			get{return _packagingForcedEncoding;}
		}
	}
}
