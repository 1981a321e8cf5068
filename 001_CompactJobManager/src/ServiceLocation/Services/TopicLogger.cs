/*
 * Debug logger that is switched on or off by a boolean synchronized parameter whose name the
 * caller supplies.
 */
using System;

namespace ServiceLocation.Services
{
    public class TopicLogger : ILogger
    {
        private readonly CompactUtilities.SynchronizedParameters.SynchedParameter<bool> _enabled;

        /// <summary>
        /// With the defaults, the logger reads the device-or-project parameter and stays silent
        /// until that parameter becomes true.
        /// </summary>
        public TopicLogger(string paramName, CompactUtilities.SynchronizedParameters.ParameterType type = CompactUtilities.SynchronizedParameters.ParameterType.DEVICE_OR_PROJECT, bool enabled = false)
        {
            _enabled = new CompactUtilities.SynchronizedParameters.SynchedParameter<bool>(paramName, Convert.ToBoolean, type, enabled);
        }

        /// <summary>
        /// Formatting is skipped when there are no arguments, so literal braces survive.
        /// </summary>
        void ILogger.Log(string format, params object[] parameters)
        {
            if (_enabled.Value)
            {
                if (parameters.Length > 0)
                    format = string.Format(format, parameters);
                CompactLogManager.Logger.Debug(format);
            }
        }
    }
}
