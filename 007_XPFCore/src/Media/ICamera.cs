/*
 * Camera access: check availability, capture, display stored pictures.
 */
using System;

namespace XPFCore.Media
{
	public interface ICamera
	{
		bool IsAvailable { get; }

		void TakePicture (Action<XPFCameraResult> onDone);

		void ShowPicture (string picsPath);
	}
}
