/*
 * Extends ModuleLib.IModule with a read-only ModulePanel of type Panel.
 */
using System.Windows.Forms;

namespace CompactModuleManager
{
	public interface IModule : ModuleLib.IModule
	{
		Panel ModulePanel { get; }

	}

}
