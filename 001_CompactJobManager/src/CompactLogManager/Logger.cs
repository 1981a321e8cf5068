/*
 * Provides a process-wide debug log on a mobile device. The first GetLogger call given a directory
 * builds one shared Logger, which configures NLog to write a timestamped text file. Static helpers
 * such as Debug, Trace and Error funnel messages through one NLog logger and keep the latest 100
 * lines in memory. Sending runs on a pool thread: current files are moved into a ToSend
 * subdirectory while new messages are buffered, a fresh file is started, then ToSend is zipped,
 * handed to ConnectionMgr and emptied, or, when sending is disabled, folded by PurgeLogs into one
 * short file.
 */
#region using

using System;
using System.Collections;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;
using NLog.Layouts;
using NLog.Targets;
using System.IO;
using CompactZipper;
using CompactUtilities;
using CompactConnectionManager;
using CompactDataTransfer;
using System.Runtime.CompilerServices;
using CompactInternetManager;
using CompactThreadHandler;

#endregion


namespace CompactLogManager
{
	public class Logger
	{
        /// <summary>
        /// Send threshold, compared with the current log file size divided by 1000 and rounded; see
        /// IsSendNeeded for a worked value.
        /// </summary>
        private const int _maxSize = 1000;

        /// <summary>
        /// Name of the watchdog reboot file; together with the WDR_ prefix below it decides how
        /// MoveLogsToSend renames a clashing file in ToSend.
        /// </summary>
        private const string _watchDogRebootFile = "WatchDogReboot.txt";
		private const string _sameNameSuffix = "_SAME_NAME";
        private const string _sameNamePrefix = "WDR_";

		/// <summary>
		/// Prefix CheckWatchDogReboot puts on a handled reboot file; the renamed file no longer
		/// matches the WatchDogReboot_*.txt search, so it is not reported again.
		/// </summary>
		private const string _treatedPrefix = "_TREATED_";
		private const string _errorRegKey = @"\SOFTWARE\MobileClient\Errors";
		/// <summary>
		/// Subdirectory of the log directory that collects files waiting to be zipped and sent.
		/// </summary>
		private const string _toSendDir = "ToSend";
		public const string DefaultLogDir = @"\logs";
		/// <summary>
		/// Subdirectory created under the caller's flashDir to keep logs that could not be zipped
		/// or read.
		/// </summary>
		public const string _errorLogsPath = "_ErrorLogs";
        /// <summary>
        /// Capacity of the in-memory last-lines buffer; Debug drops the oldest entry once it is
        /// exceeded.
        /// </summary>
        private const int MAX_LINES = 100;

		// Singleton
		private static bool _sending = false;
		/// <summary>
		/// _sending above marks a send in progress; this lock object keeps IsSendNeeded's size
		/// check and SendLogDir's file work from overlapping.
		/// </summary>
		private static object _lockSending = new object();
		/// <summary>
		/// Shared instance; GetNewLogger replaces it each time a new log file is started, so code
		/// holding an older reference keeps the previous object.
		/// </summary>
		private static Logger _log = null;
		private static string _dirName = Logger.DefaultLogDir;
		/// <summary>
		/// Set at first initialization to the log directory combined with ToSend.
		/// </summary>
		private static string _dirNameToSend = String.Empty;
		/// <summary>
		/// Path of the NLog file currently written, set by Config and read by IsSendNeeded.
		/// </summary>
		private static string _fileName = String.Empty;
		private static string _filePrefix = String.Empty;
		/// <summary>
		/// Name prefix of the single file PurgeLogs leaves when sending is disabled.
		/// </summary>
		private static string _fileToSendPrefix = "LogDisabledFile_";
        /// <summary>
        /// Recent messages with mm:ss stamps, capped at MAX_LINES, handed out and cleared by
        /// GetLastLines.
        /// </summary>
        private static ArrayList _lastlines = ArrayList.Synchronized(new ArrayList());
		private static bool _enableLastLines = true;

		/// <summary>
		/// True between StopLog and StartLog; while set, Debug appends to _tempLogs instead of
		/// writing the file.
		/// </summary>
		private static bool _logStopped = false;
		/// <summary>
		/// Messages buffered while files are being moved, replayed by OutputTempLogs into the next
		/// file.
		/// </summary>
		private static ArrayList _tempLogs = ArrayList.Synchronized(new ArrayList());

		/// <summary>
		/// Gate Trace and DebugLocal; set from the first initializing GetLogger call or later
		/// through EnableTrace and EnableDebugLocal.
		/// </summary>
		private static bool _traceEnabled = false;
		private static bool _debugLocalEnabled = false;

        /// <summary>
        /// Process running logcat, either directly or as a root shell that started logcat in the
        /// background (_logCatViaSu).
        /// </summary>
        private static Java.Lang.Process _logCatProcess = null;
        private static string _logCatFileName = "";
        private static bool _logCatStarted = false;
        /// <summary>
        /// Once StartLogCat succeeds this stays true, so every later log rotation stops and
        /// restarts logcat.
        /// </summary>
        private static bool _logCatEnabled = false;
        private static bool _logCatViaSu = false;

		/// <summary>
		/// Static NLog logger shared by all write methods; Debug locks on it to serialize writes.
		/// </summary>
		private static NLog.Logger _nlogLogger;
		/// <summary>
		/// Per-instance NLog configuration holding the single rule; EnableLevel and DisableLevel
		/// re-add the rule and reassign LogManager.Configuration so NLog picks up the change.
		/// </summary>
		private NLog.Config.LoggingConfiguration lc = new NLog.Config.LoggingConfiguration();
		private LoggingRule rule;

		/// <summary>
		/// Optional device callbacks supplying serial and mobile info and receiving watchdog reboot
		/// times; GetNewLogger carries it over to each new instance.
		/// </summary>
		private ILoggable _loggable = null;

		#region ctor
		/// <summary>
		/// Private so instances come only from GetNewLogger.
		/// </summary>
		private Logger()
		{
		}
		#endregion

		#region SINGLETON
		/// <summary>
		/// Parameterless access for code running after initialization; it throws until one of the
		/// initializing overloads has created the instance, then returns that instance unchanged.
		/// </summary>
		public static Logger GetLogger()
		{
			if (Logger._log == null)
			{
				throw new NullReferenceException("GetLogger : the first time you must call GetLogger(string flashDir, string dirName, string filePrefix, bool traceEnabled, bool debugLocalEnabled)");
			}

			return Logger.GetLogger(String.Empty);
		}

        /// <summary>
        /// Initializes with no file prefix and the current trace flags, which are false unless set
        /// earlier; once initialized the argument is ignored.
        /// </summary>
        public static Logger GetLogger(string dirName)
		{
			return Logger.GetLogger(dirName, String.Empty, _traceEnabled, _debugLocalEnabled);
		}

		public static Logger GetLogger(string dirName, string filePrefix)
		{
			return Logger.GetLogger(dirName, filePrefix, _traceEnabled, _debugLocalEnabled);
		}
		
		/// <summary>
		/// Only the first successful call uses its arguments: it stores the directories and flags,
		/// creates the log and ToSend directories and builds the instance. If either directory
		/// cannot be created it returns null and leaves the instance unset, so a later call tries
		/// again; the statics it already assigned stay changed. Every later call returns the
		/// existing instance and ignores its arguments.
		/// </summary>
		public static Logger GetLogger(string dirName, string filePrefix, bool traceEnabled, bool debugLocalEnabled)
		{
			if (Logger._log == null)
			{
				Logger._traceEnabled = traceEnabled;
				Logger._debugLocalEnabled = debugLocalEnabled;
				Logger._dirName = dirName;
				Logger._dirNameToSend = Path.Combine(Logger._dirName, Logger._toSendDir);
				Logger._filePrefix = filePrefix;

                try
                {
                    FileHelper.CreateDir(dirName);
                }
                catch (Exception)
                {
                    // couldn't create log directory
                    return null;
                }

                try
                {
                    FileHelper.CreateDir(_dirNameToSend);
                }
                catch (Exception)
                {
                    // couldn't create 'to send' directory
                    return null;
                }

                // Builds the NLog file target for the first log file.
                Logger.GetNewLogger(dirName);
			}

			return Logger._log;
		}

        /// <summary>
        /// Returns ThoSend directory path.
        /// </summary>
        public string ToSendDir
        {
            get
            {
                return _dirNameToSend;
            }
        }

        /// <summary>
        /// Returns log directory path.
        /// </summary>
        public string LogDir
        {
            get
            {
                return _dirName;
            }
        }

        public bool SendNeeded
        {
            get 
            {
                return IsSendNeeded();
            }
        }

        /// <summary>
        /// Reports whether the current log file has reached the send threshold. It returns false
        /// without checking while a send is running, and false on any error, which is logged. The
        /// size from FileHelper.GetSize is divided by 1000 and rounded: 999600 gives 999.6, rounded
        /// to 1000, which meets _maxSize and returns true; 999400 rounds to 999 and returns false.
        /// </summary>
        public bool IsSendNeeded()
        {
            bool ret = false;
            try
            {
                if (!Logger._sending)
                {
                    lock (Logger._lockSending)
                    {
                        int size = Convert.ToInt32(Math.Round(((FileHelper.GetSize(Logger._fileName) / 1000d)), 0));
                        if (size >= _maxSize)
                        {
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Error("Logger - IsSendNeeded() ERROR : " + exc.ToString());
            }

            return ret;
        }

		public static string GetErrorRegKey()
		{
			return Logger._errorRegKey;
		}

		/// <summary>
		/// Replaces the shared instance with a new one writing to a freshly named file in dirName.
		/// Only the ILoggable is carried across; anything else attached to the old instance, such
		/// as event subscribers, stays on the old object. The level calls leave Debug as the only
		/// enabled level, the one level every write method here uses.
		/// </summary>
		private static void GetNewLogger(string dirName)
		{
				ILoggable loggable = null;
				if (Logger._log != null)
				{
					loggable = Logger._log._loggable;
				}

				Logger._log = new Logger();
				Logger._log.Config(dirName);

                _log.EnableLevel("debug");
                _log.DisableLevel("info");
                _log.DisableLevel("warn");
                _log.DisableLevel("error");
                _log.DisableLevel("fatal");

                if (loggable != null)
				{
					Logger._log.EnableLogging(loggable);
				}
		}

        #region jalmera
        /// <summary>
        /// Configure NLog
        /// </summary>
        public void Config(string dirName)
		{
			FileTarget ft = new FileTarget();

            // The name joins the directory, '/', the prefix, 'log_' and the current time as
            // yyMMdd_HHmmss with '.txt', so with prefix 'app_' it reads
            // app_log_<yyMMdd>_<HHmmss>.txt; two calls in the same second target the same file.
            Logger._fileName = dirName + "/" + Logger._filePrefix + "log_" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("yyMMdd_HHmmss") + ".txt";
            ft.FileName = Logger._fileName;
            ft.Name = "file";

            string err = String.Empty;
            // If setting the formatted layout throws, a plainer time layout is used instead and
            // the error is logged only once the logger exists below.
            try
            {
                // test layer
                ft.Layout = "${date:format=HH\\:mm\\:ss}: ${message}";
            }
            catch (Exception exc)
            {
                err = "Logger - Config() ERROR #24217: " + exc.Message;
                ft.Layout = "${time}: ${message}";
            }

            // Rule for all logger names from Debug upward, attached to this instance's
            // configuration; assigning LogManager.Configuration activates it.
            rule = new LoggingRule("*", LogLevel.Debug, ft);

			this.lc.LoggingRules.Add(rule);
			LogManager.Configuration = this.lc;
			_nlogLogger = LogManager.GetLogger("logger");

            // Logged only here, after _nlogLogger is set, so the message can reach the new file,
            // or the buffer while logging is stopped.
            if (!String.IsNullOrEmpty(err))
            {
                Debug(err);
            }
		}

		/// <summary>
		/// Returns a copy of the buffered recent lines and empties the buffer, so each line is
		/// returned at most once; both steps run under the same lock.
		/// </summary>
		public static ArrayList GetLastLines()
		{
            ArrayList tmp;
            lock (_lastlines)
            {
                tmp = (ArrayList)_lastlines.Clone();
                _lastlines.Clear();
            }
			return tmp;
		}

		/// <summary>
		/// Switches NLog logging off globally through LogManager; EnableLogging turns it back on.
		/// </summary>
		public void DisableLogging()
		{
			LogManager.DisableLogging();
		}

		public void EnableLogging()
		{
			LogManager.EnableLogging();
		}

		/// <summary>
		/// Enables one level by its NLog name, such as debug or info, on the shared rule. The rule
		/// list is cleared before the rule is re-added so it is not listed twice, and the
		/// configuration is reassigned so NLog reloads it. Config must have run first, since both
		/// rule and LogManager.Configuration are needed.
		/// </summary>
		public void EnableLevel(string level)
		{
			LogManager.Configuration.LoggingRules.Clear();
			rule.EnableLoggingForLevel(NLog.LogLevel.FromString(level));
			this.lc.LoggingRules.Add(rule);
			LogManager.Configuration = this.lc;
		}

		/// <summary>
		/// Mirror of EnableLevel that turns one level off on the shared rule.
		/// </summary>
		public void DisableLevel(string level)
		{
			LogManager.Configuration.LoggingRules.Clear();
			rule.DisableLoggingForLevel(NLog.LogLevel.FromString(level));
			this.lc.LoggingRules.Add(rule);
			LogManager.Configuration = this.lc;
		}
		#endregion jalmera

        /// <summary>
        /// Returns the StackTrace text of an exception raised and caught right here, giving stack
        /// text without a real failure; StackInfo writes it to the log.
        /// </summary>
        public static string GetStackInfo()
        {
            string msg = String.Empty;

            // contournement ok : pas d'erreur
            try
            {
                throw new Exception("GetStackInfo()");
            }
            catch (Exception exc)
            {
                msg = exc.StackTrace;
            }
            
            return msg;
        }

		/// <summary>
		/// Convenience overloads that all end in the five-argument form with defaults now false,
		/// enabled true, nbLines 0 and doEvent true unless overridden.
		/// </summary>
		public void SendLogDirAssync(string flashDir)
		{
            SendLogDirAssync(flashDir, false, true, 0, true);
		}

        public void SendLogDirAssync(string flashDir, bool now)
        {
            SendLogDirAssync(flashDir, now, true, 0, true);
        }

		public void SendLogDirAssync(string flashDir, bool enabled, int nbLines)
		{
            SendLogDirAssync(flashDir, false, enabled, nbLines, true);
		}

		public void SendLogDirAssync(string flashDir, bool enabled, int nbLines, bool doEvents)
		{
            SendLogDirAssync(flashDir, false, enabled, nbLines, doEvents);
		}

        /// <summary>
        /// Queues SendLogDir on the thread pool through ThreadHelper and returns at once. The array
        /// order flashDir, now, enabled, nbLines, doEvent must match the casts in SendLogDirThread.
        /// </summary>
        public void SendLogDirAssync(string flashDir, bool now, bool enabled, int nbLines, bool doEvent)
		{
            ThreadHelper.PutInThreadPool(new MethodCall(SendLogDirThread), new object[] { flashDir, now, enabled, nbLines, doEvent }, "SendLogDirThread", true);
		}

		private void SendLogDirThread(object state)
		{
			// state = parameters
			object[] parameters = (object[])state;
			// Unboxes the parameters by position; a wrong order or type here throws
			// InvalidCastException on the pool thread.
			this.SendLogDir((string)parameters[0], (bool)parameters[1], (bool)parameters[2], (int)parameters[3], (bool)parameters[4]);
		}

        /// <summary>
        /// Synchronous form with sending enabled and events raised.
        /// </summary>
        private void SendLogDir(string flashDir, bool now)
        {
            this.SendLogDir(flashDir, now, true, 0, true);
        }

        /// <summary>
        /// Raised by SendLogDir: BeforeSendLogNotifier before any file work, SendLogNotifier after
        /// a send or purge that did not throw, when doEvent is true.
        /// </summary>
        public delegate void SendLogEventHandler();

        public event SendLogEventHandler BeforeSendLogNotifier;
        public event SendLogEventHandler SendLogNotifier;

		/// <summary>
		/// Sends or purges the logs, one run at a time. With enabled it rotates the log into
		/// ToSend, reports watchdog reboots, zips ToSend, reads the zip and sends its name and
		/// bytes either immediately or through the connection queue, then empties ToSend. Without
		/// enabled it calls PurgeLogs instead. Failures are logged, not thrown; the zip is deleted
		/// and the sending flag cleared in every case.
		/// </summary>
		private void SendLogDir(string flashDir, bool now, bool enabled, int nbLines, bool doEvent)
		{
			if (!Logger._sending)
			{
				// The flag is set before taking the lock, so a call arriving while this one runs
				// logs 'Already sending' and returns instead of waiting.
				Logger._sending = true;

				lock (Logger._lockSending)
				{
                    string filename = string.Empty;
					try
					{
                        Logger.Debug("SendLogDir - enabled(" + nbLines+ ") : " + enabled.ToString());
						
                        if (BeforeSendLogNotifier != null)
                        {
                            BeforeSendLogNotifier();
                        }

						if (enabled)
						{
							// Comes first: it closes the current file and starts a new one, so the
							// files zipped next are no longer being written.
							this.MoveLogsToSend();
							// Runs after the move because it scans ToSend for the moved reboot
							// files, and before zipping so the renamed files are in the archive.
							this.CheckWatchDogReboot();

							filename = this.ZipLogsToSend(flashDir);
							byte[] buffer = this.GetZipBytes(filename, flashDir);

                            // Message content is the zip's file name followed by its bytes.
                            DataMessage msg = GetSendLogDataMessage(new object[] { (new FileInfo(filename)).Name, buffer });
							
                            if (now)
							{
								ConnectionMgr.GetConnectionMgr().SendMessageNow(msg);
							}
							else
							{
								ConnectionMgr.GetConnectionMgr().QueueMessage(msg);
							}

							// Reached only when sending or queueing did not throw; if it throws,
							// the ToSend files stay for the next attempt.
							this.DeleteLogsToSend();
						}
						else
						{
							this.PurgeLogs(nbLines);
						}

						if(doEvent && SendLogNotifier != null)
						{
							SendLogNotifier();
						}
					}
					catch (System.Threading.ThreadAbortException)
					{
						Logger.Debug("SendLogDir: Thread was aborted.");
					}
					catch (Exception exc)
					{
                        Logger.Error("SendLogDir : " + exc.ToString());
					}
					finally
					{
                        // filename is non-empty only once ZipLogsToSend returned, so only a zip
                        // actually created is deleted here.
                        if (filename != String.Empty)
                        {
                            this.Delete(filename);
                        }

                        Logger._sending = false;
					}
				}
			}
			else
			{
				Logger.Debug("SendLogDir() : Already sending");
			}
		}

        #region jalmera
        /// <summary>
        /// Reports each WatchDogReboot_HH_mm_ss.txt file in ToSend to the ILoggable, then marks it
        /// handled. The time comes from the name and the date from the file's creation time:
        /// WatchDogReboot_13_05_42.txt split on '_' gives 13, 05 and 42.txt, so the reboot time is
        /// 13:05:42 on the creation day. A file whose name does not parse is logged and left
        /// unrenamed while the others continue. Without an ILoggable nothing is done.
        /// </summary>
        private void CheckWatchDogReboot()
        {
            if (Loggable)
            {
                try
                {
                    // to log successful or not reboot
                    FileInfo[] files = new DirectoryInfo(_dirNameToSend).GetFiles("WatchDogReboot_*.txt");
                    FileHelper.SortByCreationDate(ref files);

                    foreach (FileInfo item in files)
                    {
                        try
                        {
                            DateTime fileTime = item.CreationTime;
                            string[] data = item.Name.Split('_');

                            int hour = Convert.ToInt32(data[1]);
                            int min = Convert.ToInt32(data[2]);
                            int sec = Convert.ToInt32(data[3].Replace(".txt", String.Empty));

                            DateTime rebootTime = new DateTime(fileTime.Year, fileTime.Month, fileTime.Day, hour, min, sec);

                            // call delegate (discoverEvent...)
                            _loggable.WatchDogRebootFound(rebootTime);

                            // Renames in place by prefixing _TREATED_, giving for example
                            // _TREATED_WatchDogReboot_13_05_42.txt.
                            FileHelper.MoveFileForced(item.FullName, item.FullName.Replace(item.Name, _treatedPrefix + item.Name));
                        }
                        catch (Exception exc)
                        {
                            Error("CheckWatchDogReboot('" + item.Name + "') : " + exc.ToString());
                        }
                    }
                }
                catch (Exception exc)
                {
                    Error("CheckWatchDogReboot() : " + exc.ToString());
                }
            }
            else
            {
                Debug("CheckWatchDogReboot() cannot be done : _loggable is null");
            }
        }
        #endregion jalmera

        #region jalmera
        /// <summary>
        /// Moves every file from the log directory into ToSend while logging is stopped, then
        /// starts a new log file in finally even when the move fails. On a name clash the name is
        /// changed until free: log_a.txt becomes log_a_SAME_NAME.txt, then
        /// log_a_SAME_NAME_SAME_NAME.txt; WatchDogReboot.txt, or any name already holding WDR_,
        /// gets WDR_ in front instead. Any failure is rethrown as ApplicationException after the
        /// new log has been started.
        /// </summary>
        private void MoveLogsToSend()
		{
			// Stopping first sends new messages to _tempLogs and stops logcat, so no file in the
			// directory is still being written when it is moved.
			this.StopLog();
			try
			{
                // Creation errors are ignored here; a missing directory shows up as a failure of
                // the moves below.
                try
                {
                    FileHelper.CreateDir(_dirNameToSend);
                }
                catch
                {
                }

				DirectoryInfo dir = new DirectoryInfo(Logger._dirName);
				foreach (FileInfo filename in dir.GetFiles())
				{
					if (File.Exists(Path.Combine(Logger._dirNameToSend, filename.Name)))
					{
						string name = filename.Name;
						while (File.Exists(Path.Combine(Logger._dirNameToSend, name)))
						{
                            if (name == Logger._watchDogRebootFile || name.IndexOf(_sameNamePrefix) != -1)
                            {
                                name = _sameNamePrefix + name;
                            }
                            else
                            {
                                name = name.Replace(".txt", "_SAME_NAME.txt");
                            }
						}

						File.Move(filename.FullName, Path.Combine(Logger._dirNameToSend, name));
					}
					else
					{
						File.Move(filename.FullName, Path.Combine(Logger._dirNameToSend, filename.Name));
					}
				}
			}
			catch (Exception exc)
			{
				throw new ApplicationException("MoveLogsToSend() ERROR : " + exc.ToString());
			}
			finally
			{
				this.StartNewLog();
			}
		}

		/// <summary>
		/// Zips the whole ToSend directory into &lt;deviceID&gt;_log_&lt;yyMMdd_HHmmss&gt;.zip
		/// inside that same directory and returns its path. On failure it tries to move ToSend's
		/// files to flashDir's error folder and throws either way, the message saying whether that
		/// move worked.
		/// </summary>
		private string ZipLogsToSend(string flashDir)
		{
			string filename = String.Empty;
			try
			{
				string name = Path.Combine(Logger._dirNameToSend, (Utility.GetDeviceID() + "_log_" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("yyMMdd_HHmmss") + ".zip"));
				Zipper.CompressFiles(Logger._dirNameToSend, name);
				filename = name;
			}
			catch (Exception exc)
			{
				string msg = "ZipLogsToSend() ERROR : " + exc.Message + "\r\n\r\n";
				if (this.ZipErrorManagement(flashDir))
				{
					throw new ApplicationException(msg + "=> Logs were moved to the storage card");
				}
				else
				{
					throw new ApplicationException(msg + "!!! Logs were not moved to the storage card !!!");
				}
			}

			return filename;
		}

		/// <summary>
		/// Reads the zip into memory; on failure the zip is moved to the error folder and ToSend is
		/// emptied before the exception is thrown, so the next send does not carry those files
		/// again.
		/// </summary>
		private byte[] GetZipBytes(string filename, string flashDir)
		{
			byte[] buffer = null;
			try
			{
				buffer = FileHelper.GetBytes(filename);
			}
			catch (Exception exc)
			{
				this.GetBytesErrorManagement(filename, flashDir);
				throw new ApplicationException("GetZipBytes() ERROR : " + exc.ToString());
			}

			return buffer;
		}

		/// <summary>
		/// When IsDbbGateway is true the content goes into a split message under 'SendLogDirDbb'
		/// with the device ID and 10000 as arguments; otherwise it is a single 'SendLogDir' message
		/// in the acknowledgement group.
		/// </summary>
		private DataMessage GetSendLogDataMessage(object[] content)
		{
			DataMessage msg = null;
			if (InternetMgr.GetInternetMgr().IsDbbGateway)
			{
				msg = DataMessage.GetSplittedDataMsg(CompactUtilities.Utility.GetDeviceID(), "SendLogDirDbb", content, 10000);
			}
			else
			{
				msg = new DataMessage("SendLogDir", content, false, false, DataMessage.DataMessageGroup.ACKNOWLEDGEMENT);
			}

			return msg;
		}

		/// <summary>
		/// Removes one file, logging instead of throwing so the caller's finally block always
		/// completes.
		/// </summary>
		private void Delete(string filename)
		{
			try
			{
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
			}
			catch (Exception exc)
			{
				Logger.Error("Delete('" + filename + "') : " + exc.ToString());
			}
		}

		/// <summary>
		/// Deletes each file in ToSend separately, so one file that cannot be removed is logged and
		/// the rest are still deleted.
		/// </summary>
		private void DeleteLogsToSend()
		{
			foreach (string filename in Directory.GetFiles(Logger._dirNameToSend, "*"))
			{
				try
				{
					File.Delete(filename);
				}
				catch (Exception exc)
				{
					Logger.Error("DeleteLogsToSend('" + filename + "') : " + exc.ToString());
				}
			}
		}

		/// <summary>
		/// Creates flashDir/_ErrorLogs and moves ToSend's files there; returns true only when both
		/// steps succeed, and false after logging otherwise.
		/// </summary>
		private bool ZipErrorManagement(string flashDir)
		{
			bool ret = false;
			try
			{
				string flashErrorPath = Path.Combine(flashDir, Logger._errorLogsPath);
				FileHelper.CreateDir(flashErrorPath);
				FileHelper.MoveFiles(Logger._dirNameToSend, flashErrorPath);

				ret = true;
			}
			catch (Exception exc)
			{
				Logger.Error("ZipErrorManagement : " + exc.ToString());
			}

			return ret;
		}

		/// <summary>
		/// Keeps an unreadable zip in flashDir/_ErrorLogs, renaming it with _BIS before .zip when
		/// that name is taken, then empties ToSend. Errors are logged, not thrown, since the caller
		/// throws its own exception next.
		/// </summary>
		private void GetBytesErrorManagement(string filename, string flashDir)
		{
			try
			{
				string flashErrorPath = Path.Combine(flashDir, Logger._errorLogsPath);
				if (!Directory.Exists(flashErrorPath))
				{
					Directory.CreateDirectory(flashErrorPath);
				}
				string movedFilename = Path.Combine(flashErrorPath, Path.GetFileName(filename));
				if (File.Exists(movedFilename))
				{
					movedFilename = Path.Combine(flashErrorPath, Path.GetFileName(filename).Replace(".zip", "_BIS.zip"));
				}
				FileHelper.MoveFileForced(filename, movedFilename);
				this.DeleteLogsToSend();
			}
			catch (Exception exc)
			{
				Logger.Error("GetBytesErrorManagement('" + filename + "') : " + exc.ToString());
			}
		}

		/// <summary>
		/// Clears the stop flag so Debug writes to the file again.
		/// </summary>
		private void StartLog()
		{
			Logger._logStopped = false;
			Logger.Trace("StartLog()");
		}

		/// <summary>
		/// Marks logging stopped and stops logcat if it was enabled; the trace message here is
		/// buffered because the flag is already set.
		/// </summary>
		private void StopLog()
		{
			Logger._logStopped = true;
            if (_logCatEnabled)
            {
                StopLogCat();
            }
			Logger.Trace("StopLog()");
		}

		/// <summary>
		/// Acts only after StopLog. Order matters: logcat restarts into a new file, GetNewLogger
		/// creates the new NLog file, StartLog clears the flag, and only then are buffered messages
		/// replayed; replaying while still stopped would add to _tempLogs while it is being
		/// enumerated.
		/// </summary>
		private void StartNewLog()
		{
			if (Logger._logStopped)
			{
                if (_logCatEnabled)
                {
                    StartLogCat();
                }

                Logger.GetNewLogger(Logger._dirName);
				this.StartLog();
                this.OutputTempLogs();
                Logger.Debug("New log file created at " + TimeZoneHelper.TimeZoneHelper.DateTimeNow());
			}
			else
			{
				Logger.Debug("StartNewLog() ERROR : _logStopped = false => no new log file created");
			}
		}

		/// <summary>
		/// Writes buffered messages to the new file with testLastLines false, since each one
		/// already entered the last-lines buffer when first logged, then clears the buffer. The
		/// messages keep the HH:mm:ss stamp added when they were buffered.
		/// </summary>
		private void OutputTempLogs()
		{
			Logger.Trace("Begin writing old messages when logger was stopped.");
			foreach (string message in Logger._tempLogs)
			{
				Logger.Debug(message, false);
			}
			Logger._tempLogs.Clear();
			Logger.Trace("End of writing old messages when logger was stopped.");
		}
        #endregion jalmera

		/// <summary>
		/// Used when sending is disabled: rotates the log into ToSend, then copies at most nbLines
		/// + 1 lines from the files, in CompareFileInfoByDate order, into one new
		/// LogDisabledFile_&lt;10 random characters&gt;.txt, with a separator and the file name
		/// before each file's lines. Each file read is deleted and DeleteAllExcept removes the
		/// rest, leaving only the new file. With nbLines 0 the first line is written, the count
		/// becomes 1 and the next check stops the copy.
		/// </summary>
		public void PurgeLogs(int nbLines)
		{
            Logger.Trace("Logger - PurgeLogs(" + nbLines + ")");

            // move all logs to send
            MoveLogsToSend();

            try
            {    
                // get files sorted by creation date to build final file with the last messages first
                DirectoryInfo dirInfo = new DirectoryInfo(_dirNameToSend);
                // Listed before the new file is created, so the output file is never among the
                // inputs.
                FileInfo[] filesInfo = dirInfo.GetFiles();

                if (filesInfo.Length != 0)
                {
                    string newFile = Path.Combine(_dirNameToSend, _fileToSendPrefix + RandomStringGenerator.Generate(10) + ".txt");
                    CompareFileInfoByDate comparer = new CompareFileInfoByDate();
                    Array.Sort<FileInfo>(filesInfo, comparer);

                    using (StreamWriter outfile = new StreamWriter(File.OpenWrite(newFile)))
                    {
                        int currentCount = 0;
                        foreach (FileInfo file in filesInfo)
                        {
                            outfile.WriteLine("===========================================================================");
                            outfile.WriteLine(file.Name);
                            using (StreamReader sr = new StreamReader(file.OpenRead()))
                            {
                                string str = String.Empty;
                                while ((str = sr.ReadLine()) != null)
                                {
                                    if (currentCount > nbLines)
                                    {
                                        break;
                                    }
                                    outfile.WriteLine(str);
                                    currentCount++;
                                }
                            }
                            file.Delete();

                            if (currentCount > nbLines)
                            {
                                break;
                            }
                        }
                    }

                    // Also removes files never reached because the line limit was hit.
                    DeleteAllExcept(newFile);
                }
            }
            catch (Exception exc)
            {
                Error("PurgeLogs : " + exc.ToString());
            }
		}

        /// <summary>
        /// Compares full paths, so fileName must match the path that FileInfo.FullName reports.
        /// </summary>
        private void DeleteAllExcept(string fileName)
        {
            foreach (FileInfo file in new DirectoryInfo(_dirNameToSend).GetFiles())
            {
                if (file.FullName != fileName)
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Writes through Debug only when trace is enabled.
        /// </summary>
        public static void Trace(string message)
        {
            if (_traceEnabled)
            {
                Logger.Debug(message);
            }
        }

		/// <summary>
		/// Same as Trace but gated by the debug-local flag.
		/// </summary>
		public static void DebugLocal(string message)
    	{
			if (_debugLocalEnabled)
			{
                Logger.Debug(message);
			}
    	}

        /// <summary>
        /// Writes to the file and also to the last-lines buffer.
        /// </summary>
        public static void Debug(string message)
		{
			Logger.Debug(message, true);
		}

        ///Used for debug write in and out on methods
        public static void In([CallerFilePath]string callerPath = "", [CallerMemberName]string memberName = "")
        {
            // Trace with the caller's file and member filled in by the compiler. The file part is
            // the text after the last backslash: C:\src\Jobs\Runner.cs gives Runner.cs, and a path
            // without a backslash is kept whole because LastIndexOf returns -1 and the substring
            // starts at 0.
            Logger.Trace("IN : " + callerPath.Substring(callerPath.LastIndexOf("\\") + 1) + " - " + memberName);
        }

        public static void Out([CallerFilePath]string callerPath = "", [CallerMemberName]string memberName = "")
        {
            Logger.Trace("OUT : " + callerPath.Substring(callerPath.LastIndexOf("\\") + 1) + " - " + memberName);
        }

        /// <summary>
        /// Overloads for explicit callers, using the runtime type name of caller; a null caller
        /// throws, which is not caught here.
        /// </summary>
        public static void In(object caller, string memberName)
        {
            Logger.Trace("IN : " + caller.GetType().Name + " - " + memberName);
        }

        public static void Out(object caller, string memberName)
        {
            Logger.Trace("OUT : " + caller.GetType().Name + " - " + memberName);
        }
        
        /// <summary>
        /// Starts capturing logcat into logcat&lt;yyMMdd_HHmmss&gt;.txt in the log directory, once
        /// until StopLogCat. If an su binary is found, a root shell is started and told to run
        /// logcat in the background with '&amp;', so StopLogCat can later kill it with $!; if that
        /// fails, or without su, logcat is run directly. Success enables logcat for all later
        /// rotations; errors are only logged.
        /// </summary>
        public static void StartLogCat()
        {
            if (!_logCatStarted)
            {
                try
                {
                    _logCatFileName = Path.Combine(Logger._dirName, ("logcat" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("yyMMdd_HHmmss") + ".txt"));
                    _logCatViaSu = false;
                    if (IsRooted())
                    {
                        try
                        {
                            _logCatProcess = Java.Lang.Runtime.GetRuntime().Exec("su");

                            Java.IO.DataOutputStream os = new Java.IO.DataOutputStream(_logCatProcess.OutputStream);
                            os.WriteBytes("logcat -f " + _logCatFileName + " &\n");
                            os.Flush();
                            _logCatViaSu = true;
                        }
                        catch (Exception exc)
                        {
                            Debug("su exception " + exc.ToString());
                            _logCatProcess = Java.Lang.Runtime.GetRuntime().Exec("logcat -f " + _logCatFileName);
                        }
                    }
                    else
                    {
                        _logCatProcess = Java.Lang.Runtime.GetRuntime().Exec("logcat -f " + _logCatFileName);
                    }

                    _logCatStarted = true;
                    _logCatEnabled = true;
                }
                catch (Exception exc)
                {
                    Debug("StartLogCat : " + exc.ToString());
                }
            }
        }

        public static void StopLogCat()
        {
            // Stops only a running capture. Through su it asks the shell to kill its last
            // background job and exit, waits for the shell to end, then destroys the process; all
            // errors are swallowed so rotation carries on.
            if (_logCatEnabled && _logCatStarted)
            {
                _logCatStarted = false;
                try
                {
                    if (_logCatViaSu)
                    {
                        try
                        {
                            Java.IO.DataOutputStream os = new Java.IO.DataOutputStream(_logCatProcess.OutputStream);
                            os.WriteBytes("kill $!\nexit\n");
                            os.Flush();
                            _logCatProcess.WaitFor();
                        }
                        catch
                        {
                        }
                    }
                    _logCatProcess.Destroy();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Treats the device as rooted when an su binary exists in one of the folders FindBinary
        /// checks.
        /// </summary>
        public static bool IsRooted()
        {
            return FindBinary("su");
        }

        /// <summary>
        /// Checks a fixed list of common binary folders and returns true on the first one holding
        /// binaryName.
        /// </summary>
        public static bool FindBinary(string binaryName)
        {
            bool found = false;
            if (!found)
            {
                string[] places = { "/sbin/", "/system/bin/", "/system/xbin/", "/data/local/xbin/", "/data/local/bin/", "/system/sd/xbin/", "/system/bin/failsafe/", "/data/local/" };

                foreach (string where in places)
                {
                    if (File.Exists(Path.Combine(where, binaryName)))
                    {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Logs one snapshot of the top 20 processes and the kernel memory info, each read on its
        /// own background thread.
        /// </summary>
        public static void LogCpuAndMemUsage()
        {
            LogCmdAssync("top -m 20 -n 1 -d 1", "TOP");
            LogCmdAssync("cat /proc/meminfo", "MEM");
        }

        /// <summary>
        /// Starts cmd and returns at once; a new thread reads its output to the end, logging each
        /// line with logPrefix, then closes the reader and destroys the process. Start and read
        /// errors are logged, not thrown.
        /// </summary>
        public static void LogCmdAssync(string cmd, string logPrefix)
        {
            try
            {
                Java.Lang.Process cmdProc = Java.Lang.Runtime.GetRuntime().Exec(cmd);
                Java.IO.BufferedReader br = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(cmdProc.InputStream));

                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        string line = null;
                        while ((line = br.ReadLine()) != null)
                        {
                            Debug(logPrefix + " -> " + line);
                        }

                        br.Close();
                        cmdProc.Destroy();
                    }
                    catch (Exception exc)
                    {
                        Debug("LogCmd (" + cmd + ") thread error " + exc.ToString());
                    }
                });
                thread.Start();
            }
            catch (Exception exc)
            {
                Debug("LogCmd (" + cmd + ") error " + exc.ToString());
            }
        }

        /// <summary>
        /// To see lines directly on screen
        /// </summary>
        /// <param name="message"></param>
        public static void Debug(string message, bool testLastLines)
		{
			// Shared write path for all logging methods. While logging is stopped the message is
			// kept in _tempLogs with an HH:mm:ss stamp; otherwise it goes to NLog under a lock, or
			// is dropped if Config has not run. With testLastLines it is also added to the
			// last-lines buffer with an mm:ss stamp; when the buffer reaches 101 entries the
			// oldest is removed, keeping 100. All exceptions are swallowed so logging never breaks
			// the caller.
			try
			{
                if (Logger._logStopped)
				{
                    Logger._tempLogs.Add(TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("HH:mm:ss") + " : " + message);
				}
				else
				{
					if (Logger._nlogLogger != null)
					{
						lock (Logger._nlogLogger)
						{
							Logger._nlogLogger.Debug(message);
						}
					}
				}
				if (testLastLines && Logger._enableLastLines)
				{
                    _lastlines.Add(TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("mm:ss") + " : " + message);

					if (_lastlines.Count > MAX_LINES)
					{
						_lastlines.RemoveAt(0);
					}
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Writes the message through Debug, so errors land in the same file and last-lines buffer
        /// as other messages.
        /// </summary>
        public static void Error(string message)
        {
            // debug local
            Debug(message);

            try
            {
                message = "(" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString() + ") - Device '" + Logger.GiveDeviceSerial() + "' - '" + Logger.GiveMobileInfo() + "' : " + message;
            }
            catch (Exception exc)
            {
                Debug("Error writing 'Error_xxxx' key : " + exc.Message);
            }
        }

        /// <summary>
        /// Logs the stack text from GetStackInfo, preceded by msg on its own line when msg is not
        /// empty.
        /// </summary>
        public static void StackInfo()
        {
            Logger.StackInfo(String.Empty);
        }

        public static void StackInfo(string msg)
        {
            string stackInfo = Logger.GetStackInfo();
            Logger.Debug((msg == String.Empty ? stackInfo : msg + "\r\n" + stackInfo));
        }

        /// <summary>
        /// Static bridges to the instance's ILoggable data, returning empty text before
        /// initialization.
        /// </summary>
        private static string GiveDeviceSerial()
        {
            if (Logger._log != null)
            {
                return Logger._log.GetDeviceSerial();
            }
            else
            {
                return String.Empty;
            }
        }

        private static string GiveMobileInfo()
        {
            if (Logger._log != null)
            {
                return Logger._log.GetMobileInfo();
            }
            else
            {
                return String.Empty;
            }
        }
        #endregion jalmera

        /// <summary>
        /// To write in log file but not directly on screen
        /// </summary>
        /// <param name="message"></param>
		public void Log(string message)
		{
			// Passes false so the message skips the last-lines buffer that GetLastLines hands out.
			Logger.Debug(message, false);
		}

		/// <summary>
		/// Can be changed at any time, unlike the flags passed to GetLogger, which count only on
		/// the first call.
		/// </summary>
		public static void EnableTrace(bool enabled)
		{
			Logger._traceEnabled = enabled;
		}

		public static void EnableDebugLocal(bool enabled)
		{
			Logger._debugLocalEnabled = enabled;
		}

		public static void StartPerf()
		{
		}

		public static void StopPerf()
		{
		}
        
        public static void Perf(string msg)
        {
        }

		/// <summary>
		/// Attaches the device callbacks used for error details and watchdog reboot reports.
		/// </summary>
		public void EnableLogging(ILoggable log)
		{
			this._loggable = log;
		}

		public bool Loggable
		{
			get
			{
				return (this._loggable != null);
			}
		}

		/// <summary>
		/// Returns the ILoggable's text, or empty when none is attached.
		/// </summary>
		private string GetMobileInfo()
		{
			if (this.Loggable)
			{
				return this._loggable.GetMobileInfo();
			}
			else
				return String.Empty;
		}

		private string GetDeviceSerial()
		{
			if (this.Loggable)
			{
				return this._loggable.GetDeviceSerial();
			}
			else
				return String.Empty;
		}
	}
}
