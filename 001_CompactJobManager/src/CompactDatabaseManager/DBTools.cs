/*
 * Static helpers used to build SQL for the database helpers: placeholder lists for IN clauses,
 * packing values into an ArrayList, turning values into SQLite parameters, and rewriting a query's
 * parameter symbol into '?'. Parameters are positional and unnamed, so AddParameters must receive
 * values in the same order as the '?' marks produced by DbPrepareQuery or GetWhereInClause. Only
 * the SQLite connector is handled; any other connector type throws ConnectorTypeException. The two
 * ToString helpers render parameter lists as text for logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.Common;

using Mono.Data.Sqlite;

using System.Collections;


namespace CompactDatabaseManager
{
    /// <summary>
    /// This class brings frequently used tools methods collection
    /// </summary>
    public static class DBTools
    {
        #region --> PROPERTIES - METHODS

        /// <summary>
        /// Give the where clause in where x in (?,?,...) form. With n question marks.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static string GetWhereInClause(int n)
        {
            // Builds ' ( ' plus one '?,' per item, then cuts the last character. For n = 3 that
            // gives ' ( ?,?,? ) '. With n = 0 or less the cut removes the space instead of a
            // comma, giving ' ( ) '.
            string whereInClause = " ( ";
            for (int i = 0; i < n; i++)
            {
                whereInClause += "?,";
            }

            whereInClause = whereInClause.Substring(0, whereInClause.Length - 1) + " ) ";

            return whereInClause;
        }

        /// <summary>
        /// Same construction, but counts the items of any enumerable. Only the count matters, so
        /// the values must still be bound separately in the same order.
        /// </summary>
        public static string GetWhereInClause(IEnumerable items)
        {
            string whereInClause = " ( ";
            foreach (var item in items)
            {
                whereInClause += "?,";
            }

            whereInClause = whereInClause.Substring(0, whereInClause.Length - 1) + " ) ";

            return whereInClause;
        }

        /// <summary>
        /// Copies the arguments into an ArrayList in the order given, ready for AddParameters or
        /// the helpers' parameters arguments.
        /// </summary>
        public static ArrayList GetParameterList(params object[] parameters)
        {
            ArrayList parameterList = new ArrayList();
            for (int i = 0; i < parameters.Length; i++)
            {
                parameterList.Add(parameters[i]);
            }
            return parameterList;
        }

        public class DbTypeException : Exception
        {
            public DbTypeException()
            {
            }

            /// <summary>
            /// The message is prefixed with a line break, so it starts on its own line when the
            /// exception text is logged.
            /// </summary>
            public DbTypeException(string message)
                : base("\r\n" + message)
            {
            }
        }

        /// <summary>
        /// Appends each item followed by ';', writing 'null' for null; [1, null, 'a'] gives
        /// '1;null;a;' and an empty list gives an empty string.
        /// </summary>
        public static string ArrayListToString(ArrayList parameters)
        {
            string str = string.Empty;
            foreach (object param in parameters)
            {
                str += (param == null ? "null" : param.ToString()) + ";";
            }

            return str;
        }

        /// <summary>
        /// Same format over parameter values. A null argument goes through GetSqliteParameter as
        /// DBNull.Value, whose ToString is empty, so it shows as an empty field rather than 'null'.
        /// </summary>
        public static string ParametersToString(DbParameterCollection parameters)
        {
            string str = string.Empty;
            foreach (DbParameter parameter in parameters)
            {
                str += (parameter.Value == null ? "null" : parameter.Value.ToString()) + ";";
            }

            return str;
        }

        /// <summary>
        /// Picks the DbType from the runtime type's short Name, without its namespace. Types are
        /// therefore matched exactly, and any unlisted type, such as UInt32, falls to the default
        /// and throws DbTypeException.
        /// </summary>
        private static SqliteParameter GetSqliteParameter(object obj)
        {
            // minimize conversion
            bool nativeConversion = false;

            // This check comes before the switch because GetType cannot be called on null; null is
            // bound as a database NULL.
            if (obj == null)
                return new SqliteParameter("", DBNull.Value);

            // match the data type to the object param
            string dataTypeString = obj.GetType().Name;
            SqliteParameter parameter = null;
            switch (dataTypeString)
            {
                case "Int16":
                    parameter = new SqliteParameter("", DbType.Int16);
                    break;
                case "Int32":
                    parameter = new SqliteParameter("", DbType.Int32);
                    break;
                case "Int64":
                    parameter = new SqliteParameter("", DbType.Int64);
                    break;
                case "Byte":
                    parameter = new SqliteParameter("", DbType.Byte);
                    break;
                case "String":
                    parameter = new SqliteParameter("", DbType.String);
                    break;
                case "DateTime":
                    parameter = new SqliteParameter("", DbType.DateTime);
                    break;
                case "Boolean":
                    parameter = new SqliteParameter("", DbType.Boolean);
                    break;
                case "Char":
                    parameter = new SqliteParameter("", DbType.Byte);
                    break;
                case "Decimal":
                case "Double":
                case "float":
                    parameter = new SqliteParameter("", DbType.Double);
                    break;
                case "Single":
                    parameter = new SqliteParameter("", DbType.Single);
                    break;
                case "Byte[]":
                    parameter = new SqliteParameter("", DbType.Binary);
                    break;
                case "DBNull":
                    parameter = new SqliteParameter("", DbType.String);
                    break;
                // A TimeSpan is stored as its total milliseconds in a double, so 1.5 seconds
                // becomes 1500. The flag keeps that converted value from being overwritten below.
                case "TimeSpan":
                    parameter = new SqliteParameter("", DbType.Double);
                    parameter.Value = ((TimeSpan)obj).TotalMilliseconds;
                    nativeConversion = true;
                    break;
                default:
                    throw new DbTypeException("DBTools - GetSqliteParameter - The type (" + dataTypeString + ") of the object is not yet managed for this connectorType (SQLITE)");
            }

            if (!nativeConversion)
                parameter.Value = obj;

            return parameter;
        }

        /// <summary>
        /// Appends one parameter per list entry, in list order, after any parameters the command
        /// already has. An entry of an unsupported type throws partway through, and the entries
        /// before it stay added.
        /// </summary>
        public static void AddParameters(DBHelperBase.DBConnectorType connectorType, DbCommand cmd, ArrayList parameters, char paramSymbol)
        {
            switch (connectorType)
            {
                case DBHelperBase.DBConnectorType.SQLITE:
                    {
                        foreach (object obj in parameters)
                        {
                            ((SqliteCommand)cmd).Parameters.Add(GetSqliteParameter(obj));
                        }
                        break;
                    }
                default:
                    throw new DBHelperBase.ConnectorTypeException("DBTools - AddParameters() - This connectorType (" + DBHelperBase.ConnectorTypeToString(connectorType) + ") is not yet managed by AddParameters().");
            }
        }

        public static string DbPrepareQuery(DBHelperBase.DBConnectorType connectorType, char paramSymbol, string query)
        {
            switch (connectorType)
            {
                case DBHelperBase.DBConnectorType.SQLITE:
                    return SqliteConnectorPrepareSqliteQuery(paramSymbol, query);
                default:
                    throw new DBHelperBase.ConnectorTypeException("DBTools - DbPrepareQuery() - This connectorType (" + DBHelperBase.ConnectorTypeToString(connectorType) + ") is not yet managed by DbPrepareQuery().");
            }
        }

        /// <summary>
        /// Replaces every occurrence of the symbol in the whole text with '?'. For example, with
        /// '@' the text 'a=@ and b=@' becomes 'a=? and b=?'. The symbol is also replaced where it
        /// appears inside a literal.
        /// </summary>
        private static string SqliteConnectorPrepareSqliteQuery(char paramSymbol, string query)
        {
            return query.Replace(paramSymbol, '?');
        }
        #endregion --> PROPERTIES - METHODS
    }
}
