/*
 * Global logger access, which starts as a silent NoLogger so logging works before setup.
 */
using XPFCore.Services.ServiceInterfaces;
using XPFCore.Services.Utils;

namespace XPFCore.Services
{
    public static class ServiceManager
    {

        public static ILoggerService Logger
        {
            get { return _logger.Instance; }
            set { _logger.Instance = value; }
        }
        static Service<ILoggerService> _logger = new Service<ILoggerService>(new NoLogger());
    }
}
