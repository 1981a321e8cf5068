using System;
using System.Collections;
using System.Data.Common;
using System.Data;
using System.IO;

namespace CompactDatabaseManager
{
#pragma warning disable 0219
#pragma warning disable 0162
	/// <summary>
	/// This abstract class is instantiated (by inheritance) in an Sqlite implementation.
	/// This is the DBHelper central part, used to build queries and execute them.
	/// All logs and exception throwing is done in here.
	///
	/// <para>It has its own datasource and its own transaction</para>
	/// </summary>
	public abstract class DBHelperBase : IDisposable
	{
		/// <summary>
		/// Each custom exception type puts a line break before its message, so the text starts on a
		/// new line.
		/// </summary>
		public class ConnectorTypeException : System.Exception
		{
			public ConnectorTypeException()
				: base()
			{
			}
			public ConnectorTypeException(string message)
				: base("\r\n" + message)
			{
			}
		}

		public class DbException : System.Exception
		{
			public DbException()
				: base()
			{
			}
			public DbException(string message)
				: base("\r\n" + message)
			{
			}

		}

		public class DbTransactException : System.Exception
		{
			public DbTransactException()
				: base()
			{
			}
			public DbTransactException(string message)
				: base("\r\n" + message)
			{
			}
		}

		// Specific exceptions to let us know that the DBHelper instance is no longer connected to the database.
		public class DbRebootingException : System.Exception
		{
			public DbRebootingException()
				: base()
			{
			}
			public DbRebootingException(string message)
				: base("\r\n" + message)
			{
			}
		}

		private const String _corruptedDBError = "Internal error: The file is not a valid database file.";

		private static ArrayList _dbFilesAlreadyUsed = new ArrayList();

		public const String _statusNA = "NA";
		public const String _statusOK = "OK";

		private const String _outOfMemError = "Not enough storage is available to complete this operation";

		/// <summary>
		/// Queries are written with this placeholder. PrepareQuery and AddParameters translate it
		/// for the current connector.
		/// </summary>
		private const char _paramSymbol = '?';
		private DBHelperBase.DBConnectorType _connectorType;
		private DatabaseMgr.DBHelperType _dbHelperType;
		private String _connectionString = "";

		private bool _rebooting;

		public enum DBConnectorType
		{
			SQLITE = 0,  // Mono.Data.Sqlite
			// The names the managers give the device's local database, which is SQLite here
			OleDb = SQLITE,
			ADOCE = SQLITE,
			ODBC = SQLITE,
			LocalDB = SQLITE,
			// A server database, whose tables already exist
			SqlConnection = 1
		}

		// --------------------- PUBLIC methods to work with our DB connection ---------------------

		protected DBHelperBase(string connectionString, string connectorType)
		{
			// ToConnectorType accepts only "SQLITE" and throws for anything else, so every call to
			// this constructor ends in an exception. Subclasses must use the overload that takes
			// dbFileName.
			if (DBHelperBase.ToConnectorType(connectorType) == DBHelperBase.DBConnectorType.SQLITE)
				throw new DbException("You must specify the database filename : DBHelper(string connectionString, string connectorType, string dbFileName)");

			this.SetConnectionParam(connectionString, connectorType);

		}

		protected DBHelperBase(string connectionString, string connectorType, string dbFileName)
		{
			// The connector type is validated here, before anything else, so an unknown type
			// throws before any file is created.
			this.SetConnectionParam(connectionString, connectorType);

			if (DBHelperBase.ToConnectorType(connectorType) == DBHelperBase.DBConnectorType.SQLITE
			&& !File.Exists(dbFileName))
			{
				// Create the .db file if it doesn't already exist : for SQlite ONLY
				Mono.Data.Sqlite.SqliteConnection.CreateFile(dbFileName);
				// Only files created by this constructor are recorded. A file that already existed
				// is never added. The list is static and shared by all instances.
				_dbFilesAlreadyUsed.Add(dbFileName);
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Releasing the connection is left to the derived class.
				this.CloseConnection();
			}
		}

		/// <summary>
		/// Each overload without a parameter list passes an empty ArrayList to these members.
		/// </summary>
		protected abstract System.Data.Common.DbCommand GetCommand(String query, ArrayList parameters);
		protected abstract System.Data.Common.DbCommand GetSPCommand(String spText, ArrayList parameters);
		/// <summary>
		/// Transact and the ExecuteTransact methods expect this command to carry both the
		/// connection and the open transaction.
		/// </summary>
		public abstract System.Data.Common.DbCommand GetTransactCommand();
		public abstract System.Data.Common.DbCommand GetTransactSPCommand();
		public abstract void Commit(System.Data.Common.DbCommand cmd);
		public abstract void Rollback(System.Data.Common.DbCommand cmd);
		public abstract int ExecuteNonQuery(String query, ArrayList parameters);
		public abstract int ExecuteSP(String spText, ArrayList parameters);
		public abstract object ExecuteScalar(String query, ArrayList parameters);
		public abstract object ExecuteSPScalar(String spText, ArrayList parameters);
		public abstract DataTable ExecuteQuery(String query, ArrayList parameters);
		public abstract DataTable ExecuteSPQuery(String spText, ArrayList parameters);
		protected abstract void CloseConnection();

		// --------------------- Managing parameters ---------------------

		private void SetConnectionParam(string connectionString, string connectorType)
		{
			_connectionString = connectionString;
			_connectorType = DBHelperBase.ToConnectorType(connectorType);
		}

		// --------------------- PUBLIC GETTERS SETTERS methods to work with our DB connection ---------------------

		public bool Rebooting
		{
			get
			{
				return _rebooting;
			}
		}

		public String ConnectionString
		{
			get
			{
				return _connectionString;
			}
		}

		public DBHelperBase.DBConnectorType ConnectorType
		{
			get
			{
				return _connectorType;
			}
		}

		public String ConnectorTypeString
		{
			get
			{
				return DBHelperBase.ConnectorTypeToString(_connectorType);
			}
		}

		public String DbHelperTypeString
		{
			get
			{
				return DbHelperTypeToString(_dbHelperType);
			}
		}

		/// <summary>
		/// The constructors never set this value, so it keeps the enum's default until assigned.
		/// </summary>
		public DatabaseMgr.DBHelperType DbHelperType
		{
			get
			{
				return this._dbHelperType;
			}
			set
			{
				this._dbHelperType = value;
			}
		}

		/// <summary>
		/// Check whether this instance of DBHelper is opened and gives back datas from the database defined in the connection string
		/// </summary>
		/// <param name="query"></param>
		/// <returns>_statusOK if the query ran, otherwise the text of the exception</returns>
		public String CheckDatabase(String query)
		{
			return this.CheckDatabase(query, new ArrayList());
		}

		public String CheckDatabase(String query, ArrayList parameters)
		{
			String result = _statusNA;

			try
			{
				this.ExecuteScalar(query, parameters);
				result = _statusOK;
			}
			catch (Exception ex)
			{
				// Any failure is returned as text instead of being thrown, so the result is either
				// _statusOK or the exception text.
				result = ex.ToString();
			}
			return result;
		}

		// --------------------- COMMAND METHODS to work with our DB connection ---------------------

		protected DbConnection GetConnection()
		{
			DbConnection conn = null;
			// Each call returns a new, unopened connection. The caller owns it and must release
			// it, for example with Dispose(DbConnection).
			switch (_connectorType)
			{
				case DBConnectorType.SQLITE:
					conn = new Mono.Data.Sqlite.SqliteConnection(_connectionString);
					break;
			}

			return conn;
		}

		protected Type GetDbExceptionType()
		{
			switch (this._connectorType)
			{
				case DBConnectorType.SQLITE:
					return typeof(Mono.Data.Sqlite.SqliteException);
				default:
					// Only types without a case here get null. SQLITE is currently the only
					// member.
					return null;
			}
		}

		protected DbCommand GetCommand(string query)
		{
			return this.GetCommand(query, new ArrayList());
		}

		protected DbCommand GetSPCommand(string spText)
		{
			return this.GetSPCommand(spText, new ArrayList());
		}

		protected DbDataAdapter GetDataAdapter(DbCommand cmd)
		{
			DbDataAdapter da = null;

			try
			{
				switch (_connectorType)
				{
					case DBConnectorType.SQLITE:
						// The cast requires a SqliteCommand. Any other command type fails here and
						// is reported through Error, which always throws.
						da = new Mono.Data.Sqlite.SqliteDataAdapter((Mono.Data.Sqlite.SqliteCommand)cmd);
						break;

				}

			}
			catch (Exception ex)
			{
				// Error always throws, so the return below is reached only on success.
				this.Error("DBHelper - GetDataAdapter ('" + DBHelperBase.ConnectorTypeToString(_connectorType) + "')", ex);
			}


			return (da);

		}

		protected DbDataAdapter GetDataAdapter(string query, DbCommand cmd)
		{
			DbDataAdapter da = null;

			try
			{
				// The text is assigned as given. Unlike SetUpTransactCommand, it does not go
				// through PrepareQuery, and existing parameters are left in place.
				cmd.CommandText = query;

				da = this.GetDataAdapter(cmd);

			}
			catch (Exception ex)
			{
				// A failure in the inner GetDataAdapter already arrives as a DbException. It is
				// wrapped again here, so the message carries both contexts.
				this.Error("DBHelper - GetDataAdapter ('" + DBHelperBase.ConnectorTypeToString(_connectorType) + "')", ex);
			}

			return da;

		}
		protected DbDataAdapter GetDataAdapter(string query)
		{
			DbDataAdapter da = null;

			try
			{
				DbCommand cmd = this.GetCommand(query);

				da = this.GetDataAdapter(cmd);

			}
			catch (Exception ex)
			{
				this.Error("DBHelper - GetDataAdapter ('" + DBHelperBase.ConnectorTypeToString(_connectorType) + "')", ex);
			}

			return da;

		}

		protected DbCommandBuilder GetCommandBuilder(DbDataAdapter da)
		{
			DbCommandBuilder cmdBuilder = null;

			try
			{
				switch (_connectorType)
				{
					case DBConnectorType.SQLITE:
						// The cast requires a SqliteDataAdapter. A null or different adapter ends
						// in Error.
						cmdBuilder = new Mono.Data.Sqlite.SqliteCommandBuilder((Mono.Data.Sqlite.SqliteDataAdapter)da);
						break;

				}

			}
			catch (Exception ex)
			{
				this.Error("DBHelper - GetCommandBuilder ('" + DBHelperBase.ConnectorTypeToString(_connectorType) + "')", ex);
			}


			return (cmdBuilder);

		}

		// --------------------- TRANSACTION methods to work with our DB connection ---------------------

		public void Transact(Action<System.Data.Common.DbCommand> transaction)
		{
			using (var cmd = this.GetTransactCommand())
			{
				try
				{
					transaction(cmd);
					// Commit is inside the try, so a failed commit is also rolled back. Only a
					// normal return from the action gets committed. If Rollback itself throws,
					// that exception replaces the original one.
					Commit(cmd);
				}
				catch
				{
					Rollback(cmd);
					// Rethrowing with a bare throw keeps the original stack. The using block
					// disposes the command only after the commit or rollback has finished.
					throw;
				}
			}
		}

		// --------------------- PUBLIC methods to directly work with our passed parameters ---------------------

		public int ExecuteNonQuery(String query)
		{
			return this.ExecuteNonQuery(query, new ArrayList());
		}

		public int ExecuteSP(String spText)
		{
			return this.ExecuteSP(spText, new ArrayList());
		}

		public object ExecuteScalar(String query)
		{
			return this.ExecuteScalar(query, new ArrayList());
		}

		public object ExecuteSPScalar(String spText)
		{
			return this.ExecuteSPScalar(spText, new ArrayList());
		}

		public DataTable ExecuteQuery(String query)
		{
			return this.ExecuteQuery(query, new ArrayList());
		}

		public DataTable ExecuteSPQuery(String spText)
		{
			return this.ExecuteSPQuery(spText, new ArrayList());
		}

		// --------------------- EXECUTION METHODS to work with our DB connection and our transaction ---------------------

		/// <summary>
		/// Executes a query that DOES NOT return any rows.
		/// </summary>
		/// <param name="query">the SQL string that must return no row. E.g. INSERT, UPDATE, DELETE</param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>the number of impacted lines or -1 in case of error</returns>
		public int ExecuteTransactNonQuery(String query, DbCommand cmd)
		{
			return this.ExecuteTransactNonQuery(query, new ArrayList(), cmd);
		}

		/// <summary>
		/// Executes a query that DOES NOT return any rows.
		/// </summary>
		/// <param name="query">the SQL string that must return no row. E.g. INSERT, UPDATE, DELETE</param>
		/// <param name="parameters">
		/// The list of parameters to add to the query.
		/// The following sample shows you how to build a list out of the LogsWrap_DropProcess_SP procedure.
		/// E.g. : new ArrayList((new object[] { paramValue1, paramType1, paramValue2, paramType2, paramValue3, paramType3 }));
		/// </param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>the number of impacted lines or -1 in case of error</returns>
		public int ExecuteTransactNonQuery(String query, ArrayList parameters, DbCommand cmd)
		{
			// TransactError always throws, so on failure callers get a DbTransactException, or a
			// more specific exception, rather than this initial value.
			int result = -1;

			try
			{
				// Set command text and parameters
				this.SetUpTransactCommand(cmd, query, parameters);

				result = ExecuteNonQuery(cmd);
			}
			catch (Exception ex)
			{
				// The query text and the parameter values are embedded in the exception message.
				this.TransactError("DBHelper - ExecuteTransactNonQuery() \r\n\r\n" + "'" + query + "'" + "\r\n" + "'" + DBTools.ArrayListToString(parameters) + "'", ex);
			}

			return result;
		}

		/// <summary>
		/// Executes a stored procedure that DOES NOT return any rows.
		/// </summary>
		/// <param name="spText">the procedure as a SQL string. E.g. LogsWrap_InsertProcess_SP()</param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>the number of impacted lines or -1 in case of error</returns>
		public int ExecuteTransactSP(String spText, DbCommand cmd)
		{
			return this.ExecuteTransactNonQuery(spText, new ArrayList(), cmd);
		}

		/// <summary>
		/// Executes a stored procedure that DOES NOT return any rows.
		/// </summary>
		/// <param name="spText">the procedure as a SQL string. E.g. LogsWrap_InsertProcess_SP()</param>
		/// <param name="parameters">
		/// The list of parameters to add to the storedProc.
		/// The following sample shows you how to build a list out of the LogsWrap_DropProcess_SP procedure.
		/// E.g. : new ArrayList((new object[] { paramValue1, paramType1, paramValue2, paramType2, paramValue3, paramType3 }));
		/// </param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>the number of impacted lines or -1 in case of error</returns>
		public int ExecuteTransactSP(String spText, ArrayList parameters, DbCommand cmd)
		{
			return this.ExecuteTransactNonQuery(spText, parameters, cmd);
		}

		/// <summary>
		/// Executes a query that returns a scalar response
		/// </summary>
		/// <param name="query">the SQL string that must return a SCALAR : e.g. SELECT name FROM...</param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>a scalar</returns>
		public object ExecuteTransactScalar(String query, DbCommand cmd)
		{
			return ExecuteTransactScalar(query, new ArrayList(), cmd);
		}

		/// <summary>
		/// Executes a query that returns a scalar response
		/// </summary>
		/// <param name="query">the SQL string that must return a SCALAR : e.g. SELECT name FROM...</param>
		/// <param name="parameters">
		/// The list of parameters to add to the query.
		/// The following sample shows you how to build a list out of the LogsWrap_DropProcess_SP procedure.
		/// E.g. : new ArrayList((new object[] { paramValue1, paramType1, paramValue2, paramType2, paramValue3, paramType3 }));
		/// </param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>a scalar</returns>
		public object ExecuteTransactScalar(String query, ArrayList parameters, DbCommand cmd)
		{
			object result = null;

			try
			{
				// Set command text and parameters
				this.SetUpTransactCommand(cmd, query, parameters);

				result = ExecuteScalar(cmd);
			}
			catch (Exception ex)
			{
				this.TransactError("DBHelper - ExecuteTransactScalar() \r\n\r\n" + "'" + query + "'" + "\r\n" + "'" + DBTools.ArrayListToString(parameters) + "'", ex);
			}

			return result;
		}

		/// <summary>
		/// Executes a stored procedure that returns a scalar response
		/// </summary>
		/// <param name="spText">the stored Procedure that returns a SCALAR : e.g : LogsWrap_GetLastInsertedProcess_SP()</param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>a scalar</returns>
		public object ExecuteTransactSPScalar(String spText, DbCommand cmd)
		{
			return this.ExecuteTransactScalar(spText, new ArrayList(), cmd);
		}

		/// <summary>
		/// Executes a query that returns a scalar response
		/// </summary>
		/// <param name="spText">the stored Procedure that returns a SCALAR : e.g : LogsWrap_GetLastInsertedProcess_SP()</param>
		/// <param name="parameters">
		/// The list of parameters to add to the query.
		/// The following sample shows you how to build a list out of the LogsWrap_DropProcess_SP procedure.
		/// E.g. : new ArrayList((new object[] { paramValue1, paramType1, paramValue2, paramType2, paramValue3, paramType3 }));
		/// </param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>a scalar</returns>
		public object ExecuteTransactSPScalar(String spText, ArrayList parameters, DbCommand cmd)
		{
			return this.ExecuteTransactScalar(spText, parameters, cmd);
		}

		/// <summary>
		/// Executes a query that returns a DataTable of all the rows
		/// </summary>
		/// <param name="query">the SQL string that must return a DataTable containing some rows.
		/// E.g. SELECT ProcessID, Name, Startdate FROM Logs_WRAP_LogProcess</param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>all the datas in a DataTable</returns>
		public DataTable ExecuteTransactQuery(String query, DbCommand cmd)
		{
			return this.ExecuteTransactQuery(query, new ArrayList(), cmd);
		}

		/// <summary>
		/// Executes a query that returns a DataTable of all the rows
		/// </summary>
		/// <param name="query">the SQL string that must return a DataTable containing some rows.
		/// E.g. SELECT ProcessID, Name, Startdate FROM Logs_WRAP_LogProcess WHERE ProcessType = @Type</param>
		/// <param name="parameters">
		/// The list of parameters to add to the query.
		/// The following sample shows you how to build a list out of the LogsWrap_DropProcess_SP procedure.
		/// E.g. : new ArrayList((new object[] { paramValue1, paramType1, paramValue2, paramType2, paramValue3, paramType3 }));
		/// </param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>all the datas in a DataTable</returns>
		public DataTable ExecuteTransactQuery(String query, ArrayList parameters, DbCommand cmd)
		{
			// On success this table is replaced by the filled one. On failure TransactError throws
			// instead.
			DataTable result = new DataTable();

			try
			{
				// Set command text and parameters
				this.SetUpTransactCommand(cmd, query, parameters);

				result = ExecuteQuery(cmd);
			}
			catch (Exception ex)
			{
				this.TransactError("DBHelper - ExecuteTransactQuery() \r\n\r\n" + "'" + query + "'" + "\r\n" + "'" + DBTools.ArrayListToString(parameters) + "'", ex);
			}

			return result;
		}

		/// <summary>
		/// Executes a query that returns a DataTable of all the rows
		/// </summary>
		/// <param name="spText">the stored Procedure that returns a DataTable of several rows : e.g : LogsWrap_GetAllSites_SP()</param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>all the datas in a DataTable</returns>
		public DataTable ExecuteTransactSPQuery(String spText, DbCommand cmd)
		{
			return this.ExecuteTransactQuery(spText, new ArrayList(), cmd);
		}

		/// <summary>
		/// Executes a query that returns a DataTable of all the rows
		/// </summary>
		/// <param name="spText">the stored Procedure that returns a DataTable of several rows : e.g : LogsWrap_GetAllSites_SP()</param>
		/// <param name="parameters">
		/// The list of parameters to add to the query.
		/// The following sample shows you how to build a list out of the LogsWrap_DropProcess_SP procedure.
		/// E.g. : new ArrayList((new object[] { paramValue1, paramType1, paramValue2, paramType2, paramValue3, paramType3 }));
		/// </param>
		/// <param name="cmd">the command associated to our DB connection and our transaction</param>
		/// <returns>all the datas in a DataTable</returns>
		public DataTable ExecuteTransactSPQuery(String spText, ArrayList parameters, DbCommand cmd)
		{
			return this.ExecuteTransactQuery(spText, parameters, cmd);
		}

		// --------------------- Table METHODS  ---------------------
		public bool TableExists(string tableName)
		{
			bool bExists = false;

			try
			{
				ArrayList parameters = DBTools.GetParameterList(new object[] { tableName });

				String query = "";
				switch (_connectorType)
				{
					case DBConnectorType.SQLITE:
						// The name is bound to the '?' placeholder rather than concatenated into
						// the query. The '=' comparison is case-sensitive, so the name must be
						// written as it was when the table was created.
						query = "SELECT name FROM sqlite_master WHERE type='table' AND name=?";
						break;

				}

				// ExecuteScalar returns null when no row matches, so any non-null value means the
				// table is present.
				if (this.ExecuteScalar(query, parameters) != null)
					bExists = true;
			}
			catch (Exception ex)
			{
				this.Error("DBHelper - TableExists('" + tableName + "')", ex);
			}
			return bExists;
		}

		public bool DropTables(params string[] tables)
		{
			bool bOK = false;

			try
			{
				// Tables are dropped one by one with no enclosing transaction. Tables dropped
				// before a failure stay dropped. An empty array leaves bOK false, so the method
				// returns false.
				foreach (string table in tables)
				{
					bOK = this.DropTable(table);
					if (!bOK)
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				this.Error("DBHelper - DropTables : ", ex);
			}
			return bOK;
		}

		public bool DropTable(string tableName)
		{
			bool bOK = false;
			try
			{
				// Dropping a missing table counts as success. The existence check and the drop are
				// two separate statements.
				if (this.TableExists(tableName))
				{
					String query = "DROP TABLE " + QuoteIdentifier(tableName);

					this.ExecuteNonQuery(query);
				}

				bOK = true;
			}
			catch (Exception ex)
			{
				this.Error("DBHelper - DropTable('" + tableName + "') FAILED", ex);
			}
			return bOK;
		}

		// --------------------- INDEX METHODS  ---------------------

		public bool IndexExists(string tableName, string indexName)
		{
			bool bExists = false;
			try
			{
				ArrayList parameters = new ArrayList();

				String query = "";
				switch (_connectorType)
				{
					case DBConnectorType.SQLITE:
						// The index name is spliced in as a string literal with single quotes
						// doubled. For example, ab'c becomes 'ab''c'. tableName is not part of the
						// lookup. index_info returns no rows for an unknown index, so
						// ExecuteScalar gives null.
						query = "PRAGMA index_info('" + (indexName ?? "").Replace("'", "''") + "')";
						break;

				}

				if (this.ExecuteScalar(query, parameters) != null)
					bExists = true;

			}
			catch (Exception ex)
			{
				this.Error("DBHelper - IndexExists('" + tableName + "', '" + indexName + "')", ex);
			}
			return bExists;
		}

		public bool DropIndex(string tableName, string indexName)
		{
			bool bOK = false;
			try
			{
				if (this.IndexExists(tableName, indexName))
				{
					String query = "";
					switch (_connectorType)
					{
						case DBConnectorType.SQLITE:
							query = "DROP INDEX " + QuoteIdentifier(indexName);
							break;

					}

					this.ExecuteNonQuery(query);
				}

				bOK = true;
			}
			catch (Exception ex)
			{
				this.Error("DBHelper - DropIndex('" + tableName + "', '" + indexName + "') FAILED", ex);
			}

			return bOK;
		}

		private static String QuoteIdentifier(String name)
		{
			// Wraps the name in double quotes and doubles any inner double quote. For example,
			// my"tbl becomes "my""tbl". A null name gives "".
			return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
		}

		private void OnCloseConnection(object obj)
		{
			// On ne change JAMAIS de thread pendant un dispose, sinon plantage
			CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.Reboot, "DBHelperBase - OnCloseConnection - BEGIN");
			// The flag is set before Dispose, so any failure raised while the connection closes,
			// or afterwards, is turned into a DbRebootingException by ManageException. Nothing in
			// this class resets it.
			_rebooting = true;
			this.Dispose();
			CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.Reboot, "DBHelperBase - OnCloseConnection - END");
		}

		protected void Error(String message)
		{
			// A synthetic DbException gives the message an exception section even when no driver
			// error exists.
			Error(message, new DbException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
		}

		protected void Error(String message, Exception ex)
		{
			// The full exception text, including the stack, becomes part of the new message. The
			// original exception object itself is not attached.
			message = message + "\r\n\r\n" + "EXCEPTION : " + ex.ToString() + "\r\nEnd of exception stack\r\n";

			// ManageException may throw OutOfMemoryException or DbRebootingException, and then the
			// DbException below is not reached. This method never returns normally.
			ManageException(ex, message);

			throw new DbException(message);
		}

		protected void TransactError(String message)
		{
			TransactError(message, new DbException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
		}

		protected void TransactError(String message, Exception ex)
		{
			message = message + "\r\n\r\n" + "EXCEPTION : " + ex.ToString() + "\r\nEnd of exception stack\r\n";

			ManageException(ex, message);

			throw new DbTransactException(message);
		}

		/* Analyze the exception to manage dbhelper specific cases
		 * 
		 * no return */
		private void ManageException(Exception exception, String message)
		{
			// The match runs on the exception's full text, including inner exceptions and the
			// stack, ignoring case. Out-of-memory is checked first, so it wins over the rebooting
			// case.
			if ((exception.ToString().IndexOf(_outOfMemError, StringComparison.OrdinalIgnoreCase)) > -1)
			{
				throw new OutOfMemoryException(message);
			}

			if (Rebooting)
			{
				throw new DbRebootingException(message);
			}
		}


		// --------------------- TOOLS methods  ---------------------

		/// <summary>
		/// converts the "connectorType" into a DBHelper.DBConnectorType object
		/// </summary>
		/// <param name="connectorType"></param>
		/// <returns>an object corresponding to "connectorType" or a ConnectorTypeException</returns>
		public static DBHelperBase.DBConnectorType ToConnectorType(String connectorType)
		{
			// The comparison is exact and case-sensitive. "sqlite" or null throws
			// ConnectorTypeException.
			if (connectorType == "SQLITE")
				return DBHelperBase.DBConnectorType.SQLITE;


			throw new ConnectorTypeException("TOOLS - ToConnectorType - This connectorType (string) doesn't correspond to any DBHelper.ConnectorType : " + connectorType);
		}

		/// <summary>
		/// Converts the passed "connectorType" into a string
		/// </summary>
		/// <param name="connectorType"></param>
		/// <returns>The string corresponding to "connectorType" or a ConnectorTypeException</returns>
		public static String ConnectorTypeToString(DBHelperBase.DBConnectorType connectorType)
		{
			if (connectorType == DBHelperBase.DBConnectorType.SQLITE)
				return "SQLITE";

			throw new ConnectorTypeException("TOOLS - ConnectorTypeToString() - This connectorType is not yet managed : " + connectorType);
		}

		/// <summary>
		/// Converts the current "_dbHelperType" into a string
		/// </summary>
		/// <returns>The string corresponding to "_dbHelperType" or a ConnectorTypeException</returns>
		public String DbHelperTypeToString(DatabaseMgr.DBHelperType dbHelperType)
		{
			return DatabaseMgr.DBHelperTypeToString(this._dbHelperType);
		}

		/// <summary>
		/// Change the string in the passed "query" so that parameters symbols fit with our current ConnectorType. E.g :
		/// with the request "SELECT * FROM mytable WHERE ProcessID =? AND ProcessType=?"
		/// input  : "SQLITE"
		/// output : "SELECT * FROM mytable WHERE ProcessID =@p1 AND ProcessType=@p2"
		/// </summary>
		/// <param name="query"></param>
		/// <returns>the string "query" prepared according to the current ConnectorType</returns>
		protected String PrepareQuery(String query)
		{
			return DBTools.DbPrepareQuery(_connectorType, _paramSymbol, query);
		}

		protected void AddParameters(DbCommand cmd, ArrayList parameters)
		{
			DBTools.AddParameters(_connectorType, cmd, parameters, _paramSymbol);
		}

		protected void SetUpTransactCommand(DbCommand cmd, String query)
		{
			this.SetUpTransactCommand(cmd, query, new ArrayList());
		}

		protected void SetUpTransactCommand(DbCommand cmd, String query, ArrayList parameters)
		{
			// Set command text and parameters
			cmd.CommandText = this.PrepareQuery(query);
			// The same transaction command is reused for every statement in a transaction, so the
			// previous statement's parameters must be removed before the new ones are added.
			// Without this, leftover parameters would stay bound to the next query.
			cmd.Parameters.Clear();
			this.AddParameters(cmd, parameters);
		}

		protected void Log(String message)
		{
			CompactLogManager.Logger.Trace(message);
		}

		protected void LogError(String message)
		{
			CompactLogManager.Logger.Error(message);
		}

		protected void Dispose(DbCommand cmd)
		{
			if (cmd == null)
			{
				return;
			}

			if (cmd.Transaction != null)
			{
				try
				{
					// The transaction is disposed before its command. Each step swallows its own
					// exception so that cleanup always reaches the end.
					cmd.Transaction.Dispose();
				}
				catch
				{
				}
			}

			try
			{
				cmd.Dispose();
			}
			catch
			{
			}
			cmd = null;
		}

		protected void Dispose(DbConnection con)
		{
			if (con == null)
			{
				return;
			}

			try
			{
				// Close and Dispose are attempted separately, so a failed Close still lets Dispose
				// run.
				con.Close();
			}
			catch
			{
			}

			try
			{
				con.Dispose();
			}
			catch
			{
			}
			con = null;
		}

		protected int ExecuteNonQuery(DbCommand cmd)
		{
			return cmd.ExecuteNonQuery();
		}

		protected object ExecuteScalar(DbCommand cmd)
		{
			return cmd.ExecuteScalar();
		}

		protected DataTable ExecuteQuery(DbCommand cmd)
		{
			DbDataAdapter da = null;
			DataTable result = new DataTable();

			da = GetDataAdapter(cmd);
			// The standard Fill opens a closed connection for the duration of the call and then
			// closes it again.
			da.Fill(result);

			return result;
		}
	}
#pragma warning restore 0219
#pragma warning restore 0162
}
