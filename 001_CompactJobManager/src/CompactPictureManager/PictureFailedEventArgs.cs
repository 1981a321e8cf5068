/*
 * Declares a void callback that receives the Exception for a failed picture.
 */
using System;

namespace CompactPictureManager
{
	#region Public delegate description
	public delegate void PictureFailedEventHandler(Exception ex);
	#endregion
}
