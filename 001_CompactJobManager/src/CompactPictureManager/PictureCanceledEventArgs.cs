/*
 * Declares a parameterless void callback type for a cancelled picture.
 */
namespace CompactPictureManager
{
	#region Public delegate description
	public delegate void PictureCanceledEventHandler();
	#endregion
}
