/*
 * Creates, upgrades and reads the translation tables through a shared database helper. On an OleDb
 * connection the constructor creates the version table, language, language_config and translations
 * in that order, each only when absent; other connector types create nothing. UpdateDB moves a
 * version 1.0.0 database to DB_VERSION by dropping an old table. GetLanguagesAndTranslations joins
 * the three data tables into a language list and one key-to-text table per language. Errors go to
 * TranslationMgr.TranslationError, which logs without throwing, so failures show up as empty
 * results or false.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using CompactLogManager;
using CompactDatabaseManager;

namespace CompactTranslationManager
{
    public class DbHelperMgr
    {
        #region Member variables

        /// <summary>
        /// The translation database version.
        /// </summary>
        private const string DB_VERSION = "1.0.1";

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
            // Only the OleDb connector creates tables; SqlConnection and any other connector take
            // the default branch and create nothing.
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
            CreateTranslationVersionTable(DB_VERSION);
            CreateLanguageTable();
            CreateLanguageConfigTable();
            // Each step logs its own failure and returns normally, so one failed table does not
            // stop the ones after it.
            CreateTranslationsTable();
        }

        /// <summary>
        /// Creates the db_translation_version table and inserts the dbversion code.
        /// /!\ To execute only if dbexist is false.
        /// </summary>
        /// <param name="dbversion"></param>
        private void CreateTranslationVersionTable(string dbversion)
        {
            try
            {
                string commandText = string.Empty;
                // Created and seeded only when missing: a new database gets one row holding
                // DB_VERSION, while an existing table keeps its stored version for UpdateDB to
                // examine.
                if (!_db.TableExists("db_translation_version"))
                {
                    commandText = "CREATE TABLE db_translation_version(";
                    commandText += "ver_nr nvarchar(10)";
                    commandText += ")";
                    _db.ExecuteNonQuery(commandText);

                    ArrayList paramListDBTransVersion;
                    paramListDBTransVersion = DBTools.GetParameterList(dbversion);

                    commandText = "INSERT INTO db_translation_version(ver_nr) VALUES (?)";
                    _db.ExecuteNonQuery(commandText, paramListDBTransVersion);
                }
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - CreateTranslationVersionTable('" + dbversion + "')", ex);
            }
        }

        private void CreateLanguageTable()
        {
            try
            {
                if (!_db.TableExists("language"))
                {
                    string commandText = "CREATE TABLE language(" +
                                                    "l_id INT PRIMARY KEY  NOT NULL," +
                                                    "l_code NVARCHAR(5) NOT NULL," +
                                                    "l_description NVARCHAR(30) NOT NULL" +
                                                   ")";
                    _db.ExecuteNonQuery(commandText);

                    // Index on the language code column.
                    commandText = "CREATE INDEX l_indexLCode ON language(l_code)";
                    _db.ExecuteNonQuery(commandText);
                }
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - CreateLanguageTable()", ex);
            }
        }

        private void CreateLanguageConfigTable()
        {
            try
            {
                if (!_db.TableExists("language_config"))
                {
                    string commandText = "CREATE TABLE language_config(" +
                                                    "lc_id INT PRIMARY KEY  NOT NULL," +
                                                    "lc_l_id INT NOT NULL" +
                                                    ")";
                    _db.ExecuteNonQuery(commandText);

                    // language_config rows point at a language through lc_l_id, which is indexed
                    // for the join in GetLanguagesAndTranslations.
                    commandText = "CREATE INDEX indexLcLId ON language_config(lc_l_id)";
                    _db.ExecuteNonQuery(commandText);
                }
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - CreateLanguageConfigTable()", ex);
            }
        }

        /// <summary>
        /// Creates translation table.
        /// </summary>
        /// <returns>A boolean to indicate if the creation is ok.</returns>
        private bool CreateTranslationsTable()
        {
            bool ok = false;
            try
            {
                if (!_db.TableExists("translations"))
                {
                    string commandText = "CREATE TABLE translations(" +
                                                "tr_id INT PRIMARY KEY NOT NULL," +
                                                "tr_lc_id INT NOT NULL," +
                                                "tr_key NVARCHAR(100) NOT NULL," +
                                                "tr_text NVARCHAR(200) NOT NULL" +
                                                ")";
                    _db.ExecuteNonQuery(commandText);
                    // Index
                    commandText = "CREATE INDEX indexTrLcId ON translations(tr_lc_id)";
                    _db.ExecuteNonQuery(commandText);
                }
                // ok is true both when the table was just created and when it already existed;
                // only an exception leaves it false.
                ok = true;
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - CreateTranslationsTable()", ex);
            }
            return ok;
        }

        #endregion
       
        #region Update tables

        /// <summary>
        /// Updates the translation database.
        /// </summary>
        public bool UpdateDB()
        {
            string dbVersion = GetVersion();
            Logger.Debug("DB Translations current version : " + dbVersion);

            bool ok = false;

            // Only a stored 1.0.0 triggers an upgrade. In that case the old table is dropped, ok
            // becomes true and the row is set to 1.0.1. A stored 1.0.1 leaves ok false and logs
            // nothing. Any other value, including the empty string from a failed read, logs a
            // failed upgrade.
            if (dbVersion == "1.0.0")
            {
                ok = DropTranslationTable();
            }

            if (ok)
            {
                // UpdateVersion logs its own errors and returns normally, so DONE is logged even
                // when writing the version failed.
                UpdateVersion(DB_VERSION);
                Logger.Debug("UpdateDB Translations (version " + dbVersion + " to version 1.0.1) : DONE");
            }
            else
            {
                if (dbVersion != DB_VERSION)
                {
                    TranslationMgr.TranslationError("DbHelper - UpdateDB() - version " + dbVersion + " to version 1.0.1 : FAILED");
                }
            }

            return ok;
        }

        private bool DropTranslationTable()
        {
            bool ok = false;
            try
            {
                // The dropped table is translation, in the singular, which differs from the
                // translations table created above; if it is already gone, the step still counts
                // as a success.
                if (_db.TableExists("translation"))
                {
                    string commandText = "DROP TABLE translation";
                    _db.ExecuteNonQuery(commandText);
                }
                ok = true;
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - DropTranslationTable()", ex);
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
                string commandText = "UPDATE db_translation_version SET ver_nr = ?";
                _db.ExecuteNonQuery(commandText, paramListVersion);
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - UpdateVersion(" + version + ")", ex);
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
                string commandText = "SELECT ver_nr FROM db_translation_version";
                // ExecuteScalar yields the first column of the first row; a null result or any
                // error leaves an empty string.
                object result = _db.ExecuteScalar(commandText);
                if (result != null)
                {
                    dbVersion = result.ToString();
                }
            }
            catch (Exception ex)
            {
                TranslationMgr.TranslationError("DbHelper - GetVersion()", ex);
            }
            return dbVersion;
        }

        #endregion

        #region Language and Translation

        public void GetLanguagesAndTranslations(out LanguageList languageList, out TranslationsList translationList)
        {
            languageList = new LanguageList();
            translationList = new TranslationsList();
            try
            {
                // The inner join keeps only languages that have a language_config row. The left
                // join keeps such languages even without translations, as one row with null tr_key
                // and tr_text. Ordering by lc_id keeps the rows of one configured language
                // together.
                string commandText =
                    "SELECT l_code, l_description, tr_key, tr_text " +
                    "FROM [language] " +
                    "JOIN language_config ON l_id = lc_l_id " +
                    "LEFT JOIN translations ON tr_lc_id = lc_id " +
                    "ORDER BY lc_id";

                DataTable dt = _db.ExecuteQuery(commandText);

                // currentCode marks the language being gathered; trans and translationsTable
                // collect its entries until a row with a different code arrives.
                string currentCode = string.Empty;
                Translations trans = null;
                Hashtable translationsTable = new Hashtable();

                foreach (DataRow dr in dt.Rows)
                {
                    string code = dr["l_code"].ToString();
                    // A new code first stores the previous language's table into its Translations
                    // and adds it to the list, then starts a new Language, Translations and table.
                    // For example, rows fr/k1, fr/k2, de/null give languages fr and de, with fr
                    // holding k1 and k2 and de an empty table. A code that reappears after another
                    // one is added a second time.
                    if (currentCode != code)
                    {
                        currentCode = code;
                        if (trans != null)
                        {
                            trans.TranslationTable = translationsTable;
                            translationList.Add(trans);
                            translationsTable = new Hashtable();
                            trans = null;
                        }

                        languageList.Add(new Language(code, dr["l_description"].ToString()));
                        trans = new Translations(code);

                        // A language with no translations has a single row whose tr_key is DBNull,
                        // so it adds no entry.
                        if (dr["tr_key"] != DBNull.Value)
                        {
                            translationsTable.Add(dr["tr_key"].ToString(), dr["tr_text"].ToString());
                        }
                        
                    }
                    else
                    {
                        // Hashtable.Add throws on a key repeated within one language, and the
                        // catch below then empties both lists.
                        translationsTable.Add(dr["tr_key"].ToString(), dr["tr_text"].ToString());
                    }
                }
                // The last language has no following code change, so it is stored here after the
                // loop.
                if (trans != null)
                {
                    trans.TranslationTable = translationsTable;
                    translationList.Add(trans);
                }
            }
            catch (Exception ex)
            {
                // Both outputs are replaced with empty lists on any error, so callers never
                // receive a partly filled result.
                languageList = new LanguageList();
                translationList = new TranslationsList();
                
                TranslationMgr.TranslationError("DbHelper - GetLanguagesAndTranslations()", ex);
            }
        }

        #endregion
    }
}
