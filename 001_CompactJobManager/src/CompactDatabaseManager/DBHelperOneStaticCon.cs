/*
 * Shares one DBHelperOneCon across the whole process through a static field, so every instance and
 * every static GetDBHelper call use the same connection and mutex. The first construction creates
 * the helper. Later constructions only check that the connection string and connector type match,
 * and throw DbException otherwise. Instance methods forward to the shared helper, and the
 * overloads without a parameter list pass a new empty ArrayList. A command from GetTransactCommand
 * holds the shared helper's lock until it is given to Commit or Rollback.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

using Mono.Data.Sqlite;

namespace CompactDatabaseManager
{
	public class DBHelperOneStaticCon
	{
		/// <summary>
		/// Set by the first construction and never replaced or cleared in this class.
		/// </summary>
		private static DBHelperOneCon _dbHelper;

		#region Constructors

		public DBHelperOneStaticCon(String connectionString, String connectorType)
		{
			InitDBHelperOneStaticCon(connectionString, connectorType, String.Empty);
		}
		public DBHelperOneStaticCon(String connectionString, String connectorType, String dbFileName)
		{
			InitDBHelperOneStaticCon(connectionString, connectorType, dbFileName);
		}
		private void InitDBHelperOneStaticCon(String connectionString, String connectorType, String dbFileName)
        {
			if (_dbHelper == null)
            {
				// An empty dbFileName selects the two-argument DBHelperOneCon constructor; any
				// other value selects the three-argument one.
				if (dbFileName == String.Empty)
                {
					_dbHelper = new DBHelperOneCon(connectionString, connectorType);
                }
				else
                {
					_dbHelper = new DBHelperOneCon(connectionString, connectorType, dbFileName);
                }
				// Overwrites the DBHelperOneCon tag set by its constructor, marking the shared
				// helper as the static variant.
				_dbHelper.DbHelperType = DatabaseMgr.DBHelperType.DBHelperOneStaticCon;
            }
			else
            {
				// Later constructions are checked but change nothing. The connection string must
				// match exactly (ordinal comparison), the connector type must convert through
				// ToConnectorType to the same value, and dbFileName is not compared.
				if (connectionString != _dbHelper.ConnectionString)
                {
					throw new DBHelperBase.DbException("You must specify the same connection string");
                }
				else if (DBHelperBase.ToConnectorType(connectorType) != _dbHelper.ConnectorType)
                {
					throw new DBHelperBase.DbException("You must specify the same connector type");
                }
            }
        }
		#endregion

		#region Implements methods of DBTools class
		
		/// <summary>
		/// Check if the master table of the current Database is enable for querying
		/// </summary>
		/// <param name="query"></param>
		/// <returns>Return an empty string when all is OK, otherwise returns the current error message</returns>
		public string CheckDatabase(string query)
		{
			return _dbHelper.CheckDatabase(query, new ArrayList());
		}

		/// <summary>
		/// Check if the master table of the current Database is enable for querying
		/// </summary>
		/// <param name="query"></param>
		/// <param name="parameters"></param>
		/// <returns>Return an empty string when all is OK, otherwise returns the current error message</returns>
		public string CheckDatabase(string query, ArrayList parameters)
		{
			return _dbHelper.CheckDatabase(query, parameters);
		}
		#endregion

		public static DBHelperOneCon GetDBHelper(String connectionString, String connectorType)
        {
			// The instance is created only to initialise or check the static helper, then
			// discarded.
			new DBHelperOneStaticCon(connectionString, connectorType);
			return GetDBHelper();
        }
		public static DBHelperOneCon GetDBHelper(String connectionString, String connectorType, String dbFileName)
        {
			new DBHelperOneStaticCon(connectionString, connectorType, dbFileName);
			return GetDBHelper();
        }
		/// <summary>
		/// Returns null if neither a constructor nor a GetDBHelper overload with arguments has run
		/// yet.
		/// </summary>
		public static DBHelperOneCon GetDBHelper()
        {
			return _dbHelper;
        }
		//-------------------------------------------------------------------------------------
		public DbCommand GetTransactCommand()
        {
			return _dbHelper.GetTransactCommand();
        }
		public DbCommand GetTransactSPCommand()
        {
			return _dbHelper.GetTransactSPCommand();
        }
		public void Commit(DbCommand cmd)
        {
			_dbHelper.Commit(cmd);
        }
		public void Rollback(DbCommand cmd)
        {
			_dbHelper.Rollback(cmd);
        }
		public void ExecuteNonQuery(string query)
        {
			ExecuteNonQuery(query, new ArrayList());
        }
		public void ExecuteNonQuery(string query, ArrayList parameters)
        {
            // The affected-row count returned by the helper is discarded; this wrapper returns
            // nothing.
            _dbHelper.ExecuteNonQuery(query, parameters);
        }
		public void ExecuteSP(string spText)
		{
			ExecuteSP(spText, new ArrayList());
		}
		public void ExecuteSP(string spText, ArrayList parameters)
        {
            // As with ExecuteNonQuery, the helper's result is discarded.
            _dbHelper.ExecuteSP(spText, parameters);
        }
		//-------------------------------------------------------------------------------------
		public object ExecuteScalar(string query)
        {
			return ExecuteScalar(query, new ArrayList());
        }
		public object ExecuteScalar(string query, ArrayList parameters)
        {
            return _dbHelper.ExecuteScalar(query, parameters);
        }
		public object ExecuteSPScalar(string spText)
		{
			return ExecuteSPScalar(spText, new ArrayList());
		}
		public object ExecuteSPScalar(string spText, ArrayList parameters)
        {
            return _dbHelper.ExecuteSPScalar(spText, parameters);
        }
		//-------------------------------------------------------------------------------------
		public DataTable ExecuteQuery(string query)
        {
			return ExecuteQuery(query, new ArrayList());
        }
		public DataTable ExecuteQuery(string query, ArrayList parameters)
        {
            return _dbHelper.ExecuteQuery(query, parameters);
        }
		public DataTable ExecuteSPQuery(string spText)
		{
			return ExecuteSPQuery(spText, new ArrayList());
		}
		public DataTable ExecuteSPQuery(string spText, ArrayList parameters)
        {
            return _dbHelper.ExecuteSPQuery(spText, parameters);
        }
		//-------------------------------------------------------------------------------------
		public void ExecuteTransactNonQuery(string query, DbCommand cmd)
        {
			ExecuteTransactNonQuery(query, new ArrayList(), cmd);
        }
        public void ExecuteTransactNonQuery(string query, ArrayList parameters, DbCommand cmd)
        {
            // Intended for a command obtained from GetTransactCommand, which already holds the
            // shared helper's mutex; Commit or Rollback must still follow to release it.
            _dbHelper.ExecuteTransactNonQuery(query, parameters, cmd);
        }
		public object ExecuteTransactScalar(string query, DbCommand cmd)
        {
			return ExecuteTransactScalar(query, new ArrayList(), cmd);
        }
		public object ExecuteTransactScalar(string query, ArrayList parameters, DbCommand cmd)
        {
            return _dbHelper.ExecuteTransactScalar(query, parameters, cmd);
        }

		public DataTable ExecuteTransactQuery(string query, DbCommand cmd)
        {
			return ExecuteTransactQuery(query, new ArrayList(), cmd);
        }
		public DataTable ExecuteTransactQuery(string query, ArrayList parameters, DbCommand cmd)
        {
			return _dbHelper.ExecuteTransactQuery(query, parameters, cmd);
        }
	}
}
