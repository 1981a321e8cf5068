/*
 * Runs SQLite commands by opening a new connection for each command instead of sharing one.
 * GetCommand and GetSPCommand build an opened connection and a command with its parameters
 * attached. Each Execute method runs that command through the base class's DbCommand overloads,
 * then disposes both the connection and the command in its finally block. GetTransactCommand and
 * GetTransactSPCommand instead return a command whose connection and ReadCommitted transaction
 * stay open, so the caller must finish it with Commit or Rollback, which dispose them. The class
 * declares no fields, so nothing is kept between calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

using Mono.Data.Sqlite;

namespace CompactDatabaseManager
{
	public class DBHelperManyCon : DBHelperBase
	{
		#region Constuctors

		public DBHelperManyCon(String connectionString, String connectorType)
			: base(connectionString, connectorType)
		{
			// Tags the instance with its connection strategy; both constructors set it because the
			// base constructor calls pass no helper type.
			DbHelperType = DatabaseMgr.DBHelperType.DBHelperManyCon;
		}

		public DBHelperManyCon(String connectionString, String connectorType, String dbFileName)
			: base (connectionString, connectorType, dbFileName)
		{
			DbHelperType = DatabaseMgr.DBHelperType.DBHelperManyCon;
		}
		#endregion

		#region Implements Abstract methods of DBHelperManager
		/// <summary>
		/// Gets the command.
		/// </summary>
		/// <param name="query">The query.</param>
		/// <returns></returns>
		protected override DbCommand GetCommand(string query, ArrayList parameters)
        {
			// Both locals are declared outside the try so the catch can dispose whatever was
			// created before the failure, such as a connection that opened but whose command or
			// parameters failed.
			DbConnection connection = null;
			DbCommand cmd = null;

			try
            {
				string sql = PrepareQuery(query);

				// SQLITE is the only case. The connection opened here is reachable afterwards only
				// through the command, so whoever receives cmd must dispose cmd.Connection as well
				// as cmd.
				switch (ConnectorType)
                {
					case DBConnectorType.SQLITE:
						connection = new SqliteConnection(ConnectionString);
						connection.Open();
						cmd = new SqliteCommand(sql, (SqliteConnection)connection);
                        break;
                }
				AddParameters(cmd, parameters);
            }
			catch (Exception ex)
            {
				Dispose(connection);
				Dispose(cmd);

				Error(String.Format("{0} - GetCommand ('{1}')", "DBHelperManyCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
            }
            return cmd;
        }

		/// <summary>
		/// Gets the SP command.
		/// </summary>
		/// <param name="spText">The sp text.</param>
		/// <returns></returns>
		protected override DbCommand GetSPCommand(string spText, ArrayList parameters)
        {
			DbConnection connection = null;
			DbCommand cmd = null;
			
			try
			{
				string sql = PrepareQuery(spText);

				switch (ConnectorType)
				{
					case DBConnectorType.SQLITE:
						connection = new SqliteConnection(ConnectionString);
						connection.Open();
						cmd = new SqliteCommand(sql, (SqliteConnection)connection);
						// Differs from GetCommand only in marking the command as a stored
						// procedure.
						cmd.CommandType = CommandType.StoredProcedure;
                        break;
                }
				AddParameters(cmd, parameters);
            }
			catch (Exception ex)
            {
				Dispose(connection);
				Dispose(cmd);

				Error(String.Format("{0} - GetSPCommand ('{1}')", "DBHelperManyCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
            }
            return cmd;
        }
		
		//-------------------------------------------------------------------------------------
		/// <summary>
		/// Gets the transact command.
		/// </summary>
		/// <returns></returns>
		public override DbCommand GetTransactCommand()
        {
			DbCommand cmd = null;
			
			try
            {
				// The connection is a local here, so after this method returns it is reachable
				// only through cmd.Connection, which is how Commit, Rollback and the catch below
				// find it to dispose it.
				DbConnection connection = null;
				
				switch (ConnectorType)
                {
					case DBConnectorType.SQLITE:
						cmd = new SqliteCommand();
						connection = new SqliteConnection(ConnectionString);
                        break;
                }

				// The connection is opened after the switch, and the transaction is begun on that
				// same connection and attached to cmd; both are still open when the command is
				// returned.
				connection.Open();
				cmd.Connection = connection;
				cmd.Transaction = cmd.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
            }
			catch (Exception ex)
            {
				// cmd is checked because the failure can come before the command is created; its
				// connection is disposed first, then the command that refers to it.
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }

				TransactError(String.Format("{0} - GetTransactCommand ('{1}')", "DBHelperManyCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
            }
			return cmd;
        }
		/// <summary>
		/// Gets the transact SP command.
		/// </summary>
		/// <returns></returns>
		public override DbCommand GetTransactSPCommand()
        {
			DbCommand cmd = null;
			
			try
            {
				DbConnection connection = null;
				
				switch (ConnectorType)
                {
					case DBConnectorType.SQLITE:
						cmd = new SqliteCommand();
						connection = new SqliteConnection(ConnectionString);
                        break;
                }

				connection.Open();
				cmd.Connection = connection;
				cmd.Transaction = cmd.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
				// Same as GetTransactCommand, except that the command is marked as a stored
				// procedure.
				cmd.CommandType = CommandType.StoredProcedure;
            }
			catch (Exception ex)
            {
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }

				TransactError(String.Format("{0} - GetTransactSPCommand ('{1}')", "DBHelperManyCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
            }
			return cmd;
        }
		/// <summary>
		/// Commits the transactional command.
		/// </summary>
		/// <param name="cmd">The command.</param>
		public override void Commit(DbCommand cmd)
        {
			// A null command is ignored and nothing is disposed.
			if (cmd != null)
            {
				try
                {
					cmd.Transaction.Commit();
                }
				catch (Exception ex)
                {
					TransactError(String.Format("{0} - Commit()", "DBHelperManyCon"), ex);
                }
                finally
                {
					// Connection and command are disposed whether or not the commit succeeded, so
					// the command is finished after this call either way.
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }
        }
		/// <summary>
		/// Rollbacks the transactional command.
		/// </summary>
		/// <param name="cmd">The command.</param>

		public override void Rollback(DbCommand cmd)
        {
			if (cmd != null)
            {
				try
                {
					cmd.Transaction.Rollback();
                }
				catch (Exception ex)
                {
					// Unlike Commit, a failed rollback is only logged and not passed to
					// TransactError, so nothing is raised from this catch.
					Log(String.Format("{0} - Rollback() - {1} : {2}", "DBHelperManyCon", "EXCEPTION", ex.ToString()));
                }
				finally
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }
        }
		//-------------------------------------------------------------------------------------
		public override int ExecuteNonQuery(string query, ArrayList parameters)
        {
			DbCommand cmd = null;
			// -1 is returned when execution fails and Error returns instead of throwing; otherwise
			// the count comes from the base ExecuteNonQuery(DbCommand). The other Execute methods
			// follow the same pattern, with null for scalars and an empty DataTable for queries.
			int resultNumber = -1;

			try
            {
                // GetCommand opens a dedicated connection, which the finally block below closes,
                // so every call connects and disconnects once.
                cmd = GetCommand(query, parameters);

                resultNumber = ExecuteNonQuery(cmd);
            }
			catch (Exception ex)
            {
				Error(String.Format("{0} - ExecuteNonQuery() \r\n\r\n'{1}'\r\n'{2}'",
					"DBHelperManyCon", query, DBTools.ArrayListToString(parameters)), ex);
            }
			finally
            {
				// GetCommand may fail before cmd is assigned, hence the null check; the connection
				// is disposed through cmd.Connection because this method holds no other reference
				// to it.
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }

            return resultNumber;
        }
		public override int ExecuteSP(string spText, ArrayList parameters)
        {
			DbCommand cmd = null;
			int resultNumber = -1;

			try
            {
				cmd = GetSPCommand(spText, parameters);

                // Stored procedures use the same non-query execution path; only the command type
                // set in GetSPCommand differs.
                resultNumber = ExecuteNonQuery(cmd);
            }
			catch (Exception ex)
            {
				Error(String.Format("{0} - ExecuteSP() \r\n\r\n'{1}'\r\n'{2}'",
					"DBHelperManyCon", spText, DBTools.ArrayListToString(parameters)), ex);
            }
			finally
            {
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }
            return resultNumber;
        }
		//-------------------------------------------------------------------------------------
		public override object ExecuteScalar(string query, ArrayList parameters)
        {
			// Stays null when the call fails and Error returns.
			object obj = null;
			DbCommand cmd = null;

			try
            {
				cmd = GetCommand(query, parameters);

				obj = ExecuteScalar(cmd);
            }
			catch (Exception ex)
            {
				Error(String.Format("{0} - ExecuteScalar() \r\n\r\n'{1}'\r\n'{2}'",
					"DBHelperManyCon", query, DBTools.ArrayListToString(parameters)), ex);
            }
			finally
            {
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }

            return obj;
        }

		public override object ExecuteSPScalar(string spText, ArrayList parameters)
        {
			object obj = null;
			DbCommand cmd = null;

			try
            {
				cmd = GetSPCommand(spText, parameters);

				obj = ExecuteScalar(cmd);
            }
			catch (Exception ex)
            {
				Error(String.Format("{0} - ExecuteSPScalar() \r\n\r\n'{1}'\r\n'{2}'",
					"DBHelperManyCon", spText, DBTools.ArrayListToString(parameters)), ex);
            }
			finally
            {
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }

            return obj;
        }
		//-------------------------------------------------------------------------------------
		public override DataTable ExecuteQuery(string query, ArrayList parameters)
        {
			// Created up front so that a failure Error does not rethrow still returns a non-null,
			// empty DataTable.
			DataTable table = new DataTable();
            DbCommand cmd = null;

            try
            {
                cmd = GetCommand(query, parameters);

                table = ExecuteQuery(cmd);
            }
			catch (Exception ex)
            {
				Error(String.Format("{0} - ExecuteQuery() \r\n\r\n'{1}'\r\n'{2}'",
					"DBHelperManyCon", query, DBTools.ArrayListToString(parameters)), ex);
            }
			finally
            {
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }

            return table;
        }
		public override DataTable ExecuteSPQuery(string spText, ArrayList parameters)
        {
			DataTable table = new DataTable();
            DbCommand cmd = null;

            try
            {
                cmd = GetSPCommand(spText, parameters);

                table = ExecuteQuery(cmd);
            }
			catch (Exception ex)
            {
				Error(String.Format("{0} - ExecuteSPQuery() \r\n\r\n'{1}'\r\n'{2}'",
					"DBHelperManyCon", spText, DBTools.ArrayListToString(parameters)), ex);
            }
			finally
            {
				if (cmd != null)
                {
					Dispose(cmd.Connection);
					Dispose(cmd);
                }
            }
            return table;
        }
		//-------------------------------------------------------------------------------------

		protected override void CloseConnection()
        {}
		#endregion
	}
}
