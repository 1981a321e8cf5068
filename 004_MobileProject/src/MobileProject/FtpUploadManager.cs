/*
 * Queues picture bytes as local files under a base folder, either directly in it or in one
 * subfolder per key, and later uploads and removes them. Settings come from Configure or from
 * named parameters through GetParameters. AddFile writes into the queue, and SendAllFiles or
 * SendAnyFile drain it. Every file goes through ProcessFile, which deletes it only after SendFile
 * reports success, so a failed file remains on disk for a later attempt. Scanning covers only the
 * base folder and its immediate subfolders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CompactLogManager;
using CompactUtilities;

namespace MobileProject
{
	class FtpUploadManager
	{
		public enum SendPolicy
		{
			STOP_ON_ERROR,
			KEEP_GOING
		}

		private string _ftpHost = String.Empty;
		private int _ftpPort = 21;
		private string _ftpRemoteDir = "/";
		private string _ftpUsername = String.Empty;
		private string _ftpPassword = String.Empty;
		private bool _ftpPassive = false;
		private string	_baseFolder = @"\Pictures"; 
		private int _timeoutSeconds = 60; 

		/// <summary>
		/// Both properties rescan the disk on every read.
		/// </summary>
		public bool HasFilesToSend { get { return GetAllFilenames().Length != 0; } }

		public int FileCount { get { return GetAllFilenames().Length; } }

		public string	BaseFolder 
		{ 
			get { return _baseFolder; } 
			// Null becomes empty, and trailing backslashes are stripped so GetFolder can append
			// exactly one. For example, "\Pictures\\" is stored as "\Pictures".
			set { _baseFolder = value == null?String.Empty:value.TrimEnd('\\'); }
		}

		//////////////////////////
		public void Configure(string host, string username, string password, int port, string remote_dir, bool passive)
		{
			_ftpHost		= host;
			_ftpUsername	= username;
			_ftpPassword	= password;
			_ftpPort		= port;
			_ftpRemoteDir	= remote_dir;
			_ftpPassive		= passive;
		}

		/////////////////////////////////////////////////////
		public void	GetParameters(Converter<string, string> getParameter)
		{
			var ph = new ParameterHelper(getParameter, ParameterHelper.LogError);
			ph.Get("picture_ftp_host", ref _ftpHost);
			ph.Get("picture_ftp_username", ref _ftpUsername);
			ph.Get("picture_ftp_password", ref _ftpPassword);
			ph.Get("picture_ftp_remote_dir", ref _ftpRemoteDir);
			
			ph.Get<int>("picture_ftp_port", Convert.ToInt32, ref _ftpPort);
			ph.Get<bool>("picture_ftp_passive", Convert.ToBoolean, ref _ftpPassive);

			ph.Get<int>("picture_ftp_timeout_sec", Convert.ToInt32, ref _timeoutSeconds);
		}

		////////////////////////////////////////////////////////
		public void ClearAllFiles()
		{                                                  
			// Removes the whole queue, subfolders included; AddFile recreates the base folder on
			// the next write.
			if (Directory.Exists(_baseFolder))
			{
				FileHelper.DeleteDirectory(_baseFolder);
			}
		}

		////////////////////////////////////////////////////////
		public void ClearFiles(string key)
		{                                                  
			// A null or empty key resolves to the base folder itself, so this then deletes the
			// entire queue just like ClearAllFiles.
			if (Directory.Exists(_baseFolder))
			{
				var folder = GetFolder(key);
				if (Directory.Exists(folder))
				{
					FileHelper.DeleteDirectory(folder);
				}
			}
		}

		//////////////////////////////////
		public void AddFile(string key, string filename, byte[] pictureBytes)
		{
			// The parent is created before the per-key folder inside it.
			FileHelper.CreateDir(_baseFolder);
			var folder = GetFolder(key);                              
			FileHelper.CreateDir(folder);

			// GetFolder always ends with a backslash, so the filename is appended directly without
			// a separator.
			using (var fs = FileHelper.CreateUniqueFile(folder + filename))
			using (var bw = new BinaryWriter(fs))
			{
				bw.Write(pictureBytes);
			}
		}

		/// <summary>
		/// The callback fires once per attempted file with that file's result. Under STOP_ON_ERROR
		/// the loop breaks at the first failure and leaves the remaining files queued. The method
		/// returns true only if every attempted file succeeded, which includes the case of an empty
		/// queue.
		/// </summary>
		public bool SendAllFiles(SendPolicy policy, Action<bool> fileUploaded)
		{
			var stopOnError = (policy == SendPolicy.STOP_ON_ERROR);
			var success = true;
			var filenames = GetAllFilenames();

			foreach (var filename in filenames)
			{
				var fileSuccess = ProcessFile(filename);
				fileUploaded(fileSuccess);
				if (!fileSuccess) 
				{ 
					success = false; 
					if (stopOnError) break; 
				}
			}

			// Runs whether or not the loop stopped early.
			CleanEmptySubfolders();

			return success;
		}

		/// <summary>
		/// The return value tells whether any file existed, and fileSent tells whether that file
		/// was uploaded and deleted. fileCount is the count taken before the attempt. Files in the
		/// base folder come first. Empty subfolders are not cleaned here.
		/// </summary>
		public bool SendAnyFile(out bool fileSent, out int fileCount)
		{
			var filenames = GetAllFilenames();
			fileCount = filenames.Length;

			if (filenames.Length > 0)
			{
				fileSent = ProcessFile(filenames[0]);
				return true;
			}
			else
			{
				fileSent = false;
				return false;
			}
		}

		//////////////////////////////////
		private string GetFolder(string key)
		{
			// For example, the key "A\B\" becomes "A_B", giving "\Pictures\A_B\". Nested keys are
			// flattened to one level, which matches the one-level scan in GetAllFilenames.
			if (String.IsNullOrEmpty(key))
			{
				return _baseFolder + @"\";
			}
			else
			{
				key = key.TrimEnd('\\').Replace('\\','_');
				return _baseFolder + @"\" + key + @"\";
			}
		}

		//////////////////////////////////
		private void CleanEmptySubfolders()
		{
			if (Directory.Exists(_baseFolder))
			{
				foreach (var folder in Directory.GetDirectories(_baseFolder))
				{
					// Only files directly inside the folder are counted, so folders still holding
					// pictures are kept.
					if (Directory.GetFiles(folder).Length == 0)
					{
						Directory.Delete(folder);
					}
				}
			}
		}

		//////////////////////////////////
		private string[]	GetAllFilenames()
		{
			var filenames = new List<string>();

			if (Directory.Exists(_baseFolder))
			{
				filenames.AddRange(Directory.GetFiles(_baseFolder));
		
				foreach (var folder in Directory.GetDirectories(_baseFolder))
				{
					filenames.AddRange(Directory.GetFiles(folder));
				}
			}

			return filenames.ToArray();
		}

		//////////////////////////////////
		private bool ProcessFile(string picturePath)
		{
			var fileSent = SendFile(picturePath);
			var fileDeleted = false;

			if (fileSent)
			{
				try
				{
					File.Delete(picturePath);
					fileDeleted = true;
				}
				catch (Exception e)
				{
					fileDeleted = false;
					CompactLogManager.Logger.Error("MobileProject - FtpUploadManager - SendAllFiles : could not delete file " + picturePath + " : " + e);
				}
			}

			// A file counts as done only if it was both sent and removed.
			return fileSent && fileDeleted;
		}

		//////////////////////////////////
		private bool SendFile(string fullFilename)
		{
			return false;
		}

		//////////////////////////////////
		private bool IsConfigured()
		{
			// The remote directory and passive flag are not checked, and a port of zero or below
			// counts as unconfigured.
			return !(String.IsNullOrEmpty(_ftpHost) || String.IsNullOrEmpty(_ftpUsername) || 
			       String.IsNullOrEmpty(_ftpPassword) || (_ftpPort <= 0));
		}

		//////////////////////////////////
		private void LogSendFileError(string fullFilename, Exception ex)
		{
			// A null exception logs an empty message.
			LogSendFileError(fullFilename, ex==null?String.Empty:ex.ToString());
		}

		//////////////////////////////////
		private void LogSendFileError(string fullFilename, string msg)
		{
			Logger.Debug($"MobileProject - FtpUploadManager - SendFile : ERROR while sending file {fullFilename} to host {_ftpHost} on port {_ftpPort} with username {_ftpUsername} to remote dir {_ftpRemoteDir} (passive: {_ftpPassive}) : {msg}");
		}

		/////////////////////////////////////////////////////
		private static class ParamName
		{
			public const string FTP_HOST = "picture_ftp_host";
			public const string FTP_PORT = "picture_ftp_port";
			public const string FTP_REMOTE_DIR = "picture_ftp_remote_dir";
			public const string FTP_USERNAME = "picture_ftp_username";
			public const string FTP_PASSWORD = "picture_ftp_password";
			public const string FTP_PASSIVE = "picture_ftp_passive";
			public const string FTP_TIMEOUT = "picture_ftp_timeout_sec";
		}
	}
}
