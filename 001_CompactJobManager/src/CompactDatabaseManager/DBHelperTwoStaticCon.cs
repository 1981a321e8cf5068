using System.Collections;

using System.Data;
using System.Data.Common;

//----------> FROM SUPER
namespace CompactDatabaseManager
{
    /// <summary>
    /// <para>This class adds an intermediate layer above DBHelperOneCon or DBHelperTwoCon 
    /// to create a single time DbHelper objects.</para>
    /// <para>Any method is proxying DBHelperTwoCon or DBHelperOneCon object, so refers to the right class to know how it works.</para>
    /// <para>This class gives a static way to use DataBase (DB) features in the appilcation.</para>
    /// <para>It's useful in light applications but in intensive ones, you would better take the DBHelperTwoCon or DBHelperOneCon in direct mode.</para>
    /// <para>To know more about a method, refers to this class definition (CheckDatabase etc...).</para>
    /// </summary>
    public class DBHelperTwoStaticCon
    {
        #region --> FIELDS

        /// <summary>
        /// 2 connections helper instance (nullable)
        /// </summary>
        private static DBHelperTwoCon _dbHelper;

        #endregion --> FIELDS

        #region --> CONSTRUCTORS

        /// <summary>
        /// <para>The connection string is a string which takes all information required to access data.</para>
        /// <para>CONNECTION STRING interpretability depends on connectorType.</para>
        /// </summary>
        /// <param name="connectionString">Specific details in DBHelperOneCon</param>
        /// <param name="connectorType">SQLITE \ MYSQL</param>
        public DBHelperTwoStaticCon(string connectionString, string connectorType)
        {
            this.InitDBHelperTwoStaticCon(connectionString, connectorType, string.Empty);
        }

        /// <summary>
        /// <para>The connection string is a string which takes all information required to access data.</para>
        /// <para>CONNECTION STRING interpretability depends on connectorType.</para>
        /// </summary>
        /// <param name="connectionString">Specific details in DBHelperOneCon</param>
        /// <param name="connectorType">SQLITE \ MYSQL</param>
        /// <param name="dbFileName"></param>
        public DBHelperTwoStaticCon(string connectionString, string connectorType, string dbFileName)
        {
            this.InitDBHelperTwoStaticCon(connectionString, connectorType, dbFileName);
        }

        #endregion --> CONSTRUCTORS

        #region --> PROPERTIES - METHODS

        /// <summary>
        /// Called by constructors, allow to initialize a unique DBHelperTwoCon instance._dbHelper
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="connectorType"></param>
        /// <param name="dbFileName"></param>
        private void InitDBHelperTwoStaticCon(string connectionString, string connectorType, string dbFileName)
        {
            // The first call creates the shared helper. Later calls only check that they match it
            // and never replace it.
            if (_dbHelper == null)
            {
                // An empty file name selects the constructor without dbFileName. A null file name
                // is not equal to string.Empty, so it goes to the three-argument constructor.
                if (dbFileName == string.Empty)
                {
                    _dbHelper = new DBHelperTwoCon(connectionString, connectorType);
                }
                else
                {
                    _dbHelper = new DBHelperTwoCon(connectionString, connectorType, dbFileName);
                }
                // This overrides the DBHelperTwoCon type set in the constructor, marking the
                // shared instance as the static one.
                _dbHelper.DbHelperType = DatabaseMgr.DBHelperType.DBHelperTwoStaticCon;
            }
            else
            {
                // must specify the same connection string
                if (connectionString != _dbHelper.ConnectionString)
                {
                    throw new DBHelperBase.DbException("You must specify the same connection string");
                }
                // must specify the same connector type --> exception
                if (DBHelperBase.ToConnectorType(connectorType) != _dbHelper.ConnectorType)
                {
                    throw new DBHelperBase.DbException("You must specify the same connector type");
                }
            }
        }

        /// <summary>
        /// Checks the database, if the database doesn't exist (test at the end) the query is performed. In the case the database
        /// and it's only return its ConnectionString
        /// </summary>
        /// <param name="query"></param>
        /// <returns>The full ConnectionString if the database is successfully created (if it doesn't exist at first time)</returns>
        public string CheckDatabase(string query)
        {
            // An empty parameter list stands in for "no parameters" on every single-argument
            // overload below.
            return _dbHelper.CheckDatabase(query, new ArrayList());
        }

        /// <summary>
        /// Checks the database, if the database doesn't exist (test at the end) the query is performed. In the case the database
        /// and it's only return its ConnectionString
        /// </summary>
        /// <param name="query"></param>
        /// <returns>The full ConnectionString if the database is successfully created (if it doesn't exist at first time)</returns>
        public string CheckDatabase(string query, ArrayList parameters)
        {
            return _dbHelper.CheckDatabase(query, parameters);
        }

        /// <summary>
        /// Gets the DBHleperTwoCon (one or two connections helper class) if the singleton unique instance is null it create it.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="connectorType"></param>
        /// <returns></returns>
        public static DBHelperTwoCon GetDBHelper(string connectionString, string connectorType)
        {
            // The instance is created only for its side effect of initialising or validating the
            // static helper. The object itself is discarded.
            new DBHelperTwoStaticCon(connectionString, connectorType);
            return GetDBHelper();
        }

        /// <summary>
        /// Gets the DBHleperTwoCon (one or two connections helper class) if the singleton unique instance is null it create it.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="connectorType"></param>
        /// <returns></returns>
        public static DBHelperTwoCon GetDBHelper(string connectionString, string connectorType, string dbFileName)
        {
            new DBHelperTwoStaticCon(connectionString, connectorType, dbFileName);
            return GetDBHelper();
        }

        /// <summary>
        /// Gets the DBHleperTwoCon (one or two connections helper class) if the singleton unique instance is null it create it.
        /// </summary>
        /// <returns></returns>
        public static DBHelperTwoCon GetDBHelper()
        {
            // Returns null until one of the other overloads or a constructor has run.
            return _dbHelper;
        }

        /// <summary>
        /// Every instance method forwards to the one static helper, so all instances share its
        /// connections and its transaction mutex.
        /// </summary>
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

        /// <summary>
        /// Executes a command and number of rows affected.
        /// </summary>
        /// <param name="query"></param>
        public void ExecuteNonQuery(string query)
        {
            // Any result from the helper is discarded here.
            this.ExecuteNonQuery(query, new ArrayList());
        }

        /// <summary>
        /// Executes a command and number of rows affected.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        public void ExecuteNonQuery(string query, ArrayList parameters)
        {
            _dbHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Executes a SP query
        /// </summary>
        /// <param name="spText">Exemple : {? = call selectallinventory()}</param>
        public void ExecuteSP(string spText)
        {
            this.ExecuteSP(spText, new ArrayList());
        }

        /// <summary>
        /// Executes a SP query
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="spText"></param>
        /// <returns></returns>
        public void ExecuteSP(string spText, ArrayList parameters)
        {
            _dbHelper.ExecuteSP(spText, parameters);
        }

        /// <summary>
        /// Executes the query, and returns the first column of the first row in the result set returned by the query. All other columns and rows are ignored.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public object ExecuteScalar(string query)
        {
            return this.ExecuteScalar(query, new ArrayList());
        }

        /// <summary>
        /// Executes the query, and returns the first column of the first row in the result set returned by the query. All other columns and rows are ignored.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object ExecuteScalar(string query, ArrayList parameters)
        {
            return _dbHelper.ExecuteScalar(query, parameters);
        }

        /// <summary>
        /// Executes a SP query, and returns the first column of the first row in the result set returned by the query. All other columns and rows are ignored.
        /// </summary>
        /// <param name="spText"></param>
        /// <returns></returns>
        public object ExecuteSPScalar(string spText)
        {
            return this.ExecuteSPScalar(spText, new ArrayList());
        }

        /// <summary>
        /// Executes a SP query, and returns the first column of the first row in the result set returned by the query. All other columns and rows are ignored.
        /// </summary>
        /// <param name="spText"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object ExecuteSPScalar(string spText, ArrayList parameters)
        {
            return _dbHelper.ExecuteSPScalar(spText, parameters);
        }

        /// <summary>
        /// Executes the query, and returns the result (in DataTable format).
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public DataTable ExecuteQuery(string query)
        {
            return this.ExecuteQuery(query, new ArrayList());
        }

        /// <summary>
        /// Executes the query, and returns the result (in DataTable format).
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable ExecuteQuery(string query, ArrayList parameters)
        {
            return _dbHelper.ExecuteQuery(query, parameters);
        }

        /// <summary>
        /// Executes a SP query and returns the result (in DataTable format).
        /// </summary>
        /// <param name="spText"></param>
        /// <returns></returns>
        public DataTable ExecuteSPQuery(string spText)
        {
            return this.ExecuteSPQuery(spText, new ArrayList());
        }

        /// <summary>
        /// Executes a SP query and returns the result (in DataTable format).
        /// </summary>
        /// <param name="spText"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable ExecuteSPQuery(string spText, ArrayList parameters)
        {
            return _dbHelper.ExecuteSPQuery(spText, parameters);
        }

        /// <summary>
        /// Only this method is available during a transaction with the controlled DbCommand object.
        /// Execute a transaction command without returning a result.
        /// </summary>
        /// <param name="query"></param>
        public void ExecuteTransactNonQuery(string query, DbCommand cmd)
        {
            // cmd must come from GetTransactCommand and must later be passed to Commit or
            // Rollback, or the transaction mutex stays held.
            this.ExecuteTransactNonQuery(query, new ArrayList(), cmd);
        }

        /// <summary>
        /// Only this method is available during a transaction with the controlled DbCommand object.
        /// Execute a transaction command without returning a result.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        public void ExecuteTransactNonQuery(string query, ArrayList parameters, DbCommand cmd)
        {
            _dbHelper.ExecuteTransactNonQuery(query, parameters, cmd);
        }

        /// <summary>
        /// Only this method is available during a transaction with the controlled DbCommand object.
        /// Execute a transaction command and returns a result in an object
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public object ExecuteTransactScalar(string query, DbCommand cmd)
        {
            return this.ExecuteTransactScalar(query, new ArrayList(), cmd);
        }

        /// <summary>
        /// Only this method is available during a transaction with the controlled DbCommand object.
        /// Execute a transaction command and returns a result in an object
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object ExecuteTransactScalar(string query, ArrayList parameters, DbCommand cmd)
        {
            return _dbHelper.ExecuteTransactScalar(query, parameters, cmd);
        }

        /// <summary>
        /// Only this method is available during a transaction with the controlled DbCommand object.
        /// Execute a transaction command and returns a result in a DataTable object.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public DataTable ExecuteTransactQuery(string query, DbCommand cmd)
        {
            return this.ExecuteTransactQuery(query, new ArrayList(), cmd);
        }

        /// <summary>
        /// Only this method is available during a transaction with the controlled DbCommand object.
        /// Execute a transaction command and returns a result in a DataTable object.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable ExecuteTransactQuery(string query, ArrayList parameters, DbCommand cmd)
        {
            return _dbHelper.ExecuteTransactQuery(query, parameters, cmd);
        }

        #endregion --> PROPERTIES - METHODS
    }
}
