/*
 * Holds two boolean flags, set once through the internal constructor and exposed read-only to code
 * in the same assembly.
 */
namespace CompactModuleManager {
  public class MenuConfig {
    private bool _stopsEnabled;
    private bool _toOfficeEnabled;

    internal MenuConfig(bool stopsEnabled, bool toOfficeEnabled) {
      _stopsEnabled = stopsEnabled;
      _toOfficeEnabled = toOfficeEnabled;
    }

    internal bool StopsEnabled { get { return _stopsEnabled; } }
    internal bool ToOfficeEnabled { get { return _toOfficeEnabled; } }
  }
}
