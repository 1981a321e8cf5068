/*
 * Pairs a panel with a ModuleLib.IModule so one object serves both module interfaces. The three
 * ModuleLib.IModule calls are passed unchanged to the wrapped logic, while the other IModule
 * interface only returns the stored panel.
 */
using System.Windows.Forms;
using ModuleLib;

namespace CompactModuleManager {
  /// <summary>
  /// Bundles a 2.0 module with a panel.
  /// </summary>
  internal class ModuleBundle : IModule, ModuleLib.IModule {
    private readonly Panel _panel;
    private readonly ModuleLib.IModule _logic;

    public ModuleBundle(Panel panel, ModuleLib.IModule logic) {
      _panel = panel;
      _logic = logic;
    }

    void ModuleLib.IModule.Init(bool isBack) {
      _logic.Init(isBack);
    }

    void ModuleLib.IModule.TranslateCustomControls() {
      _logic.TranslateCustomControls();
    }

    void ModuleLib.IModule.OnShow() {
      _logic.OnShow();
    }

    Panel IModule.ModulePanel { get { return _panel; } }
  }
}
