/*
 * Declares a single void method that obtains the mobile list.
 */
namespace CompactModuleManager
{
    public interface IMobileListModule 
    {
        void GetMobileList();
    }
}
