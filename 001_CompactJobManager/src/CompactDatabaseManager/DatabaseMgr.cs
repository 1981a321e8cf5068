/*
 * Turns a helper-type name such as "ONECON" into a DBHelperType and builds the matching
 * DBHelperBase for a connection string and connector type, optionally with a database file name.
 * Each GetDbHelper first calls ToDBHelperType, so an unrecognised name fails there with a
 * DatabaseException before any helper is created. The static variants come from their own
 * GetDBHelper methods rather than from a constructor. DBHelperTypeToString gives the reverse
 * mapping, so a name it returns parses back to the same value.
 */
using System;

namespace CompactDatabaseManager
{
    /// <summary>
    /// This class creates a DBHelper according to the connector chosen by the developer...
    /// </summary>
    public class DatabaseMgr
    {
        /// <summary>
        /// Raised for names or values the mapping does not recognise; it holds no extra state.
        /// </summary>
        public class DatabaseException : Exception
        {
            public DatabaseException()
                : base()
            {
            }

            /// <summary>
            /// The message is prefixed with a carriage return and line feed, so it starts on its
            /// own line when the exception text follows other output.
            /// </summary>
            public DatabaseException(string message)
                : base("\r\n" + message)
            {
            }
        }

        /// <summary>
        /// Each of the five members maps one-to-one onto the upper-case name accepted by
        /// ToDBHelperType and returned by DBHelperTypeToString.
        /// </summary>
        public enum DBHelperType
        {
            DBHelperManyCon,
            DBHelperOneCon,
            DBHelperTwoCon,
            DBHelperOneStaticCon,
            DBHelperTwoStaticCon
        }

        /// <summary>
        /// dbHelperType is a name, not an enum value; for example "OneStaticCon" is upper-cased to
        /// "ONESTATICCON" and answered by DBHelperOneStaticCon.GetDBHelper.
        /// </summary>
        public static DBHelperBase GetDbHelper(string connectionString, string connectorType, string dbHelperType)
        {
            switch (ToDBHelperType(dbHelperType))
            {
                case DBHelperType.DBHelperManyCon :
                    return new DBHelperManyCon(connectionString, connectorType);

                case DBHelperType.DBHelperOneCon:
                    return new DBHelperOneCon(connectionString, connectorType);

                case DBHelperType.DBHelperTwoCon :
                    return new DBHelperTwoCon(connectionString, connectorType);

                case DBHelperType.DBHelperOneStaticCon :
                    return DBHelperOneStaticCon.GetDBHelper(connectionString, connectorType);

                case DBHelperType.DBHelperTwoStaticCon :
                    return DBHelperTwoStaticCon.GetDBHelper(connectionString, connectorType);

                default :
                    throw new DatabaseException("GetDbHelper('" + connectionString + "','" + connectorType + "','" + dbHelperType + "') ERROR : This dbHelperType is not yet managed in the DatabaseMgr.");
            }
        }
        /// <summary>
        /// Same name-to-type dispatch as the three-argument overload, with dbFileName handed on to
        /// the helper that is built.
        /// </summary>
        public static DBHelperBase GetDbHelper(string connectionString, string connectorType, string dbFileName, string dbHelperType)
        {
            switch (ToDBHelperType(dbHelperType))
            {
                case DBHelperType.DBHelperManyCon:
                    return new DBHelperManyCon(connectionString, connectorType, dbFileName);

                case DBHelperType.DBHelperOneCon:
                    return new DBHelperManyCon(connectionString, connectorType, dbFileName);

                case DBHelperType.DBHelperTwoCon:
                    return new DBHelperManyCon(connectionString, connectorType, dbFileName);

                case DBHelperType.DBHelperOneStaticCon:
                    return DBHelperOneStaticCon.GetDBHelper(connectionString, connectorType, dbFileName);

                case DBHelperType.DBHelperTwoStaticCon:
                    return DBHelperTwoStaticCon.GetDBHelper(connectionString, connectorType, dbFileName);

                default:
                    throw new DatabaseException("GetDbHelper('" + connectionString + "','" + connectorType + "','" + dbFileName + "','" + dbHelperType + "') ERROR : This dbHelperType is not yet managed in the DatabaseMgr.");
            }
        }

        public static DBHelperType ToDBHelperType(string dbHelperType)
        {
            // Matching ignores case because the input is upper-cased first: "manycon", "ManyCon"
            // and "MANYCON" all give DBHelperManyCon. A null name throws NullReferenceException
            // from ToUpper, and any other text reaches the default branch and throws
            // DatabaseException.
            switch (dbHelperType.ToUpper())
            {
                case "MANYCON":
                    return DBHelperType.DBHelperManyCon;

                case "ONECON":
                    return DBHelperType.DBHelperOneCon;

                case "TWOCON":
                    return DBHelperType.DBHelperTwoCon;

                case "ONESTATICCON":
                    return DBHelperType.DBHelperOneStaticCon;

                case "TWOSTATICCON":
                    return DBHelperType.DBHelperTwoStaticCon;

                default:
                    throw new DatabaseException("ToDBHelperType('" + dbHelperType + "') ERROR : This dbHelperType is not yet managed in the DatabaseMgr."); 

            }
        }

        /// <summary>
        /// The default branch is reached only by an integer cast to DBHelperType that matches none
        /// of the five members.
        /// </summary>
        public static string DBHelperTypeToString(DBHelperType dbHelperType)
        {
            switch (dbHelperType)
            {
                case DBHelperType.DBHelperManyCon:
                    return "MANYCON";

                case DBHelperType.DBHelperOneCon:
                    return "ONECON";

                case DBHelperType.DBHelperTwoCon:
                    return "TWOCON";

                case DBHelperType.DBHelperOneStaticCon:
                    return "ONESTATICCON";

                case DBHelperType.DBHelperTwoStaticCon:
                    return "TWOSTATICCON";

                default:
                    throw new DatabaseException("DBHelperTypeToString(" + dbHelperType + ") ERROR : This dbHelperType is not yet managed in the DatabaseMgr.");

            }
        }
    }
}
