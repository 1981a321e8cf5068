/*
 * SignatureConfig holds two switches, for signing at loading and at unloading. They are set by the
 * internal constructor, read through internal getters and have no setters, so they stay as built.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Summary description for SignatureConfig.
	/// </summary>
	public class SignatureConfig
	{
		private bool _signatureAtLoadingEnabled;
		private bool _signatureAtUnloadingEnabled;
		
		internal SignatureConfig (bool signatureAtLoadingEnabled, bool signatureAtUnloadingEnabled)
		{
			_signatureAtLoadingEnabled = signatureAtLoadingEnabled;
			_signatureAtUnloadingEnabled = signatureAtUnloadingEnabled;
		}

		internal bool SignatureAtLoadingEnabled
		{
			get{return _signatureAtLoadingEnabled;}
		}

		internal bool SignatureAtUnloadingEnabled
		{
			get{return _signatureAtUnloadingEnabled;}
		}
	}
}
