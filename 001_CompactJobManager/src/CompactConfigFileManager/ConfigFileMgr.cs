/*
 * Replaces a configuration file on the device in three steps: it writes the new bytes to a
 * temporary file under the flash directory, moves the current file to a backup ending in "_OLD",
 * then moves the temporary file into place. If a move fails during an update, the move is recorded
 * in the shared ConfigFileErrorList and a timer is started. On each tick the timer retries every
 * recorded move, drops the ones that succeed, and stops itself once the list is empty. One
 * instance is kept in a static field. The first call must pass the list to use, and later calls
 * must pass the same list or use the parameterless getter.
 */
using System;
using System.IO;
using System.Collections.Generic;
using CompactLogManager;
using CompactUtilities;
using CompactThreadHandler;

namespace CompactConfigFileManager
{
    public class ConfigFileMgr
    {
        #region Attributs
        // Repertoires
        private const string _tempDir = "_ConfigFilesTempDir";
        // Booleens
        private const bool _MANAGE_ERROR = true;

        // Timer
        private CustomTimer _tr = null;
        /// <summary>
        /// Is true while the retry timer is not running. ManageErrorUpdatingCfgFile starts the
        /// timer only when this is true, so repeated failures do not restart a running timer.
        /// </summary>
        private bool _trStopped = true;
        /// <summary>
        /// This is the interval passed to ThreadHelper.CreateTimer for the retry timer.
        /// </summary>
        private const int _trInterval = 60000;

        // Getter
        private static ConfigFileMgr _cfgFileMgr = null;

        /// <summary>
        /// The constructor replaces this with its argument, so this initial list is not the one
        /// used once an instance exists.
        /// </summary>
        private ConfigFileErrorList _cfgFileErrorList = new ConfigFileErrorList("_tempConfigFileList");
        #endregion

        #region Constructeur
        /// <summary>
        /// The timer must exist before the list is checked, because entries left from earlier runs
        /// start it at once through ManageErrorUpdatingCfgFile.
        /// </summary>
        private ConfigFileMgr(ConfigFileErrorList cfgFileErrorList)
        {
            _cfgFileErrorList = cfgFileErrorList;
            InitTimer();
            if (_cfgFileErrorList.Count > 0)
                ManageErrorUpdatingCfgFile();
        }
        #endregion

        #region Methodes
        /// <summary>
        /// The first call creates the instance with the given list. Later calls must pass the very
        /// same list object, compared by reference, or an exception is thrown.
        /// </summary>
        public static ConfigFileMgr GetConfigFileMgr(ConfigFileErrorList cfgFileErrorList)
        {
            if (_cfgFileMgr == null)
            {
                _cfgFileMgr = new ConfigFileMgr(cfgFileErrorList);
            }
            else if (!object.ReferenceEquals(_cfgFileMgr._cfgFileErrorList, cfgFileErrorList))
            {
                throw new Exception("The specified cfgFileErrorList is not correct");
            }
            return _cfgFileMgr;
        }

        public static ConfigFileMgr GetConfigFileMgr()
        {
            if (_cfgFileMgr == null)
                throw new Exception("The first time, you must use GetConfigFileMgr(ConfigFileErrorList cfgFileErrorList)");
            return _cfgFileMgr;
        }

        /// <summary>
        /// Paths are joined by plain concatenation, so mobilePath must end with its own separator.
        /// The temp folder is joined under flashDir. Any failure is rethrown as ConfigFileException by Error.
        /// </summary>
        public void UpdateConfigFile(byte[] fileBytes, string mobilePath, string mobileFileName, bool readOnly, string flashDir)
        {
            // For example, mobilePath "\Cfg\" and name "app.xml" give "\Cfg\app.xml" and the
            // backup "\Cfg\app.xml_OLD".
            string mobileFile = mobilePath + mobileFileName;
            string backupFile = mobileFile + "_OLD";
            string tempCfgFileDir = Path.Combine(flashDir, _tempDir);
            // The temp file keeps the target's name, so updates of same-named files in different
            // folders share one temp path and one list entry.
            string tempCfgFile = Path.Combine(tempCfgFileDir, mobileFileName);

            try
            {
                // Creation du fichier temporaire
                CreateDir(tempCfgFileDir);
                CreateFile(tempCfgFile, fileBytes);
                // Creation du repertoire du fichier de config s'il n'existe pas
                CreateDir(mobilePath);
                // Suppression du fichier de backup s'il existe
                FileHelper.ForceDelete(backupFile);
                // Sauvegarde du fichier de config + ecriture du nouveau
                MoveConfigFile(tempCfgFile, mobileFile, backupFile, readOnly, _MANAGE_ERROR);
            }
            catch (System.Exception ex)
            {
                // Only failures in the steps before the moves reach this catch, because
                // MoveConfigFile logs its own errors instead of throwing them.
                Error("UpdateConfigFile('" + mobilePath + "','" + mobileFileName + "'," + readOnly + ",'" + flashDir + "') failed : " + "\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// The timer retry uses this overload. Passing manageError false means a failing retry is
        /// neither re-added nor restarts the timer. The entry stays in the list anyway, because it
        /// is removed only after both moves succeed.
        /// </summary>
        private void MoveConfigFile(ConfigFileError cfgFileError)
        {
            MoveConfigFile(cfgFileError.TempCfgFile, cfgFileError.MobileCfgFile, cfgFileError.BackupFile, cfgFileError.ReadOnly,
                false); // delete in the config file error list if the action has been done
        }
        /// <summary>
        /// The order of the steps matters. File.Copy does not overwrite, so the current file must
        /// be moved away before the temp file can be copied onto mobileFile. If the target does not
        /// exist yet, MoveFile does nothing and the backup step passes.
        /// </summary>
        private void MoveConfigFile(string tempCfgFile, string mobileFile, string backupFile,
            bool readOnly, bool manageError)
        {
            try
            {
                // Sauvegarde du fichier de config
                try
                {
                    MoveFile(mobileFile, backupFile);
                }
                catch (Exception backupEx)
                {
                    // Removes any partial backup so that a later attempt can copy onto that path
                    // again, since File.Copy refuses an existing destination.
                    FileHelper.ForceDelete(backupFile); // to ensure the backup file is really removed !
                    if (manageError)
                        ManageErrorUpdatingCfgFile(tempCfgFile, mobileFile, backupFile, readOnly);
                    throw new ConfigFileMgr.ConfigFileException("MoveFile('" +
                        mobileFile + "','" + backupFile + "') failed : " + backupEx.ToString());
                }

                // Ecriture du nouveau fichier de config
                try
                {
                    MoveFile(tempCfgFile, mobileFile, readOnly);
                }
                catch (Exception newFileEx)
                {
                    // Il se peut qu'erreur sur archivage car ERR DOS !!! > Comes back to the old file
                    RestoreBackupFile(mobileFile, backupFile);
                    // By this point the backup has been moved back. The failed move is still
                    // recorded, so the timer retries it with the same temp file.
                    if (manageError)
                        ManageErrorUpdatingCfgFile(tempCfgFile, mobileFile, backupFile, readOnly);
                    throw new ConfigFileMgr.ConfigFileException("MoveFile('" +
                        tempCfgFile + "','" + mobileFile + "'," + readOnly + ") failed : " + newFileEx.ToString());
                }
                // delete in the config file error list
                _cfgFileErrorList.Remove(tempCfgFile);
            }
            catch (System.Exception ex)
            {
                // Errors from either step end up here, including the ConfigFileException thrown
                // above, and are logged. They are not passed on to the caller.
                string message = "ConfigFileManager - ConfigFileMgr - MoveConfigFile('" + tempCfgFile + "','" +
                mobileFile + "','" + backupFile + "'," + readOnly + "," + manageError + ") ERROR : " + ex.ToString();
                if (manageError)
                    Logger.Error(message);
                else
                    Logger.Error(message);
            }
        }

        private void ManageErrorUpdatingCfgFile()
        {
            ManageErrorUpdatingCfgFile(string.Empty, string.Empty, string.Empty, false);
        }
        /// <summary>
        /// If any of the three paths is empty, nothing is recorded. The constructor uses this to
        /// only start the timer for entries already in the list.
        /// </summary>
        private void ManageErrorUpdatingCfgFile(string tempCfgFile, string mobileFile, string backupFile, bool readOnly)
        {
            try
            {
                if (tempCfgFile != string.Empty && mobileFile != string.Empty && backupFile != string.Empty)
                    _cfgFileErrorList.Add(new ConfigFileError(tempCfgFile, mobileFile, backupFile, readOnly));
                // else : get the list of config file error !

                if (_trStopped)
                    StartTimer();
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException("ManageErrorUpdatingCfgFile('" + tempCfgFile + "','" + mobileFile + "','" + backupFile + "') failed : " + ex.ToString());
            }
        }

        /// <summary>
        /// Clears every pending move and stops the timer. Files already in the temp folder are left
        /// in place.
        /// </summary>
        public void PurgeConfigFileErrors()
        {
            try
            {
                _cfgFileErrorList.Clear();
                StopTimer();
            }
            catch (Exception ex)
            {
                Error("PurgeConfigFileErrors() failed : " + "\r\n" + ex.ToString());
            }
        }
        
        #region Methods private static
        public static bool YetInitialized()
        {
            return _cfgFileMgr != null;
        }
        /// <summary>
        /// Writes the file byte by byte. FileMode.Create replaces an earlier temp file with the
        /// same name.
        /// </summary>
        private static void CreateFile(string file, byte[] fileBytes)
        {
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    foreach (byte fileByte in fileBytes)
                        fs.WriteByte(fileByte);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("CreateTempFile('" + file + "') ERROR : " + ex.ToString());
            }
        }
        /// <summary>
        /// Deletes whatever reached the target, then moves the backup back. Failures here are only
        /// logged, so the caller still records the error and throws its own exception.
        /// </summary>
        private static void RestoreBackupFile(string file, string backupFile)
        {
            try
            {
                FileHelper.ForceDelete(file);
                MoveFile(backupFile, file);
            }
            catch (Exception ex)
            {
                Logger.Error("ConfigFileManager - ConfigFileMgr - ERROR : RestoreBackupFile('" + file + "','" + backupFile + "') failed !!!!!!! : " + "\r\n" + ex.ToString());
            }
        }

        private static void CreateDir(string dirName)
        {
            try
            {
                if (!Directory.Exists(dirName))
                    Directory.CreateDirectory(dirName);
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException("CreateDir('" + dirName + "') failed : " + ex.ToString());
            }
        }
        #endregion

        #region Methods static
        static void MoveFile(string source, string dest)
        {
            MoveFile(source, dest, false, false);
        }
        static void MoveFile(string source, string dest, bool readOnly)
        {
            MoveFile(source, dest, true, readOnly);
        }
        /// <summary>
        /// Copies the file and then deletes the source, rather than moving it. A missing source is
        /// skipped without error, and File.Copy throws if dest already exists. The read-only flag
        /// is applied to dest only when changeReadOnly is set, and only the three-argument overload
        /// sets it.
        /// </summary>
        static void MoveFile(string source, string dest, bool changeReadOnly, bool readOnly)
        {
            try
            {
                if (File.Exists(source))
                {
                    // copy : more secure thant move
                    File.Copy(source, dest);
                    FileHelper.ForceDelete(source);
                    if (changeReadOnly)
                        CompactUtilities.FileHelper.SetReadOnly(dest, readOnly);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("MoveFile('" + source + "', '" + dest + "') failed : " + ex.ToString());
            }
        }
        #endregion
        
        #region ConstructErrorString
        /// <summary>
        /// Always throws and never returns. The nested exception type puts a line break before the
        /// message.
        /// </summary>
        public static void Error(string msg)
        {
            throw new ConfigFileException("ConfigFileManager - ConfigFileMgr - ERROR : " + msg);
        }
        #endregion

        #region Timer
        /// <summary>
        /// Iterates a snapshot from Clone, because each successful MoveConfigFile removes its entry
        /// from the live list.
        /// </summary>
        private void timer_Elapsed(object state)
        {
            foreach (ConfigFileError cfgFileError in _cfgFileErrorList.Clone())
                MoveConfigFile(cfgFileError);

            // The timer is restarted while any entry remains. Failing moves are therefore retried
            // until they succeed or PurgeConfigFileErrors clears them.
            if (_cfgFileErrorList.Count > 0)
                StartTimer();
            else
                StopTimer();
        }

        private void StartTimer()
        {
            _tr.StartDelayed();
            _trStopped = false;
        }

        private void InitTimer()
        {
            // The timer is created only once, even if InitTimer is called again.
            if (_tr == null)
                _tr = ThreadHelper.CreateTimer(timer_Elapsed, _trInterval, "timer_Elapsed");
        }

        private void StopTimer()
        {
            _tr.Stop();
            _trStopped = true;
        }
        #endregion
        #endregion
        
        #region Exception
        public class ConfigFileException : Exception
        {
            public ConfigFileException()
            {
            }
            public ConfigFileException(string message) : base("\r\n" + message) { }
        }
        #endregion
    }
}
