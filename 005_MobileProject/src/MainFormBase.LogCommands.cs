/*
 * Remote diagnostic and maintenance commands for the main form. Each public command either changes
 * logging, polling or file state, or builds an ASCII text report (query results, synchronization
 * status list, file contents, directory listing, clock info) and hands it to LogCommand, which
 * sends it at once through the shared connection manager. Report builders share one pattern:
 * compose a string, encode it as ASCII, and wrap any failure in an ApplicationException naming the
 * builder, so a failing report is thrown to the caller and never sent. FileDeletionOnStart only
 * records a deletion list in the flash directory, which the static CheckFileToDelete later replays
 * and removes. Specific loggers switched on here are tracked by name in _enabledLoggers so
 * DisableAllSpecificLog can switch every one of them off again.
 */
using System;
using System.Data; 
using System.Text;
using System.IO;

using CompactThreadHandler;
using CompactLogManager;
using CompactDatabaseManager;
using CompactSynchroManagerClient;
using CompactConnectionManager;
using CompactUtilities;
using CompactPersistenceManager;
using CompactMessenger;
using CompactFormManager;
using CompactTranslationManager;
using CompactGPSManager;
using CompactModuleManager;
using CompactUpdateManager;
using CompactJobManager;
using ServiceLocation.Services;

using CrossPlatformModule.Utils.JsApi ;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, CompactConnectionManager.IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, IInvokableForm, OpenNETCF.Windows.Forms.IInvokable, ITranslatable, ISignatureDetailsUser, IDisposable, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{
		#region Log Command

		// SetLogDebug

		private void SetLogDebug(bool enabled)
		{
			Logger.In();

			// The new value goes to the logger, is kept in _debugLocalEnabled and is then
			// persisted under section "logs", key "debugLocalEnabled", as bool.ToString() text
			// ("True" or "False").
			Logger.EnableDebugLocal(enabled);
			_debugLocalEnabled = enabled;
			Logger.Error("SetLogDebug(" + enabled.ToString() + ") : done") ;

			UpdateConfig("logs", "debugLocalEnabled", enabled.ToString());

			Logger.Out();
		}

		// ExecuteQuery
		
		public void CmdExecuteQuery(string query)
		{
			Logger.In();

			// GetExecuteQuery runs before LogCommand, so a failing query throws out of this method
			// and nothing is sent.
			LogCommand(GetExecuteQuery(query));
		}
		
		/// <summary>
		/// Report layout: "Pda '&lt;Code&gt;'", blank line, current time from TimeZoneHelper, blank
		/// line, the query text, blank line, then the table text in single quotes. Encoding.ASCII
		/// replaces any non-ASCII character in any part with '?'.
		/// </summary>
		private byte[] GetExecuteQuery(string query)
		{
			byte[] contentToLog = null;
			try
			{
				// Runs against the mobile database through ExecuteQuery below, and GetString turns
				// the result table into the text that is quoted in the report.
				DataTable dt = ExecuteQuery(query);
				string message = GetString(dt);
				message = "Pda '" + Code + "'\r\n\r\n" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString() + "\r\n\r\n" + query + "\r\n\r\n'" + message + "'";
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				// The inner exception text and the query are both appended, so the receiver can
				// see which statement failed and why.
				throw new ApplicationException("GetExecuteQuery() ERROR : " + ex.ToString() + "\r\n\r\n'" + query + "'");
			}
			return contentToLog;
		}

		protected DataTable ExecuteQuery(string query)
		{
			Logger.In();

			return _dbMobile.ExecuteQuery(query);
		}

		// SynchroStatusContent

		public void SynchroStatusContent()
		{
			Logger.In();

			LogCommand(GetSynchroStatusContent());
		}
		
		private byte[] GetSynchroStatusContent()
		{
			byte[] contentToLog = null;
			try
			{
				string message = "SYNCHROCLIENTSTATUSLIST :\r\n\r\n";
				// The list's SyncRoot stays locked for the whole enumeration, so code that locks
				// the same root cannot change the list mid-loop.
				using (ThreadLock.Lock(_synchroStatusList.SyncRoot))
				{
					foreach (SynchroClientStatus s in _synchroStatusList)
					{
						// One row per status with columns left-padded by Tab to fixed widths: name
						// and code 35, sync id 12, change id 12, enabled flag 8, group 45. For
						// example " syncId 7" is 9 characters, so Tab(..., 12) adds 3 spaces.
						// Longer values are not cut, they just push later columns right.
						message += Tab(s.SyncName + " ('" + s.SyncCode + "')", 35) + " :"
							+ Tab(" syncId " + s.SyncId, 12)
							+ "; " + Tab(" changeId " + s.ChangeId, 12)
							+ "; " + Tab((s.Enabled ? "enabled" : "disabled"), 8)
							+ "; " + Tab(s.SyncGroupName + " ('" + s.SyncGroupCode +"')", 45)
							+ ";\r\n";
					}
				}
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetSynchroStatusContent() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		// TextFileContent

		public void TextFileContent(string filename)
		{
			Logger.In();

			LogCommand(GetTextFileContent(filename));
		}
		
		private byte[] GetTextFileContent(string filename)
		{
			byte[] contentToLog = null;
			try
			{
				// A missing file throws into the catch below, so the caller gets "File doesn't
				// exist" wrapped together with the file name.
				if (!File.Exists(filename))
				{
					throw new ApplicationException("File doesn't exist");
				}
				string message = filename + " :\r\n\r\n";
				// The file is read as ASCII and re-encoded as ASCII, so bytes outside that range
				// come out as '?'.
				using (StreamReader sr = new StreamReader(filename, Encoding.ASCII))
				{
					message += sr.ReadToEnd();
				}
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetTextFileContent('" + filename + "') ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		
		// DirectoryListing

		public void DirectoryListing(string path)
		{
			Logger.In();

			LogCommand(GetDirectoryListing(path));
		}
		
		private byte[] GetDirectoryListing(string path)
		{
			byte[] contentToLog = null;
			try
			{
				// As with files, a missing path is thrown and rewrapped with the path rather than
				// reported as an empty listing.
				if (!Directory.Exists(path))
				{
					throw new ApplicationException("Path doesn't exist");
				}
				string msg = "Directory of " + path + "\r\n\r\n";
				DirectoryInfo dirInfo = new DirectoryInfo(path);
				// Subdirectories are listed before files. Each line holds the creation time in
				// _dateTimePattern, a tab, "<DIR>" or five spaces, a tab, a size column
				// right-aligned to 10 (all spaces for directories), a space and the name. A
				// 1234-byte file gets six spaces before "1234".
				foreach (DirectoryInfo directoryInfo in dirInfo.GetDirectories())
				{
					msg += directoryInfo.CreationTime.ToString(_dateTimePattern) + "\t<DIR>\t"
						+ Tab(10) + " " + directoryInfo.Name + "\r\n";
				}
				foreach (FileInfo fileInfo in dirInfo.GetFiles())
				{
					msg += fileInfo.CreationTime.ToString(_dateTimePattern) + "\t     \t"
						+ Tab(fileInfo.Length.ToString(), 10) + " " + fileInfo.Name + "\r\n";
				}
				contentToLog = Encoding.ASCII.GetBytes(msg);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetDirectoryListing('" + path + "') ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		// FileDeletion

		private static void StaticFileDeletion(string files)
		{
			Logger.In();

			string currentFile = string.Empty;
			try
			{
				// Entries are ';'-separated, and an empty entry such as one after a trailing ';'
				// simply fails File.Exists. Missing files are logged and skipped. Any other
				// failure stops the loop, leaving earlier files already deleted, and currentFile
				// names the one that failed.
				string[] fileNames = files.Split(';');
				foreach (string fileName in fileNames)
				{
					currentFile = fileName;
					if (!File.Exists(fileName))
					{
						Logger.Error("FileDeletion() ERROR : File '" + fileName + "' doesn't exist");
						continue;
					}
					// The read-only attribute is cleared first because File.Delete refuses
					// read-only files.
					FileHelper.RemoveReadOnly(fileName);
					File.Delete(fileName);
					Logger.Error("FileDeletion() : File '" + fileName + "' was deleted");
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("FileDeletion() ERROR : " + ex.ToString() + "\r\n\r\nCurrentFile = '" + currentFile + "'");
			}
			Logger.Out();
		}

		public void FileDeletion(string files)
		{
			Logger.In();
			
			// The work is in a static method so the static CheckFileToDelete can reuse it without
			// a form instance.
			StaticFileDeletion(files);
			Logger.Out();
		}

		// DirectoryDeletion

		public void DirectoryDeletion(string path)
		{
			Logger.In();

			try
			{
				// Unlike file deletion, a missing directory is an error thrown to the caller
				// instead of a logged skip.
				if (!Directory.Exists(path))
				{
					throw new ApplicationException("Directory doesn't exist");
				}
				FileHelper.DeleteDirectory(path);
				Logger.Error("DirectoryDeletion() : Directory '" + path + "' was deleted");
			}
			catch (Exception ex)
			{
				throw new ApplicationException("DirectoryDeletion('" + path + "') ERROR : " + ex.ToString());
			}
			Logger.Out();
		}

		// FileDeletionOnStart

		public void FileDeletionOnStart(string files)
		{
			Logger.In();

			try
			{
				// Nothing is deleted here. The list is only written out, and the files are removed
				// when CheckFileToDelete is later called with the same flash directory.
				SetFileToDelete(files);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("FileDeletionOnStart('" + files + "') ERROR : " + ex.ToString());
			}
			Logger.Out();

		}

		// ExecuteNonQuery
		public void CmdExecuteNonQuery(string query)
		{
			Logger.In();

			LogCommand(GetExecuteNonQuery(query));
		}
		
		private byte[] GetExecuteNonQuery(string query)
		{
			byte[] contentToLog = null;
			try
			{
				// The row count comes from the mobile database, and the report has the same header
				// as the query report, ending in "<n> row(s) affected".
				int rowAffected = ExecuteNonQuery(query);
				string message = "Pda '" + Code + "'\r\n\r\n" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString() + "\r\n\r\n" + query + "\r\n\r\n" + rowAffected.ToString() + " row(s) affected";
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetExecuteNonQuery() ERROR : " + ex.ToString() + "\r\n\r\n'" + query + "'");
			}
			return contentToLog;
		}

		protected int ExecuteNonQuery(string query)
		{
			Logger.In();

			return _dbMobile.ExecuteNonQuery(query);
		}

		// ExecuteQueryPersistence
		
		public void ExecuteQueryPersistence(string query)
		{
			Logger.In();

			LogCommand(GetExecuteQueryPersistence(query));
		}
		
		private byte[] GetExecuteQueryPersistence(string query)
		{
			byte[] contentToLog = null;
			try
			{
				// The persistence variants run through _pm instead of _dbMobile but build the same
				// report layout.
				DataTable dt = _pm.ExecuteQuery(query);
				string message = GetString(dt);
				message = "Pda '" + Code + "'\r\n\r\n" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString() + "\r\n\r\n" + query + "\r\n\r\n'" + message + "'";
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetExecuteQueryPersistence() ERROR : " + ex.ToString() + "\r\n\r\n'" + query + "'");
			}
			return contentToLog;
		}

		// ExecuteNonQueryPersistence
		
		public void ExecuteNonQueryPersistence(string query)
		{
			Logger.In();

			LogCommand(GetExecuteNonQueryPersistence(query));
		}
		
		private byte[] GetExecuteNonQueryPersistence(string query)
		{
			byte[] contentToLog = null;
			try
			{
				// Returns the affected-row count from the persistence manager, which is reported
				// in the same layout as the mobile-database non-query.
				int rowAffected = _pm.ExecuteNonQuery(query);
				string message = "Pda '" + Code + "'\r\n\r\n" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString() + "\r\n\r\n" + query + "\r\n\r\n" + rowAffected.ToString() + " row(s) affected";
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("ExecuteNonQueryPersistence() ERROR : " + ex.ToString() + "\r\n\r\n'" + query + "'");
			}
			return contentToLog;
		}

		// GetDateTimeInfo
		public void GetDateTimeInfo()
		{
			Logger.In();

			LogCommand(GetDateTimeInfoMsg());
		}

		private byte[] GetDateTimeInfoMsg()
		{
			byte[] contentToLog = null;
			try
			{
				// A single timestamp is read so all three lines describe the same instant. The UTC
				// conversion and daylight-saving flag depend on that value's DateTimeKind and the
				// device's local time zone.
				DateTime now = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
				string message = "TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToUniversalTime : " + now.ToUniversalTime().ToString();
				message += "\r\nTimeZoneHelper.TimeZoneHelper.DateTimeNow() : " + now.ToString();
				message += "\r\nTimeZoneHelper.TimeZoneHelper.DateTimeNow().IsDaylightSavingTime() : " + now.IsDaylightSavingTime().ToString();
				contentToLog = Encoding.ASCII.GetBytes(message);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetDateTimeInfoMsg() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}
		
		// Logging

		public void CmdDumpMem()
		{
			Logger.In();

			LogCommand(GetDumpMem());
		}

		private byte[] GetDumpMem()
		{
            return null;
		}

		// Environment and device information

		public void CmdEnvironmentAndDeviceInfo()
		{
			Logger.In();

			LogCommand(GetCmdEnvironmentAndDeviceInfo());
		}
		
		private byte[] GetCmdEnvironmentAndDeviceInfo()
		{
			byte[] contentToLog = null;
			try
			{
				string message = GetEnvironmentAndDeviceInformation();
				// An empty description leaves contentToLog null, and that null is still passed on
				// to LogCommand.
				if (message != string.Empty)
				{
					contentToLog = Encoding.ASCII.GetBytes(message);
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetCmdEnvironmentAndDeviceInfo() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}
	
		// Enable only when flush
		
		public void EnableSpecificLogOnlyWhenFlush()
		{
			Logger.In();

			SetSpecificLogOnlyWhenFlush(true);
		}
		
		public void DisableSpecificLogOnlyWhenFlush()
		{
			Logger.In();

			SetSpecificLogOnlyWhenFlush(false);
			Logger.Out();
		}
		
		private void SetSpecificLogOnlyWhenFlush(bool enabled)
		{
			Logger.In();

			LogCommand(GetSetSpecificLogOnlyWhenFlush(enabled));
		}
		
		private byte[] GetSetSpecificLogOnlyWhenFlush(bool enabled)
		{
			byte[] contentToLog = null;
			try
			{
				// The property is set before SpecificLogger is switched, so if the switch throws,
				// the property already holds the new value. The message is never empty here, so
				// the bytes are always produced.
				SpecificLogOnlyWhenFlush = enabled;
				string message = enabled ? "EnableLogOnlyWhenFlush" : "DisableLogOnlyWhenFlush";
				if (enabled) SpecificLogger.EnableLogOnlyWhenFlush(); else SpecificLogger.DisableLogOnlyWhenFlush();
				message += " DONE";
				if (message != string.Empty)
				{
					contentToLog = Encoding.ASCII.GetBytes(message);
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetSetSpecificLogOnlyWhenFlush() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		// FlushSpecificLog
		
		public void FlushSpecificLog()
		{
			Logger.In();

			LogCommand(GetFlushSpecificLog());
		}
		
		private byte[] GetFlushSpecificLog()
		{
			byte[] contentToLog = null;
			try
			{
				string message = "GetFlushSpecificLog";
				// The log is sent through SendLog only when SpecificLogger.Flush reports success,
				// and the reply says DONE or NOT DONE accordingly.
				if (SpecificLogger.Flush())
				{
					SendLog();
					message += " DONE";
				}
				else
				{
					message += " NOT DONE";
				}
				if (message != string.Empty)
				{
					contentToLog = Encoding.ASCII.GetBytes(message);
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetFlushSpecificLog() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		// Enable/DisableSpecificLog
		
		public void EnableSpecificLog(string logTypeStr)
		{
			Logger.In();

			SetSpecificLog(logTypeStr, true);
		}
		
		public void DisableSpecificLog(string logTypeStr)
		{
			Logger.In();

			SetSpecificLog(logTypeStr, false);
			Logger.Out();
		}
		
		private void SetSpecificLog(string logTypeStr, bool enabled)
		{
			Logger.In();

			LogCommand(GetSetSpecificLog(logTypeStr, enabled));
		}
		
		private byte[] GetSetSpecificLog(string logTypeStr, bool enabled)
		{
			byte[] contentToLog = null;
			try
			{
				// The type is parsed before any state changes. _enabledLoggers stores the raw
				// string rather than the parsed type, and the Contains checks keep it free of
				// duplicates, so enabling the same name twice records it once and disabling an
				// unrecorded name changes nothing in the list.
				SpecificLogger.Type logType = SpecificLogger.StringToType(logTypeStr);
				string message = enabled ? "EnableLogging" : "DisableLogging";
				if (enabled)
				{
					SpecificLogger.EnableLogging(logType);
					if (!_enabledLoggers.Contains(logTypeStr))
					{
						_enabledLoggers.Add(logTypeStr);
					}
				}
				else
				{
					SpecificLogger.DisableLogging(logType);
					if (_enabledLoggers.Contains(logTypeStr))
					{
						_enabledLoggers.Remove(logTypeStr);
					}
				}
				message += "('" + logTypeStr + "') DONE";
				if (message != string.Empty)
				{
					contentToLog = Encoding.ASCII.GetBytes(message);
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetSetSpecificLog() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		// DisableAllSpecificLog
		
		public void DisableAllSpecificLog()
		{
			Logger.In();

			LogCommand(GetDisableAllSpecificLog());
		}
		
		private byte[] GetDisableAllSpecificLog()
		{
			byte[] contentToLog = null;
			try
			{
				string message = "DisableLogging:\r\n" ;
				// Names are collected inside the lock and removed afterwards, because removing
				// from _enabledLoggers while enumerating it would break the enumerator. With no
				// enabled loggers the reply is just the "DisableLogging:" header.
				System.Collections.Generic.List<string> enablesToDelete = new System.Collections.Generic.List<string>();
				using (ThreadLock.Lock(_enabledLoggers.SyncRoot))
				{
					foreach (string logTypeStr in _enabledLoggers)
					{
						SpecificLogger.DisableLogging(SpecificLogger.StringToType(logTypeStr));
						enablesToDelete.Add(logTypeStr);
						message += "('" + logTypeStr + "') DONE\r\n";
					}
				}
				foreach (string logTypeStr in enablesToDelete)
				{
					if (_enabledLoggers.Contains(logTypeStr))
					{
						_enabledLoggers.Remove(logTypeStr);
					}
				}
				if (message != string.Empty)
				{
					contentToLog = Encoding.ASCII.GetBytes(message);
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("GetDisableAllSpecificLog() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}

		// SetAutoSendLogInterval
		public void SetAutoSendLogInterval(int interval)
		{
			Logger.In();

			// The interval is stored and persisted as "forceSendLogEvery" with no range check, so
			// zero or negative values are kept as given.
			_forceSendLogDirEvery = interval;
			Logger.Error("SetAutoSendLogInterval(" + interval + ") : done");
			UpdateConfig("logs", "forceSendLogEvery", interval + "");
		}

		// SetPollDebugInterval

		public void SetPollDebugInterval(bool enabled)
		{
			Logger.In();

			LogCommand(GetSetPollDebugInterval(enabled));
		}
		
		private byte[] GetSetPollDebugInterval(bool enabled)
		{
			byte[] contentToLog = null;
			try
			{
				string message = "SetPollDebugInterval(" + enabled.ToString() + ")";
				// When enabled, the connection manager switches to its debug polling interval.
				// When disabled, a mobile client first re-reads its polling intervals from
				// configuration, so ResetPollingInterval receives the current _pollingBusy and
				// _pollingNotBusy values.
				if (enabled)
				{
					ConnectionMgr cm = ConnectionMgr.GetConnectionMgr();
					cm.SetDebugInterval();
				}
				else
				{
					if (_mobileClient)
					{
						ReadConfigPollingInterval();
					}
					ConnectionMgr.GetConnectionMgr().ResetPollingInterval(_pollingBusy, _pollingNotBusy);
				}
				message += " DONE";
				if (message != string.Empty)
				{
					contentToLog = Encoding.ASCII.GetBytes(message);
				}
			}
			catch(Exception ex)
			{
				throw new ApplicationException("GetSetPollDebugInterval() ERROR : " + ex.ToString());
			}
			return contentToLog;
		}
		
		public void MoveFile(string parameters)
		{
			Logger.In();

			StaticMoveFile(parameters);
		}
		
		private static void StaticMoveFile(string parameters)
		{
			Logger.In();

			string currentFile = string.Empty;
			try
			{
				// The input must be exactly "source;destination". Any other count throws, and
				// because currentFile is still empty at that point, the wrapped message leaves out
				// the FileToMove line.
				string[] parameter = parameters.Split(';');
				if (parameter.Length != 2)
				{
					throw new ArgumentException("Wrong parameters provided : '" + parameters + "'. The format should be 'fileToMove;destinationPath'");
				}
				currentFile = parameter[0];
				string destinationPath = parameter[1];
				FileInfo fileInfo = new FileInfo(currentFile);
				// A missing source file is logged rather than thrown, so the command still
				// completes without error.
				if (!fileInfo.Exists)
				{
					Logger.Error("MoveFile() ERROR : File '" + fileInfo.FullName + "' doesn't exist");
				}
				else
				{
					FileHelper.RemoveReadOnly(fileInfo.FullName);
					FileHelper.CreateDir(destinationPath);
					// The destination directory is created if needed and the file keeps its name:
					// "\Temp\a.txt;\Backup" ends up as "\Backup\a.txt".
					FileHelper.MoveFile(fileInfo.FullName, destinationPath + "\\" + fileInfo.Name);
					Logger.Error("MoveFile() : File '" + fileInfo.FullName + "' was moved to '" + destinationPath + "'");
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("MoveFile() ERROR : " + ex.ToString() + (currentFile != string.Empty ? "\r\n\r\nFileToMove = '" + currentFile + "'" : string.Empty));
			}
			Logger.Out();
		}

		// MoveFileOnStart
		
		public void MoveFileOnStart(string parameters)
		{
			Logger.In();

			try
			{
				SetFileToMove(parameters);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("MoveFileOnStart('" + parameters + "') ERROR : " + ex.ToString());
			}
			Logger.Out();
		}
	
		/// <summary>
		/// Every report goes out through the shared ConnectionMgr, wrapped by
		/// GetLogCommandDataMessage and sent immediately rather than queued by this code.
		/// </summary>
		private void LogCommand(byte[] contentToLog)
		{
			Logger.In();

			ConnectionMgr cm = ConnectionMgr.GetConnectionMgr();
			cm.SendMessageNow(cm.GetLogCommandDataMessage(contentToLog));
			Logger.Out();
		}
	
		/// <summary>
		/// Returns a run of spaces of the given width, which is the blank size column used for
		/// directory lines.
		/// </summary>
		private string Tab(int lenght)
		{
			Logger.In();

			return Tab(string.Empty, lenght);
		}
		
		/// <summary>
		/// Left-pads text with spaces to the given width, which right-aligns it. If text is already
		/// that long or longer, the loop does not run and the text comes back unchanged.
		/// </summary>
		private string Tab(string text, int lenght)
		{
			Logger.In();

			string sb = string.Empty;
			for (int cnt = 0 ; cnt < (lenght - text.Length) ; cnt++)
			{
				sb += (" ");
			}
			return sb + text;
		}

		private void SetFileToDelete(string files)
		{
			Logger.In();

			try
			{
				// The list file is overwritten (append is false), so a second call replaces any
				// pending list instead of adding to it. Each name goes on its own line.
				string fileName = _FLASH_DIR + @"\fileToDelete.txt";
				using (StreamWriter sw = new StreamWriter(fileName, false))
				{
					foreach (string fileToDelete in files.Split(';'))
					{
						sw.WriteLine(fileToDelete);
					}
				}
				Logger.Debug("SetFileToDelete() : file '" + fileName + "' was written");
			}
			catch (Exception ex)
			{
				throw new ApplicationException("SetFileToDelete('" + files + "') ERROR : " + ex.ToString());
			}
			Logger.Out();
		}

		public static void CheckFileToDelete(string flashDir)
		{
			Logger.In();

			string fileName = flashDir + @"\fileToDelete.txt";
			try
			{
				if (System.IO.File.Exists(fileName))
				{
					using (StreamReader sw = new StreamReader(fileName))
					{
						string line;
						// Each line is passed to StaticFileDeletion as its own list. The first
						// exception stops the remaining lines and is only logged, not rethrown.
						while ((line = sw.ReadLine()) != null)
						{
							StaticFileDeletion(line);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("CheckFileToDelete() ERROR : " + ex.ToString());
			}
			finally
			{
				try
				{
					// The list file is removed in every case, even after a failure, so entries
					// that failed are not attempted again. An error while deleting it is ignored.
					System.IO.File.Delete(fileName);
				}
				catch {}			
			}
			Logger.Out();
		}

		#endregion Log Command
	}
}
