/*
 * Central access point for configuration strings from a single IParametersProvider, with
 * conversion to typed values. Until SetProvider succeeds, the provider getter throws
 * ApplicationException, so any read fails loudly instead of with a null reference. SetProvider
 * accepts only the first non-null provider, swaps the getter and subscribes to the provider's two
 * refresh events, which are relayed as project, device and combined events. Typed reads change the
 * caller's ref value only when a non-empty string converts successfully, so the caller's prior
 * value acts as the default.
 */
using System;
using CompactUtilities;

namespace ServiceLocation.Services
{
    //DESIGN OF SYNCHRONIZED PARAMETERS MECANISM
    //ParametersBag is a singleton
    //ProviderGetter uses the C# lambda expression facility to redirect a getter to the correct provider
    public class ParametersBag
    {
        #region SINGLETON
        private static ParametersBag _instance = null;
        private static readonly object _instanceLock = new object();

        private ParametersBag() {}

        /// <summary>
        /// The lock makes sure that concurrent first accesses still create only one bag.
        /// </summary>
        public static ParametersBag Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new ParametersBag();
                    }
                    return _instance;
                }
            }
        }

        #endregion singleton

        private delegate IParametersProvider ProviderGetter();
        /// <summary>
        /// A non-null value marks the provider as registered and blocks any replacement.
        /// </summary>
        private IParametersProvider _providerField;

        private ProviderGetter _providerGetter = () => { throw new ApplicationException("IParametersProvider is not set"); };
		/// <summary>
		/// Every access goes through the current getter, which throws before registration and
		/// returns the stored provider afterwards.
		/// </summary>
		private IParametersProvider _provider
		{
            get { return _providerGetter(); }
		}

		/// <summary>
		/// Null and second registrations are logged and ignored without throwing. Because of that
		/// early return, the provider's events are subscribed to only once.
		/// </summary>
		public void SetProvider(IParametersProvider provider)
		{
            if (provider == null)
            {
                CompactLogManager.Logger.Error("Cannot set IParametersProvider to null. Call stack: " + Environment.StackTrace);
                return;
            }

            if (_providerField != null)
            {
                CompactLogManager.Logger.Error("IParametersProvider is already set. It's an instance of type " + _providerField.GetType().FullName + " and cannot be replaced with instance of type " + provider.GetType().FullName + ". Call stack: " + Environment.StackTrace);
                return;
            }

            _providerField = provider;
            _providerGetter = () => { return _providerField; };
            _providerField.OnGetParameters += PrivateOnGetParameters;
            _providerField.OnGetDeviceParameters += PrivateOnGetDeviceParameters;
		}

        public event Action<bool> OnGetProjectParameters;
        public event Action<bool> OnGetDeviceParameters;
        /// <summary>
        /// Fires after either a project or a device refresh, always after the more specific event.
        /// </summary>
        public event Action<bool> OnGetDeviceOrProjectParameters;

		void PrivateOnGetParameters (bool refresh)
		{
			Fire (OnGetProjectParameters, refresh);
			Fire (OnGetDeviceOrProjectParameters, refresh);
		}

		void PrivateOnGetDeviceParameters (bool refresh)
		{
			Fire (OnGetDeviceParameters, refresh);
			Fire (OnGetDeviceOrProjectParameters, refresh);
		}

		/// <summary>
		/// Guards against events that have no subscribers.
		/// </summary>
		void Fire (Action<bool> action, bool refresh)
		{
			if (action != null)
				action(refresh);
		}

        public void GetProjectParameter<T>(string name, Converter<string, T> convert, ref T value)
        {
            // _provider is evaluated when the method-group delegate is built, so this throws here
            // if no provider is set.
            GetParameter(name, convert, ref value, _provider.GetProjectParameterString);
        }

        public void GetDeviceParameter<T>(string name, Converter<string, T> convert, ref T value)
        {
            GetParameter(name, convert, ref value, _provider.GetDeviceParameterString);
        }

        public void GetDeviceOrProjectParameter<T>(string name, Converter<string, T> convert, ref T value)
        {
            GetParameter(name, convert, ref value, GetDeviceOrProjectParameterString);
        }

        /// <summary>
        /// Reads through the public GetLongParameterString, which also goes to the provider.
        /// </summary>
        public void GetLongParameter<T>(string name, Converter<string, T> convert, ref T value)
        {
            GetParameter(name, convert, ref value, GetLongParameterString);
        }

        public string GetLongParameterString(string name)
        {
            return _provider.GetLongParameterString(name);
        }

        /// <summary>
        /// The ref value is assigned only after conversion succeeds. For example, "abc" with
        /// Convert.ToInt32 throws FormatException, which is logged, and the value keeps its prior
        /// 20000; an empty or null string leaves it untouched without logging.
        /// </summary>
        private void GetParameter<T>(string name, Converter<string, T> convert, ref T value, Converter<string, string> get)
        {
            var s = get(name);
            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    value = convert(s);
                }
                catch (Exception e)
                {
                    CompactLogManager.Logger.Error("Error while converting parameter '" + name + "' with value '" + s + "' to " + typeof(T).FullName + " : \r\n" + e + "\r\nCallStack : " + Environment.StackTrace);
                }
            }
        }

        /// <summary>
        /// The device value takes precedence, and the project value is used only when the device
        /// string is null or empty; for example, device "" and project "30" give "30".
        /// </summary>
        private string GetDeviceOrProjectParameterString(string name)
        {
            var s = _provider.GetDeviceParameterString(name);
            if (string.IsNullOrEmpty(s))
            {
                s = _provider.GetProjectParameterString(name);
            }
            return s;
        }
    }
}
