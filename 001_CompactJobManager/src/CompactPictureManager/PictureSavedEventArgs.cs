/*
 * Declares a void callback that receives the saved file as a FileInfo.
 */
using System.IO;

namespace CompactPictureManager
{
	#region Public delegate description
	public delegate void PictureSavedEventHandler(FileInfo fi);
	#endregion
}
