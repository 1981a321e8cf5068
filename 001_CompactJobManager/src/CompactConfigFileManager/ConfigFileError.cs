/*
 * Holds one pending configuration-file move: the temporary file, the target file, its backup and
 * whether the target should end up read-only. Each instance converts to and from a plain object
 * array, which is the form the persistent list in ConfigFileErrorList stores. ToObjectTable writes
 * the four values at fixed positions, and ObjectTableToConfigFileError reads the same positions
 * back.
 */
namespace CompactConfigFileManager
{
    public class ConfigFileError
    {
        #region Attributs
        private string _tempCfgFile = string.Empty;
        private string _mobileCfgFile = string.Empty;
        private string _backupFile = string.Empty;
        private bool _readOnly = false;
        #endregion

        #region Constructeur
        public ConfigFileError()
        {
        }

        /// <summary>
        /// All four values are stored as given, and no path is checked here.
        /// </summary>
        public ConfigFileError(string tempCfgFile, string mobileCfgFile, string backupFile, bool readOnly)
        {
            _tempCfgFile = tempCfgFile;
            _mobileCfgFile = mobileCfgFile;
            _backupFile = backupFile;
            _readOnly = readOnly;
        }
        #endregion

        #region Properties
        public string TempCfgFile
        {
            get
            {
                return _tempCfgFile;
            }
            set
            {
                _tempCfgFile = value;
            }
        }
        public string MobileCfgFile
        {
            get
            {
                return _mobileCfgFile;
            }
            set
            {
                _mobileCfgFile = value;
            }
        }
        public string BackupFile
        {
            get
            {
                return _backupFile;
            }
            set
            {
                _backupFile = value;
            }
        }
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }
        #endregion

        #region Methods public static
        /// <summary>
        /// A row with fewer than three elements yields an entry with empty paths and ReadOnly
        /// false. A three-element row also gets ReadOnly false, so only a fourth element can set
        /// it. A value of the wrong type at a used position makes its cast throw
        /// InvalidCastException.
        /// </summary>
        public static ConfigFileError ObjectTableToConfigFileError(object[] configFileErrorObjectTable)
        {
            ConfigFileError configFileError = new ConfigFileError();
            if (configFileErrorObjectTable.Length >= 3)
            {
                configFileError.TempCfgFile = (string)configFileErrorObjectTable[0];
                configFileError.MobileCfgFile = (string)configFileErrorObjectTable[1];
                configFileError.BackupFile = (string)configFileErrorObjectTable[2];
                configFileError.ReadOnly = false; // for compatibility
                if (configFileErrorObjectTable.Length >= 4)
                    configFileError.ReadOnly = (bool)configFileErrorObjectTable[3];
            }
            return configFileError;
        }
        #endregion

        #region Methods public
        /// <summary>
        /// The order is temp file, target file, backup file, then the read-only flag, matching the
        /// indexes that ObjectTableToConfigFileError reads.
        /// </summary>
        public object[] ToObjectTable()
        {
            return new object[] { _tempCfgFile, _mobileCfgFile, _backupFile, _readOnly };
        }
        #endregion
    }
}
