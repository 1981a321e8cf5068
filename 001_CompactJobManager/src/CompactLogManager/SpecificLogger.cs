using System;
using System.Collections.Generic;
using NLog;

namespace CompactLogManager
{
	/// <summary>
	/// Diagnostic logs by topic, each off until the server switches it on. They go through NLog into
	/// the file that Logger configures, each line prefixed with its type. In "only when flush" mode
	/// the lines are kept in memory, with their time, until Flush writes them.
	/// </summary>
	public static class SpecificLogger
	{
		public enum Type
		{
			Undefined,
			ConnectionManager,
			Reboot,
			MANUALSTATE,
			SYNC,
			Clock,
			FormShowDialog,
			Thread,
			Scan,
			TrafficJam
		}

		public class TypeLogger
		{
			internal readonly NLog.Logger _logger;

			internal TypeLogger(Type type)
			{
				_logger = LogManager.GetLogger("SpecificLogger." + type);
			}

			public bool IsEnabled { get; internal set; }
		}

		private static readonly Dictionary<Type, TypeLogger> _loggers = new Dictionary<Type, TypeLogger>();
		private static readonly List<KeyValuePair<NLog.Logger, LogEventInfo>> _pending = new List<KeyValuePair<NLog.Logger, LogEventInfo>>();
		private static bool _logOnlyWhenFlush = false;

		public static TypeLogger GetLogger(Type type)
		{
			lock (_loggers)
			{
				TypeLogger logger;
				if (!_loggers.TryGetValue(type, out logger))
				{
					logger = new TypeLogger(type);
					_loggers.Add(type, logger);
				}
				return logger;
			}
		}

		/// <summary>
		/// Throws ArgumentException for a name that is not a Type member.
		/// </summary>
		public static Type StringToType(string type)
		{
			return (Type)Enum.Parse(typeof(Type), type);
		}

		public static void EnableLogging(Type type)
		{
			GetLogger(type).IsEnabled = true;
		}

		public static void DisableLogging(Type type)
		{
			GetLogger(type).IsEnabled = false;
		}

		public static void EnableLogOnlyWhenFlush()
		{
			_logOnlyWhenFlush = true;
		}

		/// <summary>
		/// Lines still kept are written first.
		/// </summary>
		public static void DisableLogOnlyWhenFlush()
		{
			lock (_pending)
			{
				Flush();
				_logOnlyWhenFlush = false;
			}
		}

		public static void Debug(Type type, string message)
		{
			TypeLogger logger = GetLogger(type);
			if (logger.IsEnabled)
			{
				LogEventInfo line = LogEventInfo.Create(LogLevel.Debug, logger._logger.Name, "[" + type + "] " + message);
				lock (_pending)
				{
					if (_logOnlyWhenFlush)
					{
						_pending.Add(new KeyValuePair<NLog.Logger, LogEventInfo>(logger._logger, line));
						return;
					}
				}
				logger._logger.Log(line);
			}
		}

		/// <summary>
		/// Writes the kept lines; false when there were none.
		/// </summary>
		public static bool Flush()
		{
			lock (_pending)
			{
				foreach (KeyValuePair<NLog.Logger, LogEventInfo> line in _pending)
				{
					line.Key.Log(line.Value);
				}
				bool flushed = _pending.Count > 0;
				_pending.Clear();
				return flushed;
			}
		}
	}
}
