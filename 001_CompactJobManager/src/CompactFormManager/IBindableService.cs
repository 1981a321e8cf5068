/*
 * Declares a service that holds a MainBinder reference, a loaded flag and a Close method.
 */
namespace CompactFormManager
{
	public interface IBindableService
	{
		MainBinder MainBinder { get; set; }

		bool IsLoaded { get; set; }

		void Close();
	}
}
