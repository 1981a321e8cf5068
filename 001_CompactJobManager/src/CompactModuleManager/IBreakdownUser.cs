/*
 * Declares a getter for a breakdown submodule and an init hook that takes an isBack flag.
 */
namespace CompactModuleManager
{
	public interface IBreakdownUser
	{
		object GetBreakdownJobSubmodule();
		void OnCustomInitBreakDown(bool isBack);
	}
}
