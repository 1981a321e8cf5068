/*
 * Declares the PictureFormat enum, with JPEG as zero and BMP as one.
 */
namespace CompactPictureManager
{
	#region Public enum description
	public enum PictureFormat
	{
		JPEG	= 0,
		BMP     = 1
	}
	#endregion
}
