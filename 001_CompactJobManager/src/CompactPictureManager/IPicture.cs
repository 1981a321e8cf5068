/*
 * Declares a single parameterless void method, SoundPictureTaken.
 */
namespace CompactPictureManager
{
	public interface IPicture
	{
		void SoundPictureTaken();
	}
}
