using System;

namespace CompactUtilities
{
    /// <summary>
    /// a generic value-getter with error handling.
    /// it can be used to get a value from any source 
    /// not just typical url string parameters or query string parameters
    /// </summary>
    public class ParameterHelper
    {
        /// <summary>
        /// Without a provider, the name itself comes back as the value, so Get would try to convert
        /// the parameter name.
        /// </summary>
        private Converter<string, string> _get = Identity;
        /// <summary>
        /// DoNothing has an (object, object, object) signature, yet it still fits ParamErrorHandler
        /// through delegate parameter contravariance.
        /// </summary>
        private ParamErrorHandler _errorHandler = DoNothing;
        /// <summary>
        /// none-value failsafe. will be set to dfault value if set to null.
        /// default value will return false instead of throwing an exception.
        /// it's useful for cases where it don't matter if a parameter is received or not.
        /// </summary>
        public ParamErrorHandler ErrorHandler { get { return _errorHandler; } set { _errorHandler = (value == null) ? DoNothing : value; } }
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="GetParameterString"> should be a function for getting a string value from a parameter name </param>
        public ParameterHelper(Converter<string, string> GetParameterString)
            : this(GetParameterString, null)
        {
        }
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="GetParameterString"> should be a function for getting a string value from a parameter name </param>
        /// <param name="errorHandler"> handler for uncaught exceptions that occur while parsing an untyped string value into a strongly typed value </param>
        public ParameterHelper(Converter<string, string> GetParameterString, ParamErrorHandler errorHandler)
        {
            // A null getter falls back to Identity, so _get is never null and GetValue never needs
            // a null check.
            _get = (GetParameterString == null) ? Identity : GetParameterString;
            // Going through the property means a null handler becomes DoNothing instead of being
            // stored as null.
            ErrorHandler = errorHandler;
        }
        /// <summary>
        /// get and parse a value from a provider.
        /// quit AFTER testing if the returned value is not null or empty string.
        /// if the convert action is not successful, the value will not be changed(ref t).
        /// Usage specimen :
        /// int id; /* this is my value */ p.Get("id", Convert.ToInt32, ref id);
        /// </summary>
        public void Get<T>(string name, Converter<string, T> convert, ref T t)
        {
            string s = GetValue(name);
            // Null or empty values leave t untouched and never reach convert, so the handler only
            // sees real parse failures.
            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    // t is assigned only when convert returns, so a throwing converter leaves the
                    // caller's value as it was.
                    t = convert(s);
                }
                catch (Exception ex)
                {
                    // A true result rethrows the original exception with its stack intact; false
                    // swallows it and t keeps its old value.
                    if (_errorHandler(name, s, ex)) throw;
                }
            }
        }
        /// <summary>
        /// gets a string parameter.
        /// usage specimen :
        /// string parameterValue = "my value"; p.Get("my parameter", ref parameterValue);
        /// </summary>
        public void Get(string name, ref string dest)
        {
            string s = GetValue(name);
            // An empty string counts as missing, so a parameter can never overwrite dest with "".
            if (!string.IsNullOrEmpty(s)) dest = s;
        }
        /// <summary>
        /// Gets the value from param name.
        /// </summary>
        private string GetValue(string name)
        {
            return _get(name);
        }
        /// <summary>
        /// identity function. this is the default string getter.
        /// </summary>
        private static string Identity(string s)
        {
            return s;
        }
        /// <summary>
        /// empty exception handler. this is the default error handler.
        /// the return value is always false which means the exception is ignored.
        /// </summary>
        public static bool DoNothing(object o, object o2, object o3)
        {
            return false;
        }
        /// <summary>
        /// rethrow the exception
        /// </summary>
        public static bool ReThrow(string name, string value, Exception ex)
        {
            // Returning true makes Get rethrow the original exception.
            return true; //do not catch exception
        }
        /// <summary>
        /// throws a new exception on catch
        /// </summary>
        public static bool ThrowNewException(string name, string value, Exception ex)
        {
            // This handler never returns, so the throw in Get is not reached and the caller sees
            // an ApplicationException wrapping the parse error.
            throw new ApplicationException(
                "error while getting parameter named '" + name + "' from value '" + value + "'",
                ex);
        }
        /// <summary>
        /// Logs the failure and returns false, so Get goes on with the destination unchanged.
        /// </summary>
        public static bool LogError(string name, string value, Exception ex)
        {
            CompactLogManager.Logger.Error("ParameterHelper : error while retrieving parameter named '" + name + "' from value '" + value + "' : " + ex.ToString());
            return false;
        }

        public delegate bool ParamErrorHandler(string paramName, string paramValue, Exception ex);
    }
}
