/*
 * Builds and upgrades a local database schema, and answers read queries about vehicles, drivers,
 * trailers, parameters, devices, job types, driver statuses and allowed phase states. Tables are
 * created only from the three-argument constructor and only for a LocalDB connector. CreateTables
 * runs a fixed sequence: the db_version_base table, then the message, parameter, device, vehicle,
 * driver, trailer and job tables, then the subclass's CreateJobTable and CreateCustomTables. Each
 * create method defined here checks TableExists first, so reopening an existing database changes
 * nothing, and seed rows come from subclass overrides only when their table has just been created.
 * Two version rows are kept: db_version_base, moved forward by UpdateDBBase, and db_version, which
 * the subclass drives through CreateVersionTable, GetVersion, UpdateVersion and the abstract
 * UpdateDB.
 */
using System;
using System.Collections;
using System.Data;
using CompactDatabaseManager;
using CompactJobManager;
using CompactLogManager;
using CompactMessenger;
using JobLib;
using ModuleLib.Library;

namespace MobileProject
{
    /// <summary>
    /// Abstract base that owns the shared framework tables and their read queries. Subclasses
    /// supply the job table, any extra tables, the seed rows, the db_version migrations, the job
    /// lookups and the message storage. TableExists, ExecuteNonQuery, ExecuteQuery, ExecuteScalar
    /// and DropTable come from the DBHelperTwoCon base. SQL values are bound as positional ?
    /// parameters built by DBTools.GetParameterList.
    /// </summary>
    public abstract class DbHelperFwk : DBHelperTwoCon, IDBHelperJobMgr, IEntityRepository<Driver, Vehicle, Trailer>
    {
        #region Constants

        #region Database version base

        /// <summary>
        /// Version that CreateVersionBaseTable writes into a new database and that UpdateDBBase
        /// stores after a successful upgrade. UpdateDBBase also compares the stored version against
        /// it to decide whether to log a failure; its log text spells the same value as a literal.
        /// </summary>
        internal const string DB_VERSION_BASE = "1.3.0";

        internal string CurrentVersionBase { get { return DB_VERSION_BASE; } }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Passes the connection settings to the base class and creates no table, unlike the
        /// three-argument overload.
        /// </summary>
        protected DbHelperFwk(string connectionString, string connectorType)
            : base(connectionString, connectorType)
        {
            
        }

        protected DbHelperFwk(string connectionString, string connectorType, string dbFileName)
            : base(connectionString, connectorType, dbFileName)
        {
            // The schema is built only when the connector type string converts to LocalDB; any
            // other connector skips CreateTables entirely. CreateTables calls abstract and
            // overridable members, so those overrides run here inside the base constructor, before
            // the subclass constructor body. They therefore cannot depend on fields that the
            // subclass constructor body assigns.
            if (ToConnectorType(connectorType) == DBConnectorType.LocalDB)
                CreateTables();
        }
        #endregion

        #region CreateTables
        
        /// <summary>
        /// Each step defined in this class catches and logs its own exception, so one failed table
        /// does not stop the tables after it. CreateTables has no try of its own, so an exception
        /// thrown by the abstract CreateJobTable or CreateCustomTables leaves this method and the
        /// constructor that called it.
        /// </summary>
        private void CreateTables()
        {
            // A new database records the current base version here, so UpdateDBBase later finds
            // 1.3.0, matches none of its cases and logs nothing.
            CreateVersionBaseTable(DB_VERSION_BASE);

            #region Message tables

            CreateMessageTable();

            #endregion

            #region Parameters tables

            CreateParamsTable();
            CreateDeviceParameterTable();

            #endregion

            #region Device tables

            CreateDeviceTable();

            #endregion

            #region vehicle tables

            CreateVehicleTable();

            #endregion

            #region driver tables

            CreateDriverTable();

            #endregion

            #region trailer tables

            CreateTrailerTable();

            #endregion

            #region job tables

            CreateJobTable();
            CreateJobTypeTable();
            CreatePhaseTypeTable();
            CreateJobPhaseTable();
            CreateStateTable();
            CreateAllowedStateTable();
            CreateDriverStatusTable();

            #endregion

            // Runs last, so subclass tables can be created after every framework table has already
            // been attempted.
            CreateCustomTables();
        }

        /// <summary>
        /// Subclass hook for extra tables. It is called from CreateTables with no surrounding try,
        /// so it handles its own errors.
        /// </summary>
        protected abstract void CreateCustomTables();

        /// <summary>
        /// The version row is inserted only in the branch that creates the table. An existing table
        /// keeps whatever version it already stores, which UpdateDBBase then reads and upgrades
        /// from. The version text is bound as a ? parameter rather than written into the SQL
        /// string.
        /// </summary>
        private void CreateVersionBaseTable(string dbversion)
        {
            try
            {
                string query;
                if (!TableExists("db_version_base"))
                {
                    query = "CREATE TABLE db_version_base(ver_nr nvarchar(10))";
                    ExecuteNonQuery(query);
                    ArrayList parameters = DBTools.GetParameterList(dbversion);
                    query = "INSERT INTO db_version_base(ver_nr) VALUES (?)";
                    ExecuteNonQuery(query, parameters);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateVersionBaseTable('" + dbversion + "') : " + ex);
            }
        }
        
        /// <summary>
        /// Subclass counterpart of CreateVersionBaseTable for the db_version table, which
        /// GetVersion reads and UpdateVersion rewrites. It also writes its initial value only when
        /// it creates the table, so calling it on every start leaves a stored version untouched.
        /// </summary>
        protected void CreateVersionTable(string dbversion)
        {
            try
            {
                string query;
                if (!TableExists("db_version"))
                {
                    query = "CREATE TABLE db_version(ver_nr nvarchar(10))";
                    ExecuteNonQuery(query);
                    ArrayList parameters = DBTools.GetParameterList(dbversion);
                    query = "INSERT INTO db_version(ver_nr) VALUES (?)";
                    ExecuteNonQuery(query, parameters);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateVersionTable('" + dbversion + "') : " + ex);
            }
        }

        #region Message tables

        /// <summary>
        /// Returns true both when the table already existed and when it was just built with its
        /// three indexes, and false only when a statement threw. UpdateToDbFwkVersion and
        /// UpdateDBBase chain this result with &amp;&amp;, so a false stops the rest of their
        /// upgrade.
        /// </summary>
        private bool CreateMessageTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("message"))
                {
                    // The database fills msg_id through AUTOINCREMENT. msg_server_id,
                    // msg_u_username and both read columns are nullable, so a row can be inserted
                    // without them.
                    string query = "CREATE TABLE message(" +
                                         "msg_id INTEGER PRIMARY KEY AUTOINCREMENT," +
                                         "msg_server_id INT NULL," +
                                         "msg_from_device INT NOT NULL," +
                                         "msg_u_username NVARCHAR(20) NULL," +
                                         "msg_content NTEXT NOT NULL," +
                                         "msg_sent_time DATETIME NOT NULL," +
                                         "msg_read_time DATETIME NULL," +
                                         "msg_read_u_username NVARCHAR(20) NULL" +
                                         ")";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX msg_indexServerId ON message(msg_server_id)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX msg_indexFromDevice ON message(msg_from_device)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX msg_indexReadTime ON message(msg_read_time)";
                    ExecuteNonQuery(query);
                }
                // This line is reached both after creating the table and when the table was
                // already there, so true does not mean the table is new.
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateMessageTable() : " + ex);
            }

            return result;
        }

        #endregion

        #region Parameters tables

        /// <summary>
        /// Unlike most create methods here it returns nothing, so its outcome cannot be chained
        /// with &amp;&amp;; a failure shows only in the log.
        /// </summary>
        private void CreateParamsTable()
        {
            try
            {
                if (!TableExists("parameters"))
                {
                    // The table name is bracket-quoted in the create and index statements. The
                    // SELECTs in GetLongParameterString and GetParameterString use it without
                    // brackets.
                    string query = " CREATE TABLE [parameters](" +
                                         " param_id INT PRIMARY KEY, " +
                                         "param_name NVARCHAR(45), " +
                                         "param_value NVARCHAR(255)" +
                                         " )";
                    ExecuteNonQuery(query);

                    // Every parameter lookup filters on param_name, and GetLongParameterString
                    // runs one such lookup per numbered part.
                    query = "CREATE INDEX param_indexName ON [parameters](param_name)";
                    ExecuteNonQuery(query);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateParamsTable() : " + ex);
            }
        }

        /// <summary>
        /// Same layout as the parameters table, keyed by dp_name. GetDeviceParameterString reads
        /// it. It returns true when the table exists after the call.
        /// </summary>
        protected bool CreateDeviceParameterTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("device_parameter"))
                {
                    string query = " CREATE TABLE device_parameter(" +
                                         " dp_id INT PRIMARY KEY, " +
                                         "dp_name NVARCHAR(45), " +
                                         "dp_value NVARCHAR(255)" +
                                         " )";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX dp_indexName ON device_parameter(dp_name)";
                    ExecuteNonQuery(query);
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateDeviceParameterTable() : " + ex);
            }

            return result;
        }

        #endregion

        #region Device tables

        /// <summary>
        /// The table has only its dev_id primary key. GetDeviceInfoString, the reader in this
        /// class, filters on dev_id. Every UpdateDBBase branch ends with this call, so upgrades
        /// from older base versions also get the table.
        /// </summary>
        protected bool CreateDeviceTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("device"))
                {
                    string query = " CREATE TABLE device(" +
                                         " dev_id INT NOT NULL, " +
                                         "dev_name NVARCHAR(100) NOT NULL, " +
                                         "PRIMARY KEY(dev_id)" +
                                         " )";
                    ExecuteNonQuery(query);
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateDeviceTable() : " + ex);
            }
            return result;
        }

        #endregion

        #region Vehicle tables

        private bool CreateVehicleTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("vehicle"))
                {
                    // v_reference and v_name are indexed but not unique. GetVehicleByRef and
                    // GetVehicleByName therefore take whichever matching row comes back first.
                    string query = "CREATE TABLE vehicle(" +
                                         " v_id INT NOT NULL, " +
                                         "v_name NVARCHAR(45) NOT NULL," +
                                         "v_reference NVARCHAR(45) NOT NULL," +
                                         "PRIMARY KEY(v_id))";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX v_indexReference ON vehicle(v_reference)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX v_indexName ON vehicle(v_name)";
                    ExecuteNonQuery(query);
                }
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateVehicleTable() : " + ex);
            }
            return result;
        }

        #endregion

        #region Table Creation Generiques

        /// <summary>
        /// Runs the given statements in order, and only when tableName is missing, so the first
        /// statement is expected to create that table. Example: CreateTable("foo", "CREATE TABLE
        /// foo(a INT)", "CREATE INDEX foo_a ON foo(a)") builds both on a new database and does
        /// nothing on the next call. It returns true when the table already existed or every
        /// statement ran. An exception partway leaves the earlier statements applied.
        /// </summary>
        protected bool CreateTable(string tableName, params string[] queries)
        {
            bool result = false;
            try
            {
                if (!TableExists(tableName))
                {
                    foreach (string query in queries)
                    {
                        ExecuteNonQuery(query);
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateTable('" + tableName + "') : " + ex);
            }

            return result;
        }

        #endregion

        #region Driver tables

        private bool CreateDriverTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("driver"))
                {
                    // drv_login and drv_passwd are each indexed. GetDriverByLogin filters on login
                    // alone, or on login and password together.
                    string query = " CREATE TABLE driver(" +
                                         " drv_id INT NOT NULL, " +
                                         "drv_name NVARCHAR(45) NOT NULL, " +
                                         "drv_login NVARCHAR(45) NOT NULL, " +
                                         "drv_passwd NVARCHAR(45) NOT NULL, " +
                                         "drv_reference NVARCHAR(45) NOT NULL, " +
                                         "drv_category NVARCHAR(45) NOT NULL, " +
                                         "PRIMARY KEY(drv_id)" +
                                         " )";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX drv_indexLogin ON driver(drv_login)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX drv_indexPasswd ON driver(drv_passwd)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX drv_indexName ON driver(drv_name)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX drv_indexReference ON driver(drv_reference)";
                    ExecuteNonQuery(query);
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateDriverTable() : " + ex);
            }
            return result;
        }

        #endregion

        #region Trailer tables

        protected bool CreateTrailerTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("trailer"))
                {
                    // The name, reference and barcode columns are all NOT NULL, so each inserted
                    // trailer needs a value for all three. GetTrailer reads them back through
                    // Trailer.FromDataRow.
                    string query = " CREATE TABLE trailer(" +
                                         " trl_id INT NOT NULL, " +
                                         "trl_name NVARCHAR(45) NOT NULL, " +
                                         "trl_reference NVARCHAR(255) NOT NULL, " +
                                         "trl_barcode NVARCHAR(255) NOT NULL, " +
                                         "PRIMARY KEY(trl_id)" +
                                         " )";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX trl_indexReference ON trailer(trl_reference)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX trl_indexBarcode ON trailer(trl_barcode)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX trl_indexName ON trailer(trl_name)";
                    ExecuteNonQuery(query);
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateTrailerTable() : " + ex);
            }
            return result;
        }
        #endregion

        #region job tables

        /// <summary>
        /// Subclass hook for the job table, called from CreateTables between the trailer and job
        /// type steps. No try surrounds the call, so the override handles its own errors.
        /// </summary>
        protected abstract bool CreateJobTable();

        #region Job type tables
        protected bool CreateJobTypeTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("job_type"))
                {
                    // jt_sync_id is the primary key, while the text jt_id carries a UNIQUE
                    // constraint and its own index. GetJobTypeNameAndDescription looks job types
                    // up by jt_id.
                    string query = " CREATE TABLE job_type(" +
                            "jt_sync_id INT NOT NULL" +
                          ",jt_id  NVARCHAR(255) NOT NULL UNIQUE" +
                          ",jt_planned BIT NOT NULL" +
                          ",jt_name  NVARCHAR(255) NOT NULL " +
                          ",jt_description   NVARCHAR(255) NOT NULL " +
                          ",PRIMARY KEY(jt_sync_id)" +
                          ")";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX jt_indexId ON job_type(jt_id)";
                    ExecuteNonQuery(query);

                    // Seeding runs only inside the creation branch, so an existing table never
                    // receives the seed rows a second time. If the override throws, the catch
                    // below logs it and the method returns false, while the table itself stays
                    // created.
                    InsertJobType();
                }
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateJobTypeTable() : " + ex);
            }
            return result;
        }
        #endregion

        #region Phase type tables

        protected bool CreatePhaseTypeTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("phase_type"))
                {
                    // The two *_drst_id columns are SMALLINT, and InsertPhaseType binds int values
                    // to them. pht_can_be_interrupted and pht_display_full_chrono are BIT columns
                    // that take bool parameters.
                    string query = "CREATE TABLE phase_type(" +
                            "pht_sync_id INT NOT NULL" +
                          ",pht_id  NVARCHAR(255) NOT NULL UNIQUE" +
                          ",pht_name  NVARCHAR(255) NOT NULL " +
                          ",pht_description   NVARCHAR(255) NOT NULL " +
                          ",pht_default_driving_drst_id   SMALLINT NOT  NULL " +
                          ",pht_default_stopped_drst_id   SMALLINT NOT  NULL " +
                          ",pht_can_be_interrupted   BIT NOT NULL" +
                          ",pht_display_full_chrono   BIT NOT NULL" +
                          ",pht_version INT NOT NULL" +
                          ",PRIMARY KEY(pht_sync_id)" +
                          ")";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX pht_indexId ON phase_type(pht_id)";
                    ExecuteNonQuery(query);

                    // Like the job type seed, this runs only when phase_type was just created. A
                    // throw here leaves the new table in place and makes the method return false.
                    InsertPhaseType();
                }
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreatePhaseTypeTable() : " + ex);
            }
            return result;
        }
        #endregion

        #region Job_phase tables

        protected bool CreateJobPhaseTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("job_phase"))
                {
                    // Phase types are referenced by their text pht_id through jph_pht_id, and job
                    // types by jph_jt_id, matching the NVARCHAR(255) id columns of job_type and
                    // phase_type. All three lookup columns get indexes below.
                    string query = "CREATE TABLE job_phase(" +
                            "jph_id INT NOT NULL" +
                          ",jph_jt_id  NVARCHAR(255) NOT NULL" +
                          ",jph_pht_id  NVARCHAR(255) NOT NULL" +
                          ",jph_sequence_id INT NOT NULL" +
                          ",PRIMARY KEY(jph_id)" +
                          ")";

                    ExecuteNonQuery(query);

                    query = "CREATE INDEX jph_indexJtId ON job_phase(jph_jt_id)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX jph_indexPhtId ON job_phase(jph_pht_id)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX jph_indexSequenceId ON job_phase(jph_sequence_id)";
                    ExecuteNonQuery(query);

                    // Seeds job_phase only on creation. The InsertJobPhase(int, string, string,
                    // int) helper further down writes one row per call.
                    InsertJobPhase();
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateJobPhaseTable() : " + ex);
            }
            return result;
        }
        #endregion

        #region State tables
        /// <summary>
        /// This void method cannot report failure to CreateTables. It seeds through the abstract
        /// InsertState only when the state table is newly created.
        /// </summary>
        private void CreateStateTable()
        {
            try
            {
                if (!TableExists("state"))
                {
                    string query = "CREATE TABLE state(" +
                            "st_id INT NOT NULL,st_name  NVARCHAR(255) NOT NULL,st_description  NVARCHAR(255) NOT NULL" +
                          ",PRIMARY KEY(st_id)" +
                          ")";
                    ExecuteNonQuery(query);

                    InsertState();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateStateTable() : " + ex);
            }
        }
        protected bool CreateAllowedStateTable()
        {
            bool result = false;
            try
            {
                if (!TableExists("allowed_state"))
                {
                    // as_st_id is a text column. InsertAllowedState binds an int to it, and
                    // GetPhaseState and GetAllowedStates read it back with Convert.ToInt32, so
                    // each stored value must be numeric text.
                    string query = "CREATE TABLE allowed_state(" +
                            "as_id INT NOT NULL" +
                          ",as_pht_id  NVARCHAR(255) NOT NULL" +
                          ",as_st_id  NVARCHAR(255) NOT NULL" +
                          ",PRIMARY KEY(as_id)" +
                          ")";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX as_indexPhtId ON allowed_state(as_pht_id)";
                    ExecuteNonQuery(query);

                    query = "CREATE INDEX as_indexStId ON allowed_state(as_st_id)";
                    ExecuteNonQuery(query);

                    // Seeding runs only on creation. UpdateToDbFwkVersion drops and recreates this
                    // table, which runs the seed again on an empty table.
                    InsertAllowedState();
                }

                result = true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateAllowedStateTable() : " + ex);
            }
            return result;
        }
        #endregion

        #region driver status
        /// <summary>
        /// Like CreateStateTable, it returns nothing and seeds through its abstract hook only when
        /// the table is new.
        /// </summary>
        private void CreateDriverStatusTable()
        {
            try
            {
                if (!TableExists("driver_status"))
                {
                    string query = "CREATE TABLE driver_status(" +
                            "drst_id INT NOT NULL" +
                          ",drst_name NVARCHAR(255) NOT NULL" +
                          ",drst_description NVARCHAR(255) NOT NULL" +
                          ",PRIMARY KEY(drst_id)" +
                          ")";
                    ExecuteNonQuery(query);

                    // GetStatusDriver maps a drst_id to its drst_name from these rows and falls
                    // back to UNKNOWN when an id has no row.
                    InsertDriverStatus();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - CreateDriverStatusTable() : " + ex);
            }
        }
        #endregion
        #endregion

        #endregion

        #region Drop tables

        /// <summary>
        /// Thin wrappers over the base DropTable for four seeded job tables. Calling the matching
        /// Create method afterwards rebuilds the table and runs its seed override again, because
        /// the Create method finds the table missing.
        /// </summary>
        protected bool DropJobTypeTable()
        {
            return DropTable("job_type");
        }

        protected bool DropJobPhaseTable()
        {
            return DropTable("job_phase");
        }

        protected bool DropPhaseTypeTable()
        {
            return DropTable("phase_type");
        }

        protected bool DropAllowedStateTable()
        {
            return DropTable("allowed_state");
        }

        #endregion

        #region Update DataBase

        /// <summary>
        /// Reads db_version and lets the subclass migrate it. Only a reported success writes the
        /// new version. Example: stored "2.0", override sets executed true and dbVersion "2.1":
        /// db_version becomes "2.1", Done is logged, previousVersion is "2.0" and the method
        /// returns true. With executed false and dbVersion still "2.0", nothing is written or
        /// logged.
        /// </summary>
        public bool UpdateDB(out string previousVersion)
        {
            // When the read fails, GetVersion returns an empty string, and that empty string is
            // what the subclass receives as currentVersion.
            string currentVersion = GetVersion();
            Logger.Debug("DB current version : " + currentVersion);

            string dbVersion;
            bool executed;
            UpdateDB(currentVersion, out executed, out dbVersion);

            if (executed)
            {
                // The version is written only after the subclass reports success. A failed
                // migration leaves db_version unchanged, so the next call starts from the same
                // version.
                UpdateVersion(dbVersion);
                Logger.Debug("UpdateDB (version " + currentVersion + " to version " + dbVersion + ") : Done");
            }
            else if (currentVersion != dbVersion)
            {
                Logger.Error("UpdateDB Error (version " + currentVersion + " to version " + dbVersion + ") : FAILED");
            }
            // previousVersion is the version read before the migration, whatever the outcome.
            previousVersion = currentVersion;

            return executed;
        }

        /// <summary>
        /// Overrides must assign both outs, as C# requires. They receive the stored db_version
        /// text, set executed to true only when a migration ran, and set dbVersion to the version
        /// now reached. Returning dbVersion equal to currentVersion with executed false keeps the
        /// caller from logging a failure.
        /// </summary>
        protected abstract void UpdateDB(string currentVersion, out bool executed, out string dbVersion);

        /// <summary>
        /// Drops eight framework tables and recreates them. Afterwards they are empty except for
        /// the rows that the job type, phase type, job phase and allowed state seed overrides
        /// insert, so stored vehicles, drivers, trailers and messages are gone. The &amp;&amp;
        /// chain stops at the first false: a failed drop skips every create, and a failed create
        /// skips the tables after it. The state, driver_status, parameters, device_parameter and
        /// device tables are not touched.
        /// </summary>
        protected bool UpdateToDbFwkVersion()
        {
            return DropTables("vehicle", "driver", "trailer", "job_type", "phase_type",
                        "job_phase", "allowed_state", "message")
                     && CreateVehicleTable()
                     && CreateDriverTable()
                     && CreateTrailerTable()
                     && CreateJobTypeTable()
                     && CreatePhaseTypeTable()
                     && CreateJobPhaseTable()
                     && CreateAllowedStateTable()
                     && CreateMessageTable();
        }

        /// <summary>
        /// Moves db_version_base from an older stored version to DB_VERSION_BASE. Example for
        /// "1.1.0": message is dropped and rebuilt, device is created, the stored version becomes
        /// 1.3.0, and the result is { true, "1.1.0" }. For "1.3.0" no case matches, and because the
        /// version is current nothing is logged, giving { false, "1.3.0" }. Any other value,
        /// including the empty string GetVersionBase returns on error, logs FAILED.
        /// </summary>
        public object[] UpdateDBBase()
        {
            string currentVersion = GetVersionBase();
            Logger.Debug("DBBase current version : " + currentVersion);

            bool updated = false;
            // C# forbids falling from one case into the next, so each case spells out its whole
            // path to the current version; 1.0.0 rebuilds message and creates device itself.
            switch (currentVersion)
            {
                case "1.0.0":
                    // From 1.0.0 the vehicle, driver and message tables are rebuilt empty. The
                    // trailer and job tables are left as they are.
                    updated = DropTables("vehicle", "driver", "message")
                                && CreateVehicleTable()
                                && CreateDriverTable()
                                && CreateMessageTable()
                                && CreateDeviceTable();
                    break;
                case "1.1.0":
                    updated = DropTables("message")
                                && CreateMessageTable()
                                && CreateDeviceTable();
                    break;

                case "1.2.0":
                    // CreateDeviceTable returns true even when device already exists, so this step
                    // also succeeds on a database that already has the table.
                    updated = CreateDeviceTable();
                    break;
            }

            // The version is written only when every step of the chosen branch returned true. A
            // partial upgrade keeps the old version, so the same case is tried again on the next
            // call.
            if (updated)
            {
                UpdateVersionBase(DB_VERSION_BASE);
                Logger.Debug("UpdateDBBase (version " + currentVersion + " to version 1.3.0) : Done");
            }
            else if (currentVersion != DB_VERSION_BASE)
            {
                Logger.Error("UpdateDBBase Error (version " + currentVersion + " to version 1.3.0) : FAILED");
            }

            // Returned as an untyped pair. Index 0 is the boxed bool updated, and index 1 is the
            // version string read before the upgrade, so callers cast in that order.
            return new object[] { updated, currentVersion };
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first row. An exception is logged and
        /// produces an empty string, which UpdateDBBase matches to no case and reports as FAILED.
        /// </summary>
        private string GetVersionBase()
        {
            string result = string.Empty;

            try
            {
                string query = "SELECT ver_nr FROM db_version_base";
                object value = ExecuteScalar(query);

                if (value != null)
                    result = value.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetVersionBase() : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Same read pattern for db_version. Its empty-string fallback flows into the abstract
        /// UpdateDB through the public UpdateDB(out string).
        /// </summary>
        protected string GetVersion()
        {
            string result = string.Empty;

            try
            {
                string query = "SELECT ver_nr FROM db_version";
                object value = ExecuteScalar(query);

                if (value != null)
                    result = value.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetVersion() : " + ex);
            }

            return result;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so it rewrites every row of db_version_base; with the
        /// single row inserted at creation, that is the one version value. A failure is only
        /// logged, and UpdateDBBase logs Done afterwards whatever happened here.
        /// </summary>
        private void UpdateVersionBase(string version)
        {
            try
            {
                ArrayList parameters = DBTools.GetParameterList(version);
                string query = "UPDATE db_version_base SET ver_nr = ?";
                ExecuteNonQuery(query, parameters);
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - UpdateVersionBase(" + version + ") : " + ex);
            }
        }

        /// <summary>
        /// Rewrites every db_version row with the given version. The public UpdateDB calls it after
        /// a successful migration, and errors are only logged.
        /// </summary>
        protected void UpdateVersion(string version)
        {
            try
            {
                ArrayList parameters = DBTools.GetParameterList(version);
                string query = "UPDATE db_version SET ver_nr = ?";
                ExecuteNonQuery(query, parameters);
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - UpdateVersion(" + version + ") : " + ex);
            }
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Joins the values stored under numbered names prefix1, prefix2 and so on, stopping at the
        /// first number with no row. Example: "url1" = "ab", "url2" = "cd", no "url3" gives "abcd".
        /// A gap stops the read early: with url1 and url3 but no url2, only "ab" comes back. Parts
        /// read before an exception are still returned.
        /// </summary>
        public string GetLongParameterString(string paramNamePrefix)
        {
            string result = string.Empty;

            try
            {
                int i = 1;
                bool ok = true;

                string query = "SELECT param_value FROM parameters WHERE param_name = ?";
                while (ok)
                {
                    // i++ is a post-increment, so the first name requested ends in 1, not 0.
                    ArrayList parameters = DBTools.GetParameterList(paramNamePrefix + i++);
                    object value = ExecuteScalar(query, parameters);
                    if (value != null)
                        result += value.ToString();
                    else
                        ok = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetParameterString('" + paramNamePrefix + "') ERROR : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the empty string both when the name has no row and when the query fails, so
        /// callers cannot tell those cases from a stored empty value.
        /// </summary>
        public string GetParameterString(string paramName)
        {
            string result = string.Empty;

            try
            {
                ArrayList parameters = DBTools.GetParameterList(paramName);
                string query = "SELECT param_value FROM parameters WHERE param_name = ?";
                object value = ExecuteScalar(query, parameters);
                if (value != null)
                    result = value.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetParameterString('" + paramName + "') ERROR : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Same lookup against device_parameter by dp_name, with the same empty-string fallback.
        /// </summary>
        public string GetDeviceParameterString(string paramName)
        {
            string result = string.Empty;

            try
            {
                ArrayList parameters = DBTools.GetParameterList(paramName);
                string query = "SELECT dp_value FROM device_parameter WHERE dp_name = ?";
                object value = ExecuteScalar(query, parameters);
                if (value != null)
                    result = value.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetDeviceParameterString('" + paramName + "') ERROR : " + ex);
            }

            return result;
        }

        /// <summary>
        /// A column name cannot be bound as a ? parameter, so fieldName is concatenated into the
        /// SELECT. IsColumnName checks it first, and a rejected name is logged and returns an empty
        /// string without querying. The device id itself is still bound as a parameter.
        /// </summary>
        public string GetDeviceInfoString(int deviceId, string fieldName)
        {
            string result = string.Empty;

            try
            {
                if (!IsColumnName(fieldName))
                {
                    Logger.Error("MobileProject - DbHelperFwk - GetDeviceInfoString('" + fieldName + "') ERROR : invalid field name");
                    return result;
                }

                ArrayList parameters = DBTools.GetParameterList(deviceId);
                string query = "SELECT " + fieldName + " FROM device WHERE dev_id = ?";
                object value = ExecuteScalar(query, parameters);
                if (value != null)
                    result = value.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetDeviceInfoString('" + fieldName + "') ERROR : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Accepts only non-empty names made of letters, digits and underscores. Example:
        /// "dev_name" passes, while "dev_name;" and "dev name" fail on the ';' and the space.
        /// </summary>
        private static bool IsColumnName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            foreach (char ch in name)
            {
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII ones,
                // so accented names also pass.
                if (!char.IsLetterOrDigit(ch) && ch != '_')
                    return false;
            }

            return true;
        }
        #endregion

        #region Vehicle

        /// <summary>
        /// Convert.ToInt32 accepts whatever boxed integer type the provider returns for COUNT(*).
        /// Zero is returned both for an empty table and after an error.
        /// </summary>
        public int GetNbVehicles()
        {
            int result = 0;

            try
            {
                string query = "SELECT COUNT(*) FROM vehicle";
                object value = ExecuteScalar(query);
                if (value != null)
                    result = System.Convert.ToInt32(value);
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetNbVehicles() : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list rather than null when the query fails. If a row fails to convert
        /// partway, the vehicles already added stay in the list.
        /// </summary>
        public VehicleList GetAllVehicles()
        {
            VehicleList vehicleList = new VehicleList();
            try
            {
                string query = "SELECT v_id, v_name, v_reference FROM vehicle ORDER BY v_name";

                DataTable dataTable = ExecuteQuery(query);

                foreach (DataRow row in dataTable.Rows)
                {
                    int id = System.Convert.ToInt32(row["v_id"]);
                    string name = row["v_name"].ToString();
                    string reference = row["v_reference"].ToString();

                    Vehicle vehicle = new Vehicle(id, name, reference);
                    vehicleList.Add(vehicle);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetAllVehicle() : " + ex);
            }
            return vehicleList;
        }

        /// <summary>
        /// Returns null when no row matches or the query fails. The Vehicle reuses the id passed in
        /// instead of reading v_id back.
        /// </summary>
        public Vehicle GetVehicleById(int vehicleId)
        {
            Vehicle vehicle = null;
            try
            {
                ArrayList parameters = DBTools.GetParameterList(vehicleId);
                string query = "SELECT v_name, v_reference FROM vehicle WHERE v_id = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];
                    string name = row["v_name"].ToString();
                    string reference = row["v_reference"].ToString();

                    vehicle = new Vehicle(vehicleId, name, reference);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetVehicleById(" + vehicleId + ") : " + ex);
            }

            return vehicle;
        }

        /// <summary>
        /// Exact, case-sensitive match on v_reference, unlike the trailer lookups, which ignore
        /// case and spaces. Since v_reference is not unique, the first returned row wins.
        /// </summary>
        public Vehicle GetVehicleByRef(string vehicleRef)
        {
            Vehicle vehicle = null;
            try
            {
                ArrayList parameters = DBTools.GetParameterList(vehicleRef);
                string query = "SELECT v_id, v_name FROM vehicle WHERE v_reference = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];
                    int id = System.Convert.ToInt32(row["v_id"]);
                    string name = row["v_name"].ToString();

                    vehicle = new Vehicle(id, name, vehicleRef);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetVehicleByRef('" + vehicleRef + "') : " + ex);
            }

            return vehicle;
        }

        /// <summary>
        /// Returns an empty string when the id has no row or the query fails.
        /// </summary>
        public string GetVehicleRef(int vehicleId)
        {
            string result = string.Empty;
            try
            {
                ArrayList parameters = DBTools.GetParameterList(vehicleId);
                string query = "SELECT v_reference FROM vehicle WHERE v_id = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    result = dataTable.Rows[0]["v_reference"].ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetVehicleRef(" + vehicleId + ") : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Any row with exactly this name makes the result true, because ExecuteScalar returns
        /// non-null for a first row. The query and parameter list are built before the try, so only
        /// the execution is guarded by the catch.
        /// </summary>
        public bool VehicleWithNameExists(string vehicleName)
        {
            string query = "SELECT v_id FROM vehicle WHERE v_name = ?";
            ArrayList parameters = DBTools.GetParameterList(vehicleName);
            try
            {
                if (ExecuteScalar(query, parameters) != null)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - VehicleWithNameExists('" + vehicleName + "') : " + ex);
            }
            return false;
        }

        /// <summary>
        /// Unlike GetVehicleById and GetVehicleByRef, a miss or an error returns a Vehicle made by
        /// the parameterless constructor rather than null, so a null check cannot detect a missing
        /// name. VehicleWithNameExists answers that separately.
        /// </summary>
        public Vehicle GetVehicleByName(string vehicleName)
        {
            Vehicle vehicle = new Vehicle();
            try
            {
                ArrayList parameters = DBTools.GetParameterList(vehicleName);
                string query = "SELECT v_id, v_reference FROM vehicle WHERE v_name = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];
                    int id = System.Convert.ToInt32(row["v_id"]);
                    string reference = row["v_reference"].ToString();

                    vehicle = new Vehicle(id, vehicleName, reference);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelper - GetVehicleByName('" + vehicleName + "') : " + ex);
            }

            return vehicle;
        }

        #endregion

        #region Driver

        /// <summary>
        /// Same count pattern as GetNbVehicles; zero for an empty table or an error.
        /// </summary>
        public int GetNbDrivers()
        {
            int result = 0;

            try
            {
                string query = "SELECT COUNT(*) FROM driver";
                object value = ExecuteScalar(query);
                if (value != null)
                    result = System.Convert.ToInt32(value);
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetNbDrivers() : " + ex);
            }

            return result;
        }

        /// <summary>
        /// The Driver constructor takes (id, name, category, reference, login), which differs from
        /// the SELECT's column order. Values are read by column name, so the SELECT order has no
        /// effect.
        /// </summary>
        public DriverList GetAllDrivers()
        {
            DriverList driverList = new DriverList();
            try
            {
                string query = "SELECT drv_id, drv_name, drv_category, drv_reference, drv_login FROM driver ORDER BY drv_name";

                DataTable dataTable = ExecuteQuery(query);

                foreach (DataRow row in dataTable.Rows)
                {
                    int id = System.Convert.ToInt32(row["drv_id"]);
                    string name = row["drv_name"].ToString();
                    string category = row["drv_category"].ToString();
                    string reference = row["drv_reference"].ToString();
                    string login = row["drv_login"].ToString();

                    Driver driver = new Driver(id, name, category, reference, login);
                    driverList.Add(driver);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetAllDriver() : " + ex);
            }

            return driverList;
        }

        /// <summary>
        /// Returns null when the id has no row or the query fails, and reuses the given driverId
        /// for the Driver.
        /// </summary>
        public Driver GetDriverById(int driverId)
        {
            Driver driver = null;
            try
            {
                ArrayList parameters = DBTools.GetParameterList(driverId);
                string query = "SELECT drv_name, drv_category, drv_reference, drv_login FROM driver WHERE drv_id = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];
                    string name = row["drv_name"].ToString();
                    string category = row["drv_category"].ToString();
                    string reference = row["drv_reference"].ToString();
                    string login = row["drv_login"].ToString();

                    driver = new Driver(driverId, name, category, reference, login);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetDriverById(" + driverId + ") : " + ex);
            }

            return driver;
        }

        /// <summary>
        /// Matches on login and password together.
        /// </summary>
        public Driver GetDriverByLogin(string login, string password)
        {
            return GetDriverByLogin(login, password, true);
        }

        /// <summary>
        /// Matches on login alone. The empty password is never bound, because needPassword is
        /// false.
        /// </summary>
        public Driver GetDriverByLogin(string login)
        {
            return GetDriverByLogin(login, string.Empty, false);
        }

        /// <summary>
        /// One flag chooses both the parameter list and the optional " AND drv_passwd = ?" clause,
        /// so placeholders and values line up: two of each with a password, one without. The
        /// returned Driver reuses the login passed in instead of reading drv_login back. Only the
        /// login, never the password, goes into the error log.
        /// </summary>
        private Driver GetDriverByLogin(string login, string password, bool needPassword)
        {
            Driver driver = null;
            try
            {
                ArrayList parameters;
                if (needPassword)
                    parameters = DBTools.GetParameterList(login, password);
                else
                    parameters = DBTools.GetParameterList(login);
                string query = "SELECT drv_id, drv_name, drv_category, drv_reference FROM driver WHERE drv_login = ?" + (needPassword ? " AND drv_passwd = ?" : string.Empty);
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];
                    int id = System.Convert.ToInt32(row["drv_id"]);
                    string name = row["drv_name"].ToString();
                    string category = row["drv_category"].ToString();
                    string reference = row["drv_reference"].ToString();

                    driver = new Driver(id, name, category, reference, login);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetDriverByLogin('" + login + "') : " + ex);
            }

            return driver;
        }

        #endregion

        #region trailer
        /// <summary>
        /// Same count pattern as the vehicle and driver counts; zero on error.
        /// </summary>
        public int GetNbTrailers()
        {
            int result = 0;

            try
            {
                string query = "SELECT COUNT(*) FROM trailer";
                object value = ExecuteScalar(query);
                if (value != null)
                    result = System.Convert.ToInt32(value);
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetNbTrailers() : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Exact match on trl_id; null when no row matches or the query fails.
        /// </summary>
        public Trailer GetTrailerById(int trailerId)
        {
            Trailer trailer = null;
            try
            {
                ArrayList parameters = DBTools.GetParameterList(trailerId);
                string query = "SELECT trl_name, trl_reference, trl_barcode FROM trailer WHERE trl_id = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];
                    string name = row["trl_name"].ToString();
                    string reference = row["trl_reference"].ToString();
                    string barcode = row["trl_barcode"].ToString();

                    trailer = new Trailer(trailerId, name, reference, barcode);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetTrailerById(" + trailerId + ") : " + ex);
            }

            return trailer;
        }

        /// <summary>
        /// Ignores case and spaces when matching the reference, through GetTrailer.
        /// </summary>
        public Trailer GetTrailerByRef(string trailerRef)
        {
            return GetTrailer("trl_reference", trailerRef, "GetTrailerByRef");
        }

        /// <summary>
        /// Compares with spaces removed and letters upper-cased on both sides. Example: "ab 12"
        /// matches stored "AB12" and "A B 1 2". ORDER BY trl_id LIMIT 1 picks the lowest id among
        /// several matches. whereField is concatenated into the SQL, and the two callers pass only
        /// the literal column names trl_reference and trl_name. methodName is used only in the log
        /// text.
        /// </summary>
        private Trailer GetTrailer(string whereField, string value, string methodName)
        {
            Trailer driver = null;
            try
            {
                string query = "SELECT " +
                               "  trl_id, trl_name, trl_barcode, trl_reference " +
                               "FROM trailer WHERE UPPER(REPLACE(" + whereField + ", ' ', '')) = UPPER(REPLACE(?,' ','')) " +
                               "ORDER BY trl_id LIMIT 1 ";
                ArrayList parameters = DBTools.GetParameterList(value);
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    // Builds the Trailer from the selected columns through Trailer.FromDataRow.
                    // Null is kept when nothing matches or the query throws.
                    driver = Trailer.FromDataRow(dataTable.Rows[0]);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelper - " + methodName + "('" + value + "') : " + ex);
            }

            return driver;
        }

        /// <summary>
        /// Name lookup with the same case- and space-insensitive match as GetTrailerByRef.
        /// </summary>
        public Trailer GetTrailerByName(string trailerName)
        {
            return GetTrailer("trl_name", trailerName, "GetTrailerByName");
        }
        
        #endregion

        #region job tables

        #region Job type tables
        /// <summary>
        /// One-row helper for seed overrides. It has no try/catch of its own, so anything
        /// ExecuteNonQuery raises reaches the caller; when the caller is the InsertJobType()
        /// override, CreateJobTypeTable's catch logs it. Values are bound in placeholder order.
        /// </summary>
        protected void InsertJobType(int jt_sync_id, string jt_id, bool jt_planned, string jt_name, string jt_description)
        {
            string query = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (?,?,?,?,?) ";
            ExecuteNonQuery(query, DBTools.GetParameterList(jt_sync_id, jt_id, jt_planned, jt_name, jt_description));
        }
        #endregion

        #region job_phase tables
        /// <summary>
        /// One-row insert into job_phase with no error handling of its own. The four arguments bind
        /// to the four placeholders by position.
        /// </summary>
        protected void InsertJobPhase(int jph_id, string jph_jt_id, string jph_pht_id, int jph_sequence_id)
        {
            string query = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (?,?,?,?) ";
            ExecuteNonQuery(query, DBTools.GetParameterList(jph_id, jph_jt_id, jph_pht_id, jph_sequence_id));
        }
        #endregion

        #region Phase type tables
        /// <summary>
        /// The nine ? placeholders bind by position, so the GetParameterList arguments stay in the
        /// same order as the column list above them.
        /// </summary>
        protected void InsertPhaseType(int pht_sync_id, string pht_id, string pht_name, string pht_description,
            int pht_default_driving_drst_id, int pht_default_stopped_drst_id, bool pht_can_be_interrupted, bool pht_display_full_chrono, int pht_version)
        {
            string query = "INSERT INTO phase_type (pht_sync_id " +
                ", pht_id" +
                ", pht_name" +
                ",pht_description" +
                ",pht_default_driving_drst_id" +
                ",pht_default_stopped_drst_id" +
                ",pht_can_be_interrupted" +
                ", pht_display_full_chrono" +
                ", pht_version" +
                ") VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?) ";
            ArrayList parameters = DBTools.GetParameterList(pht_sync_id, pht_id, pht_name, pht_description,
                pht_default_driving_drst_id, pht_default_stopped_drst_id, pht_can_be_interrupted, pht_display_full_chrono,
                pht_version);
            ExecuteNonQuery(query, parameters);
        }
        #endregion

        #region State tables


        /// <summary>
        /// as_st_id is passed as an int although the column is text. The readers convert it back
        /// with Convert.ToInt32.
        /// </summary>
        protected void InsertAllowedState(int as_id, string as_pht_id, int as_st_id)
        {
            string query = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (?, ?, ?) ";
            ArrayList parameters = DBTools.GetParameterList(as_id, as_pht_id, as_st_id);
            ExecuteNonQuery(query, parameters);
        }
        #endregion


        #region jobs
        /// <summary>
        /// Passes showExecuted straight to the abstract GetJobs as its executed flag; this method
        /// applies no filter of its own.
        /// </summary>
        public JobList GetPlannedJobs(bool showExecuted)
        {
            return GetJobs(showExecuted);
        }

        /// <summary>
        /// Calls the abstract overload with throwError set to false.
        /// </summary>
        public ArrayList GetExecutedJobIdList()
        {
            return GetExecutedJobIdList(false);
        }
        #endregion

        #region job_type
        /// <summary>
        /// Both outs are set to empty before the try, so they are assigned on every path, including
        /// an unknown jt_id and a failed query.
        /// </summary>
        protected void GetJobTypeNameAndDescription(string jobType, out string name, out string description)
        {
            name = string.Empty;
            description = string.Empty;
            try
            {
                ArrayList parameters = DBTools.GetParameterList(jobType);
                string query = "SELECT jt_name, jt_description FROM job_type WHERE jt_id = ?";
                DataTable dataTable = ExecuteQuery(query, parameters);
                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];

                    name = System.Convert.ToString(row["jt_name"]);
                    description = System.Convert.ToString(row["jt_description"]);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetJobTypeNameAndDescription() : " + ex);
            }
        }

        #endregion

        #region driver status

        /// <summary>
        /// Returns the literal UNKNOWN when no row matches or the query throws, so the result is
        /// never null. The parameter list is built before the try.
        /// </summary>
        public string GetStatusDriver(int statusId)
        {
            string result = "UNKNOWN";

            string query = "SELECT drst_name FROM driver_status WHERE drst_id = ? ";
            ArrayList parameters = DBTools.GetParameterList(statusId);

            try
            {
                object value = ExecuteScalar(query, parameters);
                if (value != null)
                {
                    result = System.Convert.ToString(value);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetStatusDriver(status id : " + statusId + ") : " + ex);
            }

            return result;
        }
        #endregion

        #region phase state
        /// <summary>
        /// ExecuteScalar returns only the first matching as_st_id, so for a phase type with several
        /// allowed states this gives one of them. Zero comes back when there is no row or the query
        /// fails.
        /// </summary>
        public int GetPhaseState(string phaseTypeId)
        {
            int result = 0;

            string query = "SELECT as_st_id  FROM allowed_state WHERE as_pht_id = ?";

            ArrayList parameters = DBTools.GetParameterList(phaseTypeId);

            try
            {
                object value = ExecuteScalar(query, parameters);
                if (value != null)
                {
                    result = System.Convert.ToInt32(value);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetPhaseState(phase type id : " + phaseTypeId + ") : " + ex);
            }

            return result;
        }

        /// <summary>
        /// Each as_st_id is cast to PhaseBase.State without a range check, so a stored number with
        /// no named member still becomes a State value. An exception partway returns the states
        /// collected so far.
        /// </summary>
        public PhaseStateList GetAllowedStates(string typePhase)
        {
            PhaseStateList states = new PhaseStateList();
            string query = "SELECT as_st_id FROM allowed_state WHERE as_pht_id = ? ";
            ArrayList parameters = DBTools.GetParameterList(typePhase);

            try
            {
                DataTable dataTable = ExecuteQuery(query, parameters);
                foreach (DataRow row in dataTable.Rows)
                {
                    PhaseBase.State statusId = (PhaseBase.State)System.Convert.ToInt32(row["as_st_id"]);
                    states.Add(statusId);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MobileProject - DbHelperFwk - GetAllowedStates( typePhase : " + typePhase + ") : " + ex);
            }

            return states;
        }

        #endregion

        #endregion
        #region Abstracts methods

        #region Job methods
        /// <summary>
        /// Job queries belong to the subclass. GetPlannedJobs and the parameterless
        /// GetExecutedJobIdList forward to GetJobs and GetExecutedJobIdList(bool).
        /// </summary>
        public abstract JobBase GetUnplannedJob(string typeId);
        public abstract PhaseList GetPhases(string typeJob);
        public abstract bool JobDone(int jobId);
        public abstract bool JobDone(int jobId, bool canceled);
        public abstract bool JobExists(int id);
        public abstract JobList GetJobs(bool executed);
        public abstract ArrayList GetExecutedJobIdList(bool throwError);
        #endregion

        #region Job type methods

        /// <summary>
        /// Seed hooks that CreateJobTypeTable, CreatePhaseTypeTable and CreateJobPhaseTable call
        /// only when their table was just created. The protected one-row Insert helpers above serve
        /// them.
        /// </summary>
        public abstract void InsertJobType();
        public abstract void InsertPhaseType();
        public abstract void InsertJobPhase();

        #endregion

        #region State methods
        /// <summary>
        /// Seed hooks that CreateStateTable and CreateAllowedStateTable run inside their creation
        /// branch, so each runs at most once per creation of its table.
        /// </summary>
        public abstract void InsertState();
        public abstract void InsertAllowedState();
        #endregion

        #region Driver status methods

        /// <summary>
        /// Called from CreateDriverStatusTable only when driver_status is new. Its rows are what
        /// GetStatusDriver maps ids to.
        /// </summary>
        public abstract void InsertDriverStatus();

        #endregion

        #region Message

        /// <summary>
        /// Derives a yes/no from the subclass count. Any count above zero, such as 3, gives true;
        /// zero gives false.
        /// </summary>
        public bool NewMsgExist()
        {
            return GetNbNewMsg() > 0;
        }

        /// <summary>
        /// Message storage and queries are left to the subclass, which works on the message table
        /// this class creates and indexes.
        /// </summary>
        public abstract ArrayList GetAllMessage();
        public abstract ArrayList GetLinkedMessage(int msgId);
        public abstract void SetMsgReadTime(Message msg);
        public abstract int AddMsg(Message msg);
        public abstract int GetNbNewMsg();

        #endregion

        #endregion
    }
}
