/*
 * Front end for the info_trafic data and the error logger shared by this namespace. The
 * constructor builds a DbHelperMgr, which may create tables. GetInfoTraficList keeps the last
 * loaded list and reloads it only when asked. InfoTraficError turns any error into a log entry
 * instead of an exception.
 */
using System;
using CompactLogManager;
using CompactDatabaseManager;

namespace CompactInfoTraficManager
{
    public class InfoTraficMgr
    {
        #region Member variables

        /// <summary>
        /// This boolean indicates if an exception is thrown in addition of the log.
        /// </summary>
        private const bool _THROW_ERROR = true;

        /// <summary>
        /// Database helper manager.
        /// </summary>
        private DbHelperMgr _dbMgr;

        /// <summary>
        /// InfoTraficList.
        /// </summary>
        private InfoTraficList _infoTraficList = new InfoTraficList();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the InfoTraficMgr class.
        /// </summary>
        public InfoTraficMgr(DBHelperBase db) 
        {
            _dbMgr = new DbHelperMgr(db);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the InfoTrafic database.
        /// </summary>
        public bool UpdateDB()
        {
            return _dbMgr.UpdateDB();
        }

        public InfoTraficList GetInfoTraficList(bool refresh)
        {
            // Without refresh the cached list is returned, and it stays an empty list until the
            // first refreshing call.
            if (refresh)
            {
                _infoTraficList = _dbMgr.GetInfoTraficList();
            }
            return _infoTraficList;
        }

        #endregion

        #region Exception Management

        public static void InfoTraficError(string msg)
        {
            InfoTraficError(msg, new InfoTraficException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
        }

        public static void InfoTraficError(string msg, Exception ex)
        {
            string message = "CompactInfoTraficManager - InfoTraficMgr - " + msg
                            + " - \r\n\r\nEXCEPTION : " + ex.ToString();

            try
            {
                // The exception is thrown and caught at once, so it never leaves this method; its
                // ToString output is what gets logged.
                throw new InfoTraficException(message);
            }
            catch (Exception exception)
            {
                // This is an exact type match: a DbRebootingException is logged at Debug level and
                // any other error at Error level, and a subclass of DbRebootingException counts as
                // another error.
                if (ex.GetType() == typeof(DBHelperBase.DbRebootingException))
                {
                    Logger.Debug(exception.ToString());
                }
                else
                {
                    Logger.Error(exception.ToString());
                }

                return;
            }
        }

        /// <summary>
        /// Exception class.
        /// </summary>
        public class InfoTraficException : Exception
        {
            public InfoTraficException()
            {
            }

            /// <summary>
            /// The message is prefixed with a line break, so the logged text starts on its own
            /// line.
            /// </summary>
            public InfoTraficException(string message)
                : base("\r\n" + message)
            {
            }
        }

        #endregion
    }
}
