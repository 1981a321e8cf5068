/*
 * Describes one file to mirror from a source folder to a destination path and decides whether the
 * destination copy must be written again. Needed checks the deleted flag, whether the destination
 * file exists and, for SYNC entries only, whether its write time differs from the stored one.
 * Create writes supplied bytes into a temporary folder, Delete removes the destination file, and
 * ManageReadOnly applies the read-only flag to it. The stored write time and every file time read
 * back are cut to whole seconds by GetDateTime, so comparisons ignore milliseconds.
 */
using System;
using System.IO;
using CompactUtilities;

namespace CompactFileSynchroManager
{
    /// <summary>
    /// Summary description for FileToSynchronize.
    /// </summary>
    public class FileToSynchronize
    {
        #region Member variables

        /// <summary>
        /// Set from the type string by ToSynchroType; NONE remains only as the field default,
        /// because any string other than SYNC or EXIST makes the constructor throw.
        /// </summary>
        private SynchroType     _type       = SynchroType.NONE; // SYNC or EXIST
        private bool            _readOnly   = false;
        private bool            _deleted    = false;

        private int             _id         = -1;
        private string          _key        = string.Empty;
        private int             _projectId  = -1;
        private string          _path       = string.Empty;
        private string          _filename   = string.Empty;
        private string          _destPath   = string.Empty;
        private string          _destFilename = string.Empty;
        /// <summary>
        /// Caller-supplied write time, already cut to whole seconds; DateTime.MinValue means none
        /// was given, and LastWriteTimeChanged then uses _defaultLastWriteTime.
        /// </summary>
        private DateTime        _lastWriteTime  = DateTime.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public FileToSynchronize(int id, string key, string type, string destPath, string destFilename, 
                                 bool readOnly, DateTime lastwritetime, bool deleted)
            : this(id, key, -1, type, string.Empty, string.Empty, destPath, destFilename, readOnly, lastwritetime, deleted)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FileToSynchronize(int id, string key, int projectId, string type, string path, string filename, 
                                 string destPath, string destFilename, 
                                 bool readOnly, DateTime lastwritetime, bool deleted)
        {
            _id             = id;
            _key            = key;

            _projectId      = projectId;
            // Throws ApplicationException for an unknown, null or NONE string, so no instance is
            // built with an unrecognised type.
            _type           = ToSynchroType(type);

            _path           = path;
            _filename       = filename;
            _destPath       = destPath;
            _destFilename   = destFilename;

            _readOnly       = readOnly;

            // Truncate the milliseconds of the DateTime.
            _lastWriteTime  = GetDateTime(lastwritetime);

            _deleted        = deleted;
        }
        #endregion

        #region Enum SynchroType : (SYNC, EXIST)

        public enum SynchroType
        {   
            NONE
            ,SYNC
            ,EXIST
        }  

        #endregion

        #region Accessors

        public int              Id                  { get { return _id; } }
        public string           Key                 { get { return _key; } }
        public int              ProjectId           { get { return _projectId; } }
        public SynchroType      Type                { get { return _type; } }
 
        public string           Path                { get { return _path; } }
        public string           Filename            { get { return _filename; } }
        /// <summary>
        /// Joined with a backslash rather than Path.Combine: Path \Data and Filename a.txt give
        /// \Data\a.txt, and an empty Path gives \a.txt.
        /// </summary>
        public string           SourceFile          { get { return _path + "\\" + _filename; } }

        public string           DestPath            { get { return _destPath; } }
        public string           DestFilename        { get { return _destFilename; } }
        public string           DestFile            { get { return System.IO.Path.Combine(_destPath, _destFilename); } }

        public bool             ReadOnly            { get { return _readOnly; } }

        /// <summary>
        /// Gets the last datetime the original file was written.
        /// </summary>
        public DateTime         LastWriteTime       
        { 
            get 
            {
                return _lastWriteTime;
            } 
        }

        /// <summary>
        /// Gets the last datetime the original file was written.
        /// </summary>
        public DateTime         SourceFileLastWriteTime 
        { 
            get
            {
                // Reads the source file's time from disk on each call, converts it to UTC and
                // drops the milliseconds, whereas LastWriteTime returns the stored value.
                return GetDateTime(File.GetLastWriteTime(SourceFile).ToUniversalTime());  
            }
        }

        public bool             Deleted             { get { return _deleted; } }

        #endregion

        #region Methods

        private SynchroType ToSynchroType(string typeStr)
        {
            SynchroType theType = SynchroType.NONE;
            switch (typeStr)
            {
                case "SYNC":
                    theType = SynchroType.SYNC;
                    break;
                case "EXIST":
                    theType = SynchroType.EXIST;        
                    break;
                default:
                    throw new ApplicationException("FileToSynchronize - ToSynchroType('" + typeStr + "') ERROR : this type is not yet managed");
            }
            return theType;
        }

        /// <summary>
        /// Gets a value if the file is to be created again
        /// </summary>
        public bool Needed()
        {
            bool needed = false;

            // A deleted entry is never needed, whatever the destination holds; a missing
            // destination file is always needed, and an existing one depends on NeedToBeUpdated.
            if (!Deleted)
            {
                if (!Exist())
                {
                    needed = true;
                }
                else if (NeedToBeUpdated())
                {
                    needed = true;
                }
            }

            return needed;
        }

        /// <summary>
        /// Gets a value if the file is to be recreated.
        /// </summary>
        private bool NeedToBeUpdated()
        {
            bool needUpdated = false;

            // EXIST entries only have to be present, so once the destination file exists they are
            // not rewritten; only SYNC entries compare write times.
            if (Type == FileToSynchronize.SynchroType.SYNC)
            {
                needUpdated = LastWriteTimeChanged(DestFile);
            }

            return needUpdated;
        }

        /// <summary>
        /// Sets the read-only attribute of the DestFile
        /// </summary>
        public void ManageReadOnly()
        {
            // Acts on DestFile, not on the temporary copy that Create writes.
            FileHelper.SetReadOnly(DestFile, _readOnly);            
        }

        /// <summary>
        /// Delete the DestFile
        /// </summary>
        public void Delete()
        {
            // Only an existing destination file is deleted; any failure in ForceDelete is rethrown
            // as ApplicationException carrying the file path.
            if (Exist())
            {
                try
                {
                    FileHelper.ForceDelete(DestFile);

                }
                catch (Exception ex)
                {
                    throw new ApplicationException("FileToSynchronize - Delete() ERROR : file '" + DestFile + "' not deleted : " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Creates a file in the temp folder
        /// </summary>
        public void Create(string tempPath, Byte[] fileBytes, DateTime lastWriteTime)
        {
            try
            {
                // The file goes into tempPath under the destination file name, not to DestFile:
                // tempPath \Temp and DestFilename a.txt give \Temp\a.txt.
                string destFileName = System.IO.Path.Combine(tempPath, _destFilename);

                FileHelper.WriteBytes(destFileName, fileBytes);
                // Update the LastWriteTime for the correct date and time
                FileHelper.SetLastWriteTime(destFileName, lastWriteTime);

            }
            catch (Exception ex)
            {
                throw new ApplicationException("FileToSynchronize - Create('" + tempPath + "') ERROR : " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns a bool if the lastWriteTime differs from the given filename one.
        /// </summary>
        private bool LastWriteTimeChanged(string file)
        {
            bool timeChanged = false;

            try
            {
                // The destination time is converted to UTC and cut to whole seconds before it is
                // compared with the stored source time.
                DateTime destFileWriteTime = GetDateTime(File.GetLastWriteTime(file).ToUniversalTime());
                DateTime sourceFileWriteTime = LastWriteTime;
                // When no write time was stored, the fixed fallback _defaultLastWriteTime is
                // compared instead.
                if (sourceFileWriteTime == DateTime.MinValue)
                {
                    sourceFileWriteTime = _defaultLastWriteTime;
                }
                // An odd second is rounded down to the even one below: a stored 10:00:05 becomes
                // 10:00:04 and then equals a destination time of 10:00:04. An even second is kept
                // as is.
                if (sourceFileWriteTime.Second % 2 != 0)
                {
                    sourceFileWriteTime = sourceFileWriteTime.AddSeconds(-1);
                }

                if (destFileWriteTime != sourceFileWriteTime)
                {
                    timeChanged = true;
                }

            }
            catch (Exception ex)
            {
                throw new ApplicationException("FileToSynchronize - LastWriteTimeChanged('" + file + "') ERROR : " + ex.ToString());
            }

            return timeChanged;
        }

        /// <summary>
        /// Fallback source time for LastWriteTimeChanged when the stored write time is
        /// DateTime.MinValue; because it is internal and static, all instances in the assembly
        /// share it.
        /// </summary>
        internal static DateTime _defaultLastWriteTime = new DateTime(2010, 1, 1);

        /// <summary>
        /// Removes the milliseconds of the date.
        /// </summary>
        private static DateTime GetDateTime(DateTime date)
        {
            // Rebuilds the date from its parts up to the second, dropping milliseconds and smaller
            // ticks: 10:00:05.789 becomes 10:00:05. The result has DateTimeKind.Unspecified
            // whatever the kind of the input.
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
        }

        public bool Exist()
        {
            return File.Exists(DestFile);
        }

        #endregion

    }
}
