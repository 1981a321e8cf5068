/*
 * Extends the one-connection helper with a second connection reserved for transactions, guarded by
 * a ThreadMutex so only one transaction uses it at a time. GetTransactCommand or
 * GetTransactSPCommand takes the mutex, opens a ReadCommitted transaction on that connection and
 * hands back the command. The caller must then finish with Commit or Rollback, and those two calls
 * are what release the mutex. Rollback also throws away the transaction connection and opens a new
 * one. Closing the helper closes the base connection first, then the transaction connection, after
 * waiting for a running transaction to give up the mutex.
 */
using System;
using System.Data;
using System.Data.Common;

using CompactLogManager;
using CompactUtilities;
using static CompactDatabaseManager.DatabaseMgr;
using Mono.Data.Sqlite;

using CompactThreadHandler;

//----------> FROM SUPER
namespace CompactDatabaseManager
{
    public class DBHelperTwoCon : DBHelperOneCon
    {
        #region --> FIELDS

        /// <summary>
        /// Shared by every transaction; it is null after a failed open, which the
        /// TransactConnection getter repairs by opening again.
        /// </summary>
        private DbConnection _transactConnection = null;
        /// <summary>
        /// Held from the moment a transaction command is handed out until Commit or Rollback
        /// releases it.
        /// </summary>
        private ThreadMutex _mutexTransactConnection = null;


        #endregion --> FIELDS

        #region --> CONSTRUCTORS

        public DBHelperTwoCon(string connectionString, string connectorType)
            : base(connectionString, connectorType)
        {
            this.SetConnectionParam();

            this.DbHelperType = DBHelperType.DBHelperTwoCon;
        }

        public DBHelperTwoCon(string connectionString, string connectorType, string dbFileName)
            : base(connectionString, connectorType, dbFileName)
        {
            this.SetConnectionParam();

            this.DbHelperType = DBHelperType.DBHelperTwoCon;
        }

        private void SetConnectionParam()
        {
            // thread Mutex
            this._mutexTransactConnection = new ThreadMutex();

            this.InitTransactConnection();
        }

        #endregion --> CONSTRUCTORS

        #region --> PROPERTIES

        /// <summary>
        /// Lazy getter: if the last open failed and left the field null, each read retries
        /// InitTransactConnection, so it still returns null while opening keeps failing.
        /// </summary>
        private DbConnection TransactConnection
        {
            get
            {

                if (this._transactConnection is null)
                {
                    this.InitTransactConnection();
                }
                return this._transactConnection;
            }

            set => this._transactConnection = value;
        }

        #endregion --> PROPERTIES

        #region --> METHODS

        /// <summary>
        /// Puts a fresh, open connection from GetConnection in place of the old one. Failures are
        /// logged and leave the field null instead of throwing, so callers only find out on their
        /// next use through TransactConnection.
        /// </summary>
        protected void InitTransactConnection()
        {
            try
            {
                this.Dispose(this._transactConnection);

                // init connections
                this._transactConnection = this.GetConnection();

                // Open is called only when the state is not Open, since opening an already open
                // DbConnection throws.
                if (this._transactConnection.State != ConnectionState.Open)
                    this._transactConnection.Open();

                this.Log("DBHelperTwoCon - InitTransactConnection() done");
            }
            catch (Exception ex)
            {
                this._transactConnection = null;

                this.Log("DBHelperTwoCon - InitTransactConnection() - _transactConnection is set to null : " + ex.ToString());
            }
        }

        /// <summary>
        /// Gives only this command instance, this command instance can be used for further operations.
        /// </summary>
        /// <returns></returns>
        public DbCommand GetTransactCommand()
        {
            DbCommand cmd = null;
            // error  --> timeout
            if (this._mutexTransactConnection.WaitOne(_timeOut, false))
            {
                try
                {
                    // Only SQLite is handled here; with another connector cmd stays null, so
                    // setting the transaction throws and the failure goes to TransactError.
                    switch (this.ConnectorType)
                    {
                        case DBConnectorType.SQLITE:
                            cmd = new SqliteCommand();
                            cmd.Connection = (SqliteConnection)this.TransactConnection;
                            break;
                        default:
                            break;
                    }

                    // Each command carries its own ReadCommitted transaction, and Commit and
                    // Rollback act through cmd.Transaction, so the caller must pass this same
                    // command back.
                    cmd.Transaction = cmd.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
                }
                catch (Exception ex)
                {
                    this.TransactError("DBHelperTwoCon - GetTransactCommand ('" + ConnectorTypeToString(this.ConnectorType) + "')", ex);
                }
            }
            else
            {
                this.MutexError("DBHelperTwoCon - GetTransactCommand ('" + ConnectorTypeToString(this.ConnectorType) + "') - _mutexTransactConnection.WaitOne() => Exclusive Lock Failure");
            }
            return cmd;
        }

        public DbCommand GetTransactSPCommand()
        {
            DbCommand cmd = null;
            // error  --> timeout
            if (this._mutexTransactConnection.WaitOne(_timeOut, false))
            {
                try
                {
                    switch (this.ConnectorType)
                    {
                        case DBConnectorType.SQLITE:
                            cmd = new SqliteCommand();
                            cmd.Connection = (SqliteConnection)this.TransactConnection;
                            break;
                        default:
                            break;
                    }

                    cmd.Transaction = cmd.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    // The only difference from GetTransactCommand is that the command is marked as
                    // a stored procedure call.
                    cmd.CommandType = CommandType.StoredProcedure;
                }
                catch (Exception ex)
                {
                    this.TransactError("DBHelperTwoCon - GetTransactSPCommand ('" + ConnectorTypeToString(this.ConnectorType) + "')", ex);
                }
            }
            else
            {
                this.MutexError("DBHelperTwoCon - GetTransactSPCommand ('" + ConnectorTypeToString(this.ConnectorType) + "') - _mutexTransactConnection.WaitOne() => Exclusive Lock Failure");
            }
            return cmd;
        }

        /// <summary>
        /// Commits and disposes the command, then releases the mutex. A null command skips the
        /// commit but still releases the mutex.
        /// </summary>
        public void Commit(DbCommand cmd)
        {
            try
            {
                if (cmd != null)
                {
                    cmd.Transaction.Commit();
                    this.Dispose(cmd);
                }
                // release the mutex
                this.ReleaseMutex("Commit");
            }
            catch (Exception ex)
            {
                this.TransactError("DBHelperTwoCon - Commit()", ex);
            }
        }

        /// <summary>
        /// Rolls back when there is a command, logging errors without rethrowing them. In every
        /// case the finally block disposes the command, reopens the transaction connection and
        /// releases the mutex, so the next transaction starts on a new connection.
        /// </summary>
        public void Rollback(DbCommand cmd)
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
                this.Log("DBHelperTwoCon - Rollback() - EXCEPTION : " + ex.ToString());
            }
            finally
            {
                // reinit the transact connexion
                this.Dispose(cmd);
                this.InitTransactConnection();
                // release the mutex
                this.ReleaseMutex("Rollback");
            }
        }

        protected override void CloseConnection()
        {
            // close the super connection
            base.CloseConnection();
            // close the transact connection
            this.CloseTransactConnection();
        }

        /// <summary>
        /// properly close the connection.
        /// </summary>
        public void CloseTransactConnection()
        {
            // mutexReleased stops the finally block from releasing a second time after the catch
            // block has already done so.
            bool mutexReleased = false;
            bool mutexLocked = false;

            this.Log("CloseTransactConnection");

            // wait the mutex 100 sec
            mutexLocked = this._mutexTransactConnection.WaitOne(100000, false);

            // Disposal goes ahead whether or not the wait succeeded (mutexLocked is false after
            // the 100000 ms timeout), so closing never waits longer than that.
            try
            {
                this.Dispose(this._transactConnection);
            }
            catch (Exception ex)
            {
                // The mutex is released here and the field cleared, so the next TransactConnection
                // read opens a new connection.
                mutexReleased = this.ReleaseMutex("CloseTransactConnection");
                // in case the object is in an inconsistent state --> retry to clean cnx
                this._transactConnection = null;

                this.Log("DBHelperTwoCon - CloseTransactConnection - err : " + ex.ToString());
            }
            finally
            {
                // Releases only a mutex this call actually acquired and that the catch block has
                // not already released.
                if (mutexLocked && !mutexReleased)
                {
                    this.ReleaseMutex("CloseTransactConnection");
                }
            }
        }

        /// <summary>
        /// always fails silently !
        /// </summary>
        /// <param name="caller">the name of the caller to ease debug</param>
        /// <returns></returns>
        private bool ReleaseMutex(string caller)
        {
            // Returns true when the release succeeded; false means ReleaseMutex threw, and the
            // error is only logged.
            bool res = false;
            try
            {
                this._mutexTransactConnection.ReleaseMutex();
                res = true;
            }
            catch (Exception ex)
            {
                this.LogError("DBHelperTwoCo - " + caller + "() - ReleaseMutex() ERROR : " + ex.Message);
            }
            return res;
        }

        #endregion --> METHODS
    }
}
