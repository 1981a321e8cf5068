/*
 * Keeps one process-wide manager that mirrors the file_to_synchronize records in memory and checks
 * them on a timer. The first call to the two-argument GetFileSynchroMgr builds it: DbHelperMgr may
 * create the tables, the check timer is created, and the records are loaded. CheckFiles, run on
 * each tick, deletes files whose records are flagged as deleted, calls ManageReadOnly on current
 * ones and raises SynchroNeededNotifier with every file that needs new content. New content
 * arrives through UpdateFile, which writes it to a temporary directory, moves the existing file to
 * an "_OLD" backup, then moves the new file into place.
 */
using System;
using System.IO;

using CompactFileSynchroManager;
using CompactDatabaseManager;
using CompactThreadHandler;
using CompactUtilities;
using System.Diagnostics;

using CompactZipper;


namespace CompactFileSynchroManager
{
    public class FileSynchroMgr
    {
        private const string _namespace = "CompactFileSynchroManager";
        private const string _tempDir = "_SynchronizedFilesTempDir";

        /// <summary>
        /// Set once by the two-argument GetFileSynchroMgr and never cleared here.
        /// </summary>
        private static FileSynchroMgr _fileSynchroMgr;

        private DbHelperMgr _dbMgr;
        /// <summary>
        /// Replaced wholesale by GetFilesToSynchronize; CheckFiles iterates a clone, so a
        /// replacement during a check does not disturb the running loop.
        /// </summary>
        private FileToSynchronizeList _fileToSynchronizeList = new FileToSynchronizeList();

        #region TIMER
        private CustomTimer _checkTimer;
        private int _checkInterval = -1;
        /// <summary>
        /// Makes an overlapping CheckFiles call, such as a tick arriving while a check is still
        /// running, return without doing anything.
        /// </summary>
        private bool _checking = false;
        #endregion

        public class FileSynchroException : Exception
        {
            public FileSynchroException()
            {
            }
            public FileSynchroException(string message)
                : base("\r\n" + message)
            {
            }
        }

        /// <summary>
        /// The timer has to exist before GetFilesToSynchronize runs, because that method calls
        /// Restart on it.
        /// </summary>
        private FileSynchroMgr(int checkInterval, DBHelperBase db)
        {
            _checkInterval = checkInterval;

            _dbMgr = new DbHelperMgr(db);
            InitCheckTimer();
            GetFilesToSynchronize();
        }

        public static FileSynchroMgr GetFileSynchroMgr()
        {
            if (_fileSynchroMgr == null)
            {
                throw new FileSynchroException("The first time, you must use GetFileSynchroMgr(int checkInterval, string connectionString, string connectorType, string dbFileName)");
            }
            return _fileSynchroMgr;
        }

        /// <summary>
        /// Later calls must pass a db with the same connection string and connector type or they
        /// throw; their checkInterval is ignored.
        /// </summary>
        public static FileSynchroMgr GetFileSynchroMgr(int checkInterval, DBHelperBase db)
        {
            if (_fileSynchroMgr == null)
            {
                _fileSynchroMgr = new FileSynchroMgr(checkInterval, db);
            }
            else if (_fileSynchroMgr._dbMgr.ConnectionString != db.ConnectionString
                || _fileSynchroMgr._dbMgr.ConnectorType != db.ConnectorType)
            {
                throw new Exception("The specified db is not correct");
            }

            return _fileSynchroMgr;
        }

        public FileToSynchronizeList FilesToSynchronize
        {
            get
            {
                return _fileToSynchronizeList;
            }
        }

        #region TIMER
        private void InitCheckTimer()
        {
            _checkTimer = ThreadHelper.CreateTimer(checkTimer_Elapsed, _checkInterval, "checkTimer_Elapsed");
        }

        private void StopCheckTimer()
        {
            _checkTimer.Stop();
        }

        private void StartCheckTimer()
        {
            _checkTimer.Start();
        }

        private void checkTimer_Elapsed(object state)
        {
            CheckFiles();
        }
        #endregion

        #region EVENTS
        public delegate void SynchroNeededEventHandler(FileToSynchronizeList filesToAsk);
        public event SynchroNeededEventHandler SynchroNeededNotifier;
        private void OnSynchroNeeded(FileToSynchronizeList filesToAsk)
        {
            if (SynchroNeededNotifier != null)
            {
                SynchroNeededNotifier(filesToAsk);
            }
        }
        #endregion

        public bool UpdateDB()
        {
            return _dbMgr.UpdateDB();
        }

        public void StartChecker()
        {
            StartCheckTimer();
        }

        /// <summary>
        /// Reloads every record from the database into a new list; an empty or partial list from
        /// DbHelperMgr replaces the old one all the same.
        /// </summary>
        public void GetFilesToSynchronize()
        {
            _fileToSynchronizeList = _dbMgr.GetFilesToSynchronize();
            _checkTimer.Restart();
        }

        public void CheckFiles()
        {
            if (!_checking)
            {
                _checking = true;
                try
                {
                    FileToSynchronizeList filesToAsk = new FileToSynchronizeList();

                    FileToSynchronizeList cloneList = _fileToSynchronizeList.Clone();
                    foreach (FileToSynchronize fts in cloneList)
                    {
                        try
                        {
                            // Deleted records are removed first, then needed ones are collected,
                            // and only the rest get ManageReadOnly. An exception on one file is
                            // logged and the loop continues.
                            if (fts.Deleted)
                            {
                                fts.Delete();
                            }
                            else if (fts.Needed())
                            {
                                filesToAsk.Add(fts);
                            }
                            else
                            {
                                fts.ManageReadOnly();
                            }
                        }
                        catch (Exception ex)
                        {
                            FileSynchroError("CheckFiles()", ex);
                        }
                    }

                    // Listeners are called synchronously, once with all needed files, while
                    // _checking is still true, so a check starting during that call returns at
                    // once.
                    if (filesToAsk.Count > 0)
                    {
                        OnSynchroNeeded(filesToAsk);
                    }
                }
                catch (Exception ex)
                {
                    FileSynchroError("CheckFiles()", ex);
                }
                finally
                {
                    _checking = false;
                }
            }
        }

        /// <summary>
        /// Unlike most methods here, failures are thrown as FileSynchroException rather than only
        /// logged. The record comes from the database, not from the in-memory list.
        /// </summary>
        public void UpdateFile(string key, byte[] fileBytes, DateTime lastWriteTime, string flashDir)
        {
            try
            {
                if (lastWriteTime == DateTime.MinValue)
                {
                    //
                    // this can happen for RawXML if a formatted batch has no data
                    // because then the batch could not be formatted, and not zipped (so no zip time specified).
                    //
                    lastWriteTime = FileToSynchronize._defaultLastWriteTime;
                    CompactLogManager.Logger.Debug("UpdateFile('" + key + "', " + lastWriteTime.ToString() + ") : lastWriteTime set to default (" + FileToSynchronize._defaultLastWriteTime.ToString() + ")");
                }


                FileToSynchronize fts = _dbMgr.GetFileToSynchronize(key);
                if (fts != null)
                {
                    // Example: flashDir "/flash" gives "/flash/_SynchronizedFilesTempDir", and
                    // DestFile "/app/cfg.xml" gives backup "/app/cfg.xml_OLD".
                    string tempPath = Path.Combine(flashDir, _tempDir);
                    string backupFile = fts.DestFile + "_OLD";

                    FileHelper.CreateDir(tempPath);

                    fts.Create(tempPath, fileBytes, lastWriteTime);

                    FileHelper.CreateDir(fts.DestPath);

                    // A backup left by the previous update is removed first, because MoveFile
                    // copies without overwrite and would fail on an existing backup name.
                    DeleteFile(backupFile);

                    MoveSynchronizedFile(Path.Combine(tempPath, fts.DestFilename), fts.DestFile, backupFile, fts.ReadOnly);
                }
                else
                {
                    throw new ApplicationException("FileToSynchronize not found");
                }
            }
            catch (Exception ex)
            {
                throw new FileSynchroException("UpdateFile('" + key + "') ERROR : " + ex.ToString());
            }
        }

        #region FILE
        /// <summary>
        /// If the backup step fails the partial backup is deleted; if placing the new file fails
        /// the backup is moved back. Either failure reaches the caller as a FileSynchroException.
        /// </summary>
        private void MoveSynchronizedFile(string tempFile, string mobileFile, string backupFile, bool readOnly)
        {
            try
            {
                //
                // make backup of original mobile file
                //
                try
                {
                    MoveFile(mobileFile, backupFile);
                }
                catch (Exception ex)
                {
                    DeleteFile(backupFile);
                    throw new ApplicationException("Backuping the file failed : " + ex.ToString());
                }

                //
                // move new file to mobile
                //
                try
                {
                    MoveFile(tempFile, mobileFile, readOnly);
                }
                catch (Exception ex)
                {
                    RestoreBackupFile(mobileFile, backupFile);
                    throw new ApplicationException("Copying the new file failed : " + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new FileSynchroException("MoveSynchronizedFile('" + tempFile + "','" + mobileFile + "'," + readOnly.ToString() + ") ERROR : " + ex.ToString());
            }
        }

        /// <summary>
        /// Errors are logged, not thrown, so the exception from the failed move remains the one
        /// reported.
        /// </summary>
        private void RestoreBackupFile(string file, string backupFile)
        {
            try
            {
                DeleteFile(file);
                MoveFile(backupFile, file);
            }
            catch (Exception ex)
            {
                FileSynchroError("RestoreBackupFile('" + file + "','" + backupFile + "') failed !!!!!!! : \r\n\r\n" + ex.ToString());
            }
        }

        private void DeleteFile(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    // Read-only is cleared first because File.Delete throws on a read-only file.
                    FileHelper.RemoveReadOnly(file);
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("DeleteFile('" + file + "') failed : " + ex.ToString());
            }
        }

        private void MoveFile(string source, string dest)
        {
            MoveFile(source, dest, false, false);
        }
        private void MoveFile(string source, string dest, bool readOnly)
        {
            MoveFile(source, dest, true, readOnly);
        }

        /// <summary>
        /// Does nothing when source is missing, so a first update with no existing file skips the
        /// backup. Moves by copy then delete, and File.Copy throws if dest already exists. The
        /// read-only flag is applied only through the three-argument overload.
        /// </summary>
        private void MoveFile(string source, string dest, bool changeReadOnly, bool readOnly)
        {
            try
            {
                if (File.Exists(source))
                {

                    File.Copy(source, dest);
                    DeleteFile(source);

                    if (changeReadOnly)
                    {
                        FileHelper.SetReadOnly(dest, readOnly);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("MoveFile('" + source + "', '" + dest + "') failed : " + ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Wraps the message in a placeholder exception so it goes through the same logging path as
        /// real errors.
        /// </summary>
        public static void FileSynchroError(string msg)
        {
            FileSynchroError(msg, new FileSynchroException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
        }

        /// <summary>
        /// Throwing and catching the wrapper gives the logged text a stack trace. Only an ex whose
        /// exact type is DbRebootingException is logged at Debug level, and everything else goes to
        /// Error. Nothing is rethrown.
        /// </summary>
        public static void FileSynchroError(string msg, Exception ex)
        {
            string errorMsg = _namespace + " - FileSynchroError - " + msg + " - \r\n\r\nEXCEPTION : " + ex.ToString();

            try
            {
                throw new FileSynchroException(errorMsg);
            }
            catch (Exception rootException)
            {
                if (ex.GetType() == typeof(DBHelperBase.DbRebootingException))
                {
                    CompactLogManager.Logger.Debug(rootException.ToString());
                }
                else
                {
                    CompactLogManager.Logger.Error(rootException.ToString());
                }
            }
        }
    }
}
