/*
 * Adds format-string overloads that build the message, then call the plain logger methods.
 */
namespace XPFCore.Services.ServiceInterfaces
{
    public static class LoggerServiceExtensions
    {
        public static void Error(this ILoggerService logger, string format, params object[] parameters)
        {
            logger.Error(GetMsg(format, parameters));
        }

        public static void Debug(this ILoggerService logger, string format, params object[] parameters)
        {
            logger.Debug(GetMsg(format, parameters));
        }

        /// <summary>
        /// Formats only when arguments are given, so ("a{0}", 5) gives "a5" while a lone "{x}"
        /// passes through unchanged instead of throwing.
        /// </summary>
        private static string GetMsg(string format, object[] parameters)
        {
            if (parameters.Length > 0)
            {
                format = string.Format(format, parameters);
            }

            return format;
        }
    }
}
