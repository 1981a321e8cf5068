/*
 * Minimal logging sink with error and debug levels.
 */
namespace XPFCore.Services.ServiceInterfaces
{
    public interface ILoggerService
    {
        void Error(string msg);
        void Debug(string msg);
    }
}
