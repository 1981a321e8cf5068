/*
 * Declares one parameter-loading method that takes a refresh flag.
 */
namespace CompactModuleManager
{
    public interface IDeviceInfoModule 
    {
        void GetParameters(bool refresh);
    }
}
