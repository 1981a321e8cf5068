/*
 * Creates and reads the info_trafic tables through a shared database helper. On an OleDb
 * connection the constructor builds the version table and info_trafic when they are absent; other
 * connector types create nothing. GetVersion and UpdateVersion read and write the version row,
 * UpdateDB compares that row with DB_VERSION, and GetInfoTraficList loads every record newest
 * first. Database errors go to InfoTraficMgr.InfoTraficError, which logs them without throwing, so
 * callers get empty or default values instead of exceptions.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using CompactLogManager;
using CompactDatabaseManager;

namespace CompactInfoTraficManager
{
    public class DbHelperMgr
    {
        #region Member variables

        /// <summary>
        /// The InfoTrafic database version.
        /// </summary>
        private const string DB_VERSION = "1.0.0";

        /// <summary>
        /// Database.
        /// </summary>
        private DBHelperBase _db;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the DbHelperMgr class.
        /// </summary>
        public DbHelperMgr (DBHelperBase db)
        {
            _db = db;
            // Only the OleDb connector creates tables here; SqlConnection and every other
            // connector type take the default branch and create nothing.
            switch (_db.ConnectorType)
	        {
                case DBHelperBase.DBConnectorType.OleDb:
                    // SQLCE
                    CreateTables();
		            break;
                case DBHelperBase.DBConnectorType.SqlConnection:
		        default:
                    // SQL server
                    break;
	        }
        }
        #endregion


        #region Create Tables

        private void CreateTables()
        {
            //======================================
            // Structure functional tables
            CreateInfoTraficVersionTable(DB_VERSION);
            // The version table is made first, so a fresh database records DB_VERSION before the
            // data table exists; each step checks TableExists and is skipped if its table is
            // present.
            CreateInfoTraficTable();
        }

        /// <summary>
        /// Creates the db_infotrafic_version table and inserts the dbversion code.
        /// /!\ To execute only if dbexist is false.
        /// </summary>
        /// <param name="dbversion"></param>
        private void CreateInfoTraficVersionTable(string dbversion)
        {
            try
            {
                string commandText = "";
                // Created and seeded only when missing, so one row is inserted here, and an
                // existing table keeps whatever version it already holds.
                if (!_db.TableExists("db_info_trafic_version"))
                {
                    commandText = "CREATE TABLE db_info_trafic_version(";
                    commandText+= "ver_nr nvarchar(10)";
                    commandText+= ")";
                    _db.ExecuteNonQuery(commandText);

                    ArrayList paramListILang;
                    paramListILang = DBTools.GetParameterList(dbversion);

                    commandText = "INSERT INTO db_info_trafic_version(ver_nr) VALUES (?)";
                    // The version is passed as a positional ? parameter built by
                    // DBTools.GetParameterList.
                    _db.ExecuteNonQuery(commandText, paramListILang);
                } 
            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown, so CreateTables still goes on to
                // CreateInfoTraficTable after a failure here.
                InfoTraficMgr.InfoTraficError("DbHelper - CreateInfoTraficVersionTable('" + dbversion + "')", ex);
            }
        }

        private void CreateInfoTraficTable()
        {
            try
            {
                if (!_db.TableExists("info_trafic"))
                {
                    //"it_id","it_code","it_date","it_last_update","it_information","it_content"
                    string commandText = 
                    "CREATE TABLE info_trafic(" + 
                    "it_id INT PRIMARY KEY  NOT NULL," +
                    "it_code NVARCHAR(100) NOT NULL," +
                    "it_date DATETIME NOT NULL," +
                    "it_last_update DATETIME NOT NULL," +
                    "it_information NTEXT," +
                    "it_content NTEXT" + 
                    ")";
                    _db.ExecuteNonQuery(commandText);

                    // Index on it_date, the column GetInfoTraficList sorts by.
                    commandText = "CREATE INDEX it_indexDate ON info_trafic(it_date)";
                    _db.ExecuteNonQuery(commandText);
                }
            }
            catch (Exception ex)
            {
                InfoTraficMgr.InfoTraficError("DbHelper - CreateInfoTraficTable()", ex);
            }
        }

        #endregion

        #region Update tables

        /// <summary>
        /// Updates the InfoTrafic database.
        /// </summary>
        public bool UpdateDB()
        {
            // GetVersion returns an empty string when the row is missing or the read fails, and
            // that value is what is logged and compared below.
            string dbVersion = GetVersion();
            Logger.Debug("DB InfoTrafic current version : " + dbVersion);

            bool ok = false;

            if (ok)
            {
                UpdateVersion(DB_VERSION);
                Logger.Debug("UpdateDB InfoTrafic (version " + dbVersion + " to version 1.0.0) : DONE");
            }
            else
            {
                // A stored version different from DB_VERSION, including the empty string from a
                // failed read, is logged as a failed upgrade; an equal version logs nothing. In
                // both cases the method returns false.
                if (dbVersion != DB_VERSION)
                {
                    InfoTraficMgr.InfoTraficError("DbHelper - UpdateDB() - version " + dbVersion + " to version 1.0.0 : FAILED");
                }
            }

            return ok;
        }


 
        #endregion

        #region Version

        /// <summary>
        /// Updates the database version.
        /// </summary>
        /// <param name="version">The version as a string.</param>
        public void UpdateVersion(string version)
        {
            try
            {
                ArrayList paramListVersion;
                paramListVersion = DBTools.GetParameterList(version);
                // There is no WHERE clause, so every row of the version table takes the new value.
                string commandText = "UPDATE db_info_trafic_version SET ver_nr = ?";
                _db.ExecuteNonQuery(commandText, paramListVersion);
            }
            catch (Exception ex)
            {
                InfoTraficMgr.InfoTraficError("DbHelper - UpdateVersion(" + version + ")", ex);
            }
        }

        /// <summary>
        /// Gets the current database version.
        /// </summary>
        /// <returns>The database version as a string.</returns>
        public string GetVersion()
        {
            string dbVersion = "";
            try
            {
                string commandText = "SELECT ver_nr FROM db_info_trafic_version";
                // ExecuteScalar yields the first column of the first row; a null result leaves the
                // version as an empty string.
                object result = _db.ExecuteScalar(commandText);
                if (result != null)
                {
                    dbVersion = result.ToString();
                }
            }
            catch (Exception ex)
            {
                InfoTraficMgr.InfoTraficError("DbHelper - GetVersion()", ex);
            }
            return dbVersion;
        }     
        #endregion

        #region Info / Trafic table

        //"it_id","it_code","it_date","it_last_update","it_information","it_content"
        public InfoTraficList GetInfoTraficList()
        {
            InfoTraficList infoTraficList = new InfoTraficList();
            try
            {
                string commandText = "SELECT it_id, it_code, it_date, it_last_update, it_information, it_content FROM info_trafic ORDER BY it_date DESC";

                DataTable dt = _db.ExecuteQuery(commandText);
                // Rows are converted inside the try, so if a conversion fails partway the returned
                // list holds the records read before the failure.
                foreach (DataRow dr in dt.Rows)
                {
                    int id = Convert.ToInt32(dr["it_id"]);
                    string code = dr["it_code"].ToString();
                    DateTime date = Convert.ToDateTime(dr["it_date"]);
                    DateTime lastUpdate = Convert.ToDateTime(dr["it_last_update"]);
                    // NTEXT columns may be NULL, and DBNull.ToString gives an empty string, so
                    // Information and Content are empty rather than null for such rows.
                    string information = dr["it_information"].ToString();
                    string content = dr["it_content"].ToString();

                    infoTraficList.Add(new InfoTrafic(id, code, date, lastUpdate, information, content));
                }
            }
            catch (Exception ex)
            {
                InfoTraficMgr.InfoTraficError("DbHelper - GetInfoTraficList()", ex);
            }
            return infoTraficList;
        }
        #endregion
    }
}
