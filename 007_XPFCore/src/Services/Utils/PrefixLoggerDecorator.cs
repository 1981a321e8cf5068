/*
 * Wraps another logger and puts a fixed prefix before each message.
 */
using XPFCore.Services.ServiceInterfaces;

namespace XPFCore.Services.Utils
{
    public class PrefixLoggerDecorator : ILoggerService
    {
        private readonly ILoggerService _inner;
        private readonly string _prefix;

        public PrefixLoggerDecorator(string prefix, ILoggerService inner)
        {
            _prefix = prefix;
            _inner = inner;
        }

        void ILoggerService.Debug(string msg)
        {
             // Plain concatenation: prefix "[Cam] " and "ready" reach the inner logger as "[Cam]
             // ready".
             _inner.Debug(_prefix + msg);
        }

        void ILoggerService.Error(string msg)
        {
            _inner.Error(_prefix + msg);
        }
    }
}
