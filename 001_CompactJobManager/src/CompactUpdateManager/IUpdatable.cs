using CompactConnectionManager;
using CompactLogManager;

namespace CompactUpdateManager
{
    /// <summary>
    /// Interface for client side module synchronisation
    /// </summary>
    public interface IUpdatable : IConnectable
    {
        /// <summary>
        /// Gets current module version
        /// </summary>
        ModuleVersion GetCurrentVersion();
        /// <summary>
        /// Gets platform the module is designed for
        /// </summary>
        /// <returns>the platform the module is designed for</returns>
        string GetPlatform();
        /// <summary>
        /// Gets architecture on which module was compiled
        /// </summary>
        string GetArchitecture();
        /// <summary>
        /// Gets the module group name (server side reference)
        /// </summary>
        string GetGroup();
        /// <summary>
        /// Gets the module name (server side reference)
        /// </summary>
        string GetName();
    }
}
