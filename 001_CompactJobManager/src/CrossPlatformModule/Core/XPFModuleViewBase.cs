/*
 * Base view contract whose only member exposes the Panel hosting a module.
 */
using CompactLogManager;
using XPFCore;
using CrossPlatformModule.Modules;
using CompactUtilities;
using System.Windows.Forms;

namespace CrossPlatformModule.Core
{
    public interface XPFModuleViewBase
    {
        Panel ModulePanel { get; }

    }

}
