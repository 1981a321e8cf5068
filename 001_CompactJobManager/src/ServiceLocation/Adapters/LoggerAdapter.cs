/*
 * Forwards debug and error messages from ILoggerService to the static CompactLogManager Logger.
 */
using XPFCore.Services.ServiceInterfaces;
using CompactLogManager;

namespace ServiceLocation.Adapters
{
	public class LoggerAdapter : ILoggerService
	{
        void ILoggerService.Debug(string msg)
        {
           Logger.Debug(msg);
        }

        void ILoggerService.Error(string msg)
        {
            Logger.Error(msg);
        }
    }
}
