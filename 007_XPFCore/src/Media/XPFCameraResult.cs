/*
 * Outcome of a camera capture: the chosen image, plus an OK or CANCEL flag.
 */
namespace XPFCore.Media
{
	public class XPFCameraResult
	{
		public enum CamResult
		{
			OK = 1,
			CANCEL = 0
		}

		public readonly XPFImageFile Image;
		public readonly CamResult Result;

		public XPFCameraResult(XPFImageFile image, CamResult res)
		{
			Image = image;
			Result = res;
		}
	}
}
