/*
 * Runs SQLite commands over one shared connection, with a ThreadMutex letting only one operation
 * use that connection at a time. Each Execute method waits on the mutex, builds a command bound to
 * the shared connection through the Connection property, and runs it with the base DbCommand
 * overloads. It releases the mutex before returning; a timed-out wait raises DbMutexException.
 * GetTransactCommand and GetTransactSPCommand take the mutex and keep it, so every other operation
 * waits until the caller passes the command to Commit or Rollback. After certain connection errors
 * the shared connection is disposed and reopened, and a failed open leaves _connection null until
 * the next access retries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Threading;

using Mono.Data.Sqlite;

using CompactThreadHandler;

namespace CompactDatabaseManager
{
	public class DBHelperOneCon : DBHelperBase
	{
		#region Properties

		/// <summary>
		/// The one connection shared by every command. It is null after a failed InitConnection,
		/// and the Connection property then tries again on next use.
		/// </summary>
		private DbConnection _connection;

		/// <summary>
		/// Wait limit passed to every WaitOne on _mutexConnection except the one in
		/// CloseConnection, which uses its own larger value.
		/// </summary>
		protected const int _timeOut = 20000;

		/// <summary>
		/// Guards _connection. It is held for the whole of each Execute call, and from
		/// GetTransactCommand or GetTransactSPCommand until Commit or Rollback.
		/// </summary>
		private ThreadMutex _mutexConnection;

		/// <summary>
		/// Thrown by MutexError when the mutex cannot be taken in time; the message is prefixed
		/// with a line break.
		/// </summary>
		public class DbMutexException : Exception 
		{
			public DbMutexException()
			{}

			public DbMutexException(string message)
				: base("\r\n" + message)
			{}
		}
		#endregion

		#region Constructors
		public DBHelperOneCon(String connectionString, String connectorType)
			: base(connectionString, connectorType)
		{
			SetConnectionParam();
			
			DbHelperType = DatabaseMgr.DBHelperType.DBHelperOneCon;
		}

		public DBHelperOneCon(String connectionString, String connectorType, String dbFileName)
			: base (connectionString, connectorType, dbFileName)
		{
			SetConnectionParam();

			DbHelperType = DatabaseMgr.DBHelperType.DBHelperOneCon;
		}
		/// <summary>
		/// The mutex is created before InitConnection, and the connection is opened eagerly here
		/// rather than on first use. If opening fails, _connection stays null and the Connection
		/// property retries later.
		/// </summary>
		private void SetConnectionParam()
        {
			_mutexConnection = new ThreadMutex();
			
			InitConnection();
        }
		#endregion

		#region Utilities

		private DbConnection Connection
        {
            get 
            {
				// A previous failed open left _connection null, so each access tries again. The
				// property can still return null if this attempt also fails.
				if (_connection == null)
                {
					InitConnection();
                }
                return _connection;
            }
        }

		/// <summary>
		/// Decides from a caught exception whether to rebuild the shared connection. An
		/// InvalidOperationException qualifies only when its message says the connection was never
		/// set or is closed. Any other exception qualifies only when its exact runtime type equals
		/// GetDbExceptionType(), so subclasses do not match. Everything else leaves the connection
		/// as it is.
		/// </summary>
		private void InitConnection(Exception ex)
        {
			if (ex.GetType() == typeof(InvalidOperationException))
            {
				if (ex.Message.IndexOf("Connection property has not been initialized") != -1 || 
					(ex.Message.IndexOf("The connection's current state is Closed") != -1))
                {
					InitConnection();
                }
            }
			else if (ex.GetType() == GetDbExceptionType())
            {
				InitConnection();
            }
        }
		protected void InitConnection()
        {
			try
            {
				// The old connection is disposed before it is replaced. Within this class the
				// calls come from the constructors or from code that holds the mutex, so no other
				// operation is using it at that moment.
				Dispose(_connection);
				
				_connection = GetConnection();
				
				// Opens the connection only if GetConnection did not already return an open one.
				if (_connection.State != ConnectionState.Open)
                {
					_connection.Open();
                }

				Log(String.Format("{0} - InitConnection() done", "DBHelperOneCon"));
            }
			catch (Exception ex)
            {
				// The failure is logged, not thrown; the null tells the Connection property to
				// retry on its next access.
				_connection = null; 
								
				Log(String.Format("{0} - InitConnection() failed - _connection is set to null : {1}",
					"DBHelperOneCon", ex.ToString()));
            }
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
			DbCommand cmd = null;
			string sql = PrepareQuery(query);
			
			try
			{
				switch (ConnectorType)
				{
					case DBConnectorType.SQLITE:
						// The command borrows the shared connection. Within this class, GetCommand
						// is called only while the mutex is held.
						cmd = new SqliteCommand(sql, (SqliteConnection) this.Connection);
						break;
				}

				AddParameters(cmd, parameters);
			}
			catch (Exception ex)
            {
				// Only the command is disposed; the shared connection stays alive for later calls.
				Dispose(cmd);
				
				Error(String.Format("{0} - GetCommand ('{1}')", "DBHelperOneCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
            }
			return cmd;
        }

		/// <summary>
		/// Gets the SP command.
		/// </summary>
		/// <param name="spText">The SPT ext.</param>
		/// <returns></returns>
		protected override DbCommand GetSPCommand(string spText, ArrayList parameters)
        {
			DbCommand cmd = null;
			string sql = PrepareQuery(spText);
			
			try
			{
				switch (ConnectorType)
				{
					case DBConnectorType.SQLITE:
						cmd = new SqliteCommand(sql, (SqliteConnection) this.Connection);
						// Differs from GetCommand only in marking the command as a stored
						// procedure.
						cmd.CommandType = CommandType.StoredProcedure;
						break;
				}
				AddParameters(cmd, parameters);
			}
			catch (Exception ex)
            {
				Dispose(cmd);
				
				Error(String.Format("{0} - GetSPCommand ('{1}')", "DBHelperOneCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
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

			// On success the mutex taken here is not released. The returned command keeps it until
			// Commit or Rollback releases it, so each call must be paired with one of those.
			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
                {
					switch (ConnectorType)
                    {
                        case DBConnectorType.SQLITE:
                            cmd = new SqliteCommand();
                            cmd.Connection = (SqliteConnection) this.Connection;
                            break;
                    }

                    // The transaction runs on the shared connection; the mutex, still held, keeps
                    // every other method off that connection while the transaction is open.
                    cmd.Transaction = cmd.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
                }
				catch (Exception ex)
                {
					TransactError(String.Format("{0} - GetTransactCommand ('{1}')", "DBHelperOneCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
                }
            }
			else
            {
				// MutexError always throws, so a timed-out wait never reaches the return below.
				MutexError(String.Format("{0} - GetTransactCommand ('{1}') - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon", DBHelperBase.ConnectorTypeToString(ConnectorType)));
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
			
			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
                {
					switch (ConnectorType)
                    {
						case DBConnectorType.SQLITE:
							cmd = new SqliteCommand();
							cmd.Connection = (SqliteConnection) this.Connection;
							break;
                    }

                    cmd.Transaction = cmd.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    cmd.CommandType = CommandType.StoredProcedure;
                }
				catch (Exception ex)
                {
					TransactError(String.Format("{0} - GetTransactSPCommand ('{1}')", "DBHelperOneCon", DBHelperBase.ConnectorTypeToString(ConnectorType)), ex);
                }
            }
			else
            {
				MutexError(String.Format("{0} - GetTransactSPCommand ('{1}') - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon", DBHelperBase.ConnectorTypeToString(ConnectorType)));
            }
            return cmd;
        }
		/// <summary>
		/// Commits the transactional command.
		/// </summary>
		/// <param name="cmd">The command.</param>
		public override void Commit(DbCommand cmd)
        {
			try
            {
				// Commit takes no mutex itself; it expects cmd to come from a GetTransact method,
				// so the lock is already held.
				if (cmd != null)
                {
					cmd.Transaction.Commit();
                }
            }
			catch (Exception ex)
            {
				TransactError(String.Format("{0} - Commit()", "DBHelperOneCon"), ex);
            }
			finally
            {
				// Releases the lock taken by the GetTransact method even when cmd is null or the
				// commit failed. Only the command is disposed, not the shared connection.
				ReleaseMutex("Commit");
				
				Dispose(cmd);
            }
        }
		/// <summary>
		/// Rollbacks the transactional command.
		/// </summary>
		/// <param name="cmd">The command.</param>

		public override void Rollback(DbCommand cmd)
        {
			try
            {
				if (cmd != null)
                {
					cmd.Transaction.Rollback();
                }
            }
			catch (Exception ex)
            {
				Log(String.Format("{0} - Rollback() - {1} : {2}", "DBHelperOneCon", "EXCEPTION", ex.ToString()));
            }
			finally
            {
				// Only the command is disposed; the connection is then replaced by InitConnection
				// whether or not the rollback succeeded.
				Dispose(cmd);
				
				//l'exception du rollback ne provoque pas d'exception levée dans la méthode appelante
				//donc on est obligé de vérifier si la connexion n'est pas null
				//_connection est mise à blanc si la connexion a levé une exception
				InitConnection();

				// Released after reconnecting, so InitConnection runs inside the lock.
				ReleaseMutex("Rollback");
            }
        }
		//-------------------------------------------------------------------------------------
		public override int ExecuteNonQuery(string query, ArrayList parameters)
        {
			DbCommand cmd = null;
			int resultNumber = -1;
			// Records whether the catch has already released the mutex, so the finally does not
			// release it twice. If the release in the catch fails, this stays false and the
			// finally tries again.
			bool mutexIsReleased = false;

			// Waits for exclusive use of the shared connection. On timeout nothing runs and
			// MutexError throws.
			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
                {
                    cmd = GetCommand(query, parameters);

                    resultNumber = ExecuteNonQuery(cmd);
                }
                catch (Exception ex)
                {
					// Rebuilds the shared connection, for the error kinds
					// InitConnection(Exception) recognises, before the lock is handed to the next
					// caller.
					InitConnection(ex);

					// Released after InitConnection and before Error so the lock is free even if
					// Error throws.
					mutexIsReleased = ReleaseMutex("ExecuteNonQuery");

					Error(String.Format("{0} - ExecuteNonQuery() \r\n\r\n'{1}'\r\n'{2}'",
						"DBHelperOneCon", query, DBTools.ArrayListToString(parameters)), ex);
                }
                finally
                {
					if (!mutexIsReleased)
                    	{
					    ReleaseMutex("ExecuteNonQuery");
                    	}
					// Runs after the mutex is released and applies to the command alone; the
					// shared connection is left for later calls.
					Dispose(cmd);
                }
            }
			else
            {
				MutexError(String.Format("{0} - ExecuteNonQuery() - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon"));
            }

            return resultNumber;
        }
		public override int ExecuteSP(string spText, ArrayList parameters)
        {
			DbCommand cmd = null;
			int resultNumber = -1;
			bool mutexIsReleased = false;

			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
				{
					cmd = GetSPCommand(spText, parameters);

					// Same locking and recovery sequence as ExecuteNonQuery, with a
					// stored-procedure command.
					resultNumber = ExecuteNonQuery(cmd);
				}
				catch (Exception ex)
				{
					InitConnection(ex);

					mutexIsReleased = ReleaseMutex("ExecuteSP");

					Error(String.Format("{0} - ExecuteSP() \r\n\r\n'{1}'\r\n'{2}'",
						"DBHelperOneCon", spText, DBTools.ArrayListToString(parameters)), ex);
				}
				finally
				{
					if (!mutexIsReleased)
                    {
					    ReleaseMutex("ExecuteSP");
                    }
					Dispose(cmd);
				}
            }
			else
            {
				MutexError(String.Format("{0} - ExecuteSP() - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon"));
            }
            return resultNumber;
        }
		//-------------------------------------------------------------------------------------
		public override object ExecuteScalar(string query, ArrayList parameters)
        {
            object obj = null;
			DbCommand cmd = null;
			bool mutexIsReleased = false;

			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
				{
					cmd = GetCommand(query, parameters);

					// The result stays null if execution fails and Error returns instead of
					// throwing.
					obj = ExecuteScalar(cmd);
				}
				catch (Exception ex)
				{
					InitConnection(ex);

					mutexIsReleased = ReleaseMutex("ExecuteScalar");

					Error(String.Format("{0} - ExecuteScalar() \r\n\r\n'{1}'\r\n'{2}'",
						"DBHelperOneCon", query, DBTools.ArrayListToString(parameters)), ex);
				}
				finally
				{
					if (!mutexIsReleased)
                    {
					    ReleaseMutex("ExecuteScalar");
                    }
					Dispose(cmd);
				}
            }
			else
            {
				MutexError(String.Format("{0} - ExecuteScalar() - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon"));
            }

            return obj;
        }

		public override object ExecuteSPScalar(string spText, ArrayList parameters)
        {
            object obj = null;
			DbCommand cmd = null;
			bool mutexIsReleased = false;

			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
				{
					cmd = GetSPCommand(spText, parameters);

					obj = ExecuteScalar(cmd);
				}
				catch (Exception ex)
				{
					InitConnection(ex);

					mutexIsReleased = ReleaseMutex("ExecuteScalar");

					Error(String.Format("{0} - ExecuteSPScalar() \r\n\r\n'{1}'\r\n'{2}'",
						"DBHelperOneCon", spText, DBTools.ArrayListToString(parameters)), ex);
				}
				finally
				{
					if (!mutexIsReleased)
                    {
					    ReleaseMutex("ExecuteScalar");
                    }
					Dispose(cmd);
				}
            }
			else
            {
				MutexError(String.Format("{0} - ExecuteSPScalar() - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon"));
            }
            return obj;
        }
		//-------------------------------------------------------------------------------------
		public override DataTable ExecuteQuery(string query, ArrayList parameters)
        {
			// An empty table is returned if execution fails and Error returns instead of throwing.
			DataTable table = new DataTable();
			DbCommand cmd = null;
			bool mutexIsReleased = false;

			if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
                {
                    cmd = GetCommand(query, parameters);
					
					table = ExecuteQuery(cmd);
                }
                catch (Exception ex)
                {
					InitConnection(ex);

					mutexIsReleased = ReleaseMutex("ExecuteQuery");

					Error(String.Format("{0} - ExecuteQuery() \r\n\r\n'{1}'\r\n'{2}'",
						"DBHelperOneCon", query, DBTools.ArrayListToString(parameters)), ex);
                }
                finally
                {
					if (!mutexIsReleased)
                    {
					    ReleaseMutex("ExecuteQuery");
                    }
					Dispose(cmd);
                }
            }
            else
            {
				MutexError(String.Format("{0} - ExecuteQuery() - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon"));
            }
			
            return table;
        }

		public override DataTable ExecuteSPQuery(string spText, ArrayList parameters)
        {
			DataTable table = new DataTable();
            DbCommand cmd = null;
			bool mutexIsReleased = false;

            if (_mutexConnection.WaitOne(_timeOut, false))
            {
				try
				{
					cmd = GetSPCommand(spText, parameters);

					table = ExecuteQuery(cmd);
				}
				catch (Exception ex)
				{
					InitConnection(ex);

					mutexIsReleased = ReleaseMutex("ExecuteSPQuery");

					Error(String.Format("{0} - ExecuteSPQuery() \r\n\r\n'{1}'\r\n'{2}'",
						"DBHelperOneCon", spText, DBTools.ArrayListToString(parameters)), ex);
				}
				finally
				{
					if (!mutexIsReleased)
                    {
					    ReleaseMutex("ExecuteSPQuery");
                    }
					Dispose(cmd);
				}
            }
            else
            {
				MutexError(String.Format("{0} - ExecuteSPQuery() - _mutexConnection.WaitOne() => Exclusive Lock Failure", "DBHelperOneCon"));
            }
            return table;
        }
		#endregion

		#region Eroor management
		/// <summary>
		/// MutexError
		/// </summary>
		/// <param name="message"></param>
		protected void MutexError(string message)
		{
			throw new DbMutexException(message);
		}
		#endregion

		#region Concrete CloseConnection method of DBHelperManager class
		protected override void CloseConnection()
        {
			bool mutexIsReleased = false;
			bool mutexIsFree = false;

			Log("CloseConnection");
			
			// Waits longer than _timeOut so an operation or open transaction can finish first. The
			// connection is disposed even if the wait times out, and the mutex is released only if
			// it was actually acquired.
			mutexIsFree = _mutexConnection.WaitOne(100000, false);
			
			try
            {
				Dispose(_connection);
            }
			catch (Exception ex)
            {
				if (mutexIsFree)
                {
					mutexIsReleased = ReleaseMutex("CloseConnection");
                }
				
				// Clearing the reference makes the Connection property open a new connection on
				// its next access.
				_connection = null;
				
				Log(String.Format("{0} - CloseConnection - err : {1}", "DBHelperOneCon", ex.ToString()));
            }
            finally
            {
				// Covers both the success path and a failed release in the catch; a mutex that was
				// never acquired is never released.
				if (mutexIsFree && !mutexIsReleased)
                {
					ReleaseMutex("CloseConnection");
                }
            }        
        }
		#endregion

		/// <summary>
		/// Returns true only when the release succeeds. A failure is logged rather than thrown so
		/// the caller's cleanup can continue; caller only labels the log line.
		/// </summary>
		private bool ReleaseMutex(string caller)
        {
			bool mutexIsReleased = false;

			try
            {
				_mutexConnection.ReleaseMutex();

				mutexIsReleased = true;
            }
			catch (Exception ex)
            {
				LogError(String.Format("{0} - {1}() - ReleaseMutex() ERROR : {2}", "DBHelperOneCon", caller, ex.Message));
            }
			return mutexIsReleased;
        }
	}
}
