using XPFCore.Services.ServiceInterfaces;

namespace XPFCore.Services.Utils
{
    /// <summary>
    /// Logger that discards every message, used as the default.
    /// </summary>
    public class NoLogger : ILoggerService
    {
        void ILoggerService.Error(string msg)
        {
        }

        void ILoggerService.Debug(string msg)
        {
        }
    }
}
