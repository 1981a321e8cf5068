/*
 * Declares two separate interfaces that share the same GetParameters(bool) signature.
 */
namespace CompactModuleManager
{
    public interface IDeviceParametrableModule 
    {
        void GetParameters(bool refresh);
    }

    public interface IParametrableModule
    {
        void GetParameters(bool refresh);
    }
}
