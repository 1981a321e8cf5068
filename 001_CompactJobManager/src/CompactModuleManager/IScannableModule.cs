/*
 * Declares a module that accepts a scanned code passed as a string.
 */
namespace CompactModuleManager
{
    public interface IScannableModule
    {
        void Scan(string currentScannedCode);
    }
}
