/*
 * Gives callers one entry point to mobile list data backed by a database helper, plus shared error
 * logging. The constructor wraps the given DBHelperBase in a DbHelperMgr, and each instance method
 * forwards to it unchanged, so lookups and schema updates go through that one helper. The static
 * MobileListError overloads build a message prefixed with the class name and log it. The log level
 * depends on the exception type that was passed in.
 */
using System;
using CompactDatabaseManager;
using CompactLogManager;

namespace CompactListManager
{
    public class ListMgr
    {
        #region classes

        /// <summary>
        /// Its message constructor puts a line break before the text, so the text starts on its own
        /// line when the exception is printed.
        /// </summary>
        public class MobileListException : Exception
        {
            public MobileListException() : base()
            {
            }
            public MobileListException(string message)
                : base("\r\n" + message)
            {
            }
        }

        #endregion classes
         
        #region constants
        private const bool _THROW_ERROR = true;
        #endregion constants
        
		#region members
        private DbHelperMgr _dbMgr = null;
		#endregion members

        #region constructors
        public ListMgr( DBHelperBase db )
        {
            // The helper is created once per ListMgr and is never replaced, so every call on this
            // instance uses the same DbHelperMgr.
            _dbMgr = new DbHelperMgr( db );
        }
        #endregion constructors

        #region public methods
		public bool UpdateDB( out string previousVersion )
		{
            return _dbMgr.UpdateDB( out previousVersion );
		}

        public MobileList GetMobileList(string groupCode)
        {
            return _dbMgr.GetMobileList(groupCode);
        }

        public MobileListElement GetMobileListElt(string groupCode, string code)
        {
            return _dbMgr.GetMobileListElt(groupCode, code);
        }

        public MobileListElement GetPresavedMessageMobileListElt(string presavedMessageCode)
        {
            return _dbMgr.GetPresavedMessageMobileListElt(presavedMessageCode);
        }


       
		/// <summary>
		/// Log an error
		/// </summary>
		/// <param name="msg"></param>
		public static void MobileListError( string msg )
		{
			// With no real exception to report, a placeholder MobileListException is passed so the
			// two-argument overload always has something to format.
			MobileListError( msg, new MobileListException("NO EXCEPTION : surely an ELSE statement managed by the programmer.") );
		}

		/// <summary>
		/// Log an error
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="ex"></param>
		public static void MobileListError( string msg, Exception ex )
		{
			string text = "CompactListManager - ListMgr - " + msg + " - \r\n\r\nEXCEPTION : " + ex.ToString();
			try
			{			
				// The text is thrown and caught at once so that it is logged as the ToString of a
				// real exception rather than as a bare string.
				throw new MobileListException( text );
			}
			catch( Exception xe )
			{
				// Only an exact DbRebootingException type, not a subclass, is logged at debug
				// level; everything else is logged as an error.
				if( ex.GetType() == typeof( DBHelperBase.DbRebootingException ) )
				{
					Logger.Debug( xe.ToString() );
				}
				else
				{
					Logger.Error( xe.ToString() );
				}
			}
		}
        #endregion
    }
}
