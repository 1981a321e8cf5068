/*
 * Keeps the file-synchronisation records in a database reached through a DBHelperBase. It can
 * create a version table and the file_to_synchronize table, read and rewrite the stored schema
 * version, and load rows into FileToSynchronize objects, either all of them or one by key. Tables
 * are created only from the constructor and only for ODBC connectors. Every method catches its own
 * exceptions and reports them through FileSynchroMgr.FileSynchroError, so callers get an empty
 * string, an empty or partial list, or null instead of an exception.
 */
using System;
using System.Data;
using System.Collections;

using CompactDatabaseManager;
using CompactFileSynchroManager;

namespace CompactFileSynchroManager
{
	public class DbHelperMgr
	{
		public const string DB_VERSION = "1.0.0";

		private DBHelperBase _db;
		public DbHelperMgr( DBHelperBase db )
		{
			_db = db;

			// Only ODBC connectors get their tables created here; for any other type the queries
			// below depend on the schema already present.
			if( _db.ConnectorType == DBHelperBase.DBConnectorType.ODBC )
			{
				CreateTables();
			}
		}

		public string ConnectionString
		{
			get
			{
				return _db.ConnectionString;
			}
		}

		public DBHelperBase.DBConnectorType ConnectorType
		{
			get
			{
				return _db.ConnectorType;
			}
		}

		#region INIT
		private void CreateTables()
		{
			// The version table is created before the data table, and each step checks TableExists
			// on its own, so running this on an existing database adds nothing.
			CreateFileToSynchronizeVersionTable( DB_VERSION );
			CreateFileToSynchronizeTable();
		}
			
		private void CreateFileToSynchronizeVersionTable( string dbversion )
		{
			try
			{
				string query = String.Empty;
				
				// The version row is inserted only together with the table, so an existing
				// database keeps whatever version it already stored.
				if( ! _db.TableExists( "db_file_to_synchronize_version" ) )
				{
					query = "CREATE TABLE db_file_to_synchronize_version(ver_nr nvarchar(10))";
					_db.ExecuteNonQuery( query );
										
					ArrayList prms = DBTools.GetParameterList(
						dbversion
						);
					query = "INSERT INTO db_file_to_synchronize_version(ver_nr) VALUES (?)";
					_db.ExecuteNonQuery( query, prms );
				}
			}
			catch( Exception ex )
			{
				FileSynchroMgr.FileSynchroError("DbHelper - CreateFileToSynchronizeVersionTable('" + dbversion + "')", ex );
			}
		}
		
		private void CreateFileToSynchronizeTable()
		{
			try
			{
				if( ! _db.TableExists( "file_to_synchronize" ) )
				{
					string query = " CREATE TABLE file_to_synchronize( " + 
						" fts_id INT PRIMARY KEY," +
						" fts_key NVARCHAR(45) NOT NULL, " + 
						" fts_type NVARCHAR(45) NOT NULL," +
						" fts_dest_path NVARCHAR(255) NOT NULL," +
						" fts_dest_filename NVARCHAR(100) NOT NULL," + 
						" fts_readonly BIT NOT NULL," + 
						" fts_lastwritetime DATETIME NULL," + 
						" fts_deleted BIT NOT NULL" + 
						" )";
					_db.ExecuteNonQuery( query );

					// The index matches the lookup by fts_key in GetFileToSynchronize; it is built
					// only with a new table.
					query = "CREATE INDEX fts_indexKey ON file_to_synchronize(fts_key, fts_deleted)";
					_db.ExecuteNonQuery( query );
				}
                
			}
            catch (Exception ex)
			{
				FileSynchroMgr.FileSynchroError("DbHelper - CreateFileToSynchronizeTable() : " + ex.ToString());
			}
		}

		#endregion


		/// <summary>
		/// Logs the stored version and reports a mismatch with DB_VERSION as a failure. An empty
		/// version from GetVersion (missing table or read error) also counts as a mismatch. The
		/// returned flag tells the caller whether the version row was rewritten.
		/// </summary>
		public bool UpdateDB()
		{
			string version = GetVersion();
		
			CompactLogManager.Logger.Debug( "DB FileToSynchronize current version : " + version );
			
			bool updated = false;
			
			if( updated )
			{
				UpdateVersion( DB_VERSION );
				CompactLogManager.Logger.Debug( "UpdateDB FileToSynchronize (version " + version + " to version " + DB_VERSION + ") : DONE" );
			}
			else if( version != DB_VERSION )
			{
				FileSynchroMgr.FileSynchroError("DbHelper - UpdateDB() - version " + version + " to version " + DB_VERSION + " : FAILED");
			}

			return updated;
		}

		public void UpdateVersion( string version )
		{
			try
			{
				ArrayList prms = DBTools.GetParameterList(
					version
					);
				
				// There is no WHERE clause, so every row of the version table gets the new value.
				string query = "UPDATE db_file_to_synchronize_version SET ver_nr = ?";
				_db.ExecuteNonQuery( query, prms );
			}
			catch (Exception ex)
			{
                FileSynchroMgr.FileSynchroError("DbHelper - UpdateVersion(" + version + ")", ex);
			}
		}
		
		/// <summary>
		/// Returns the value the scalar query yields, or "" when nothing comes back or the query
		/// fails.
		/// </summary>
		public string GetVersion()
		{
			string version = "";
			
			try
			{
				string query = "SELECT ver_nr FROM db_file_to_synchronize_version";
				object obj = _db.ExecuteScalar( query );
				if( obj != null )
				{
					version = obj.ToString();
				}
			}
			catch (Exception ex)
			{
				FileSynchroMgr.FileSynchroError("DbHelper - GetVersion()", ex);
			}
			
			return version;
		}



		/// <summary>
		/// If a row fails to convert, the error is logged and the rows already added stay in the
		/// returned list, so a partial list looks like a complete one.
		/// </summary>
		public FileToSynchronizeList GetFilesToSynchronize()
		{
			FileToSynchronizeList ftsList = new FileToSynchronizeList();

			try
			{
				string query = "SELECT fts_id, fts_key, fts_type, fts_dest_path, fts_dest_filename, fts_readonly, fts_lastwritetime, fts_deleted FROM file_to_synchronize ORDER BY fts_id";
				DataTable dt = _db.ExecuteQuery( query );
				foreach( DataRow row in dt.Rows )
				{
					int id = Convert.ToInt32( row["fts_id"] );
					string key = row["fts_key"].ToString();
					string type = row["fts_type"].ToString();
					string destPath = row["fts_dest_path"].ToString();
					string destFilename = row["fts_dest_filename"].ToString();
					bool readOnly = Convert.ToBoolean( row["fts_readonly"] );
					// A NULL fts_lastwritetime becomes DateTime.MinValue, the same sentinel
					// UpdateFile replaces with a default time.
					DateTime lastWriteTime = ( row["fts_lastwritetime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime( row["fts_lastwritetime"] ) );
					bool deleted = Convert.ToBoolean( row["fts_deleted"] );

					ftsList.Add( new FileToSynchronize(id, key, type, destPath, destFilename, readOnly, lastWriteTime, deleted) );
				}
			}
			catch (Exception ex)
			{
				FileSynchroMgr.FileSynchroError("DbHelper - GetFilesToSynchronize()", ex);
			}
			
			return ftsList;
		}

		/// <summary>
		/// Builds the record with the caller's key, since fts_key is not selected. If several rows
		/// share the key only the first is used, and deleted rows are not filtered out. Returns
		/// null when nothing matches or the query fails.
		/// </summary>
		public FileToSynchronize GetFileToSynchronize( string key )
		{
			FileToSynchronize fts = null;

			try
			{
				ArrayList prms = DBTools.GetParameterList(
					key
					);
				string query = "SELECT fts_id, fts_type, fts_dest_path, fts_dest_filename, fts_readonly, fts_lastwritetime, fts_deleted FROM file_to_synchronize WHERE fts_key = ?";
				DataTable dt = _db.ExecuteQuery( query, prms );
				if( dt.Rows.Count > 0 )
				{
					DataRow row = dt.Rows[0];
					int id = Convert.ToInt32( row["fts_id"] );
					string type = row["fts_type"].ToString();
					string destPath = row["fts_dest_path"].ToString();
					string destFilename = row["fts_dest_filename"].ToString();
					bool readOnly = Convert.ToBoolean( row["fts_readonly"] );
					DateTime lastWriteTime = ( row["fts_lastwritetime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime( row["fts_lastwritetime"] ) );
					bool deleted = Convert.ToBoolean( row["fts_deleted"] );

					fts = new FileToSynchronize(id, key, type, destPath, destFilename, readOnly, lastWriteTime, deleted);
				}
			}
			catch (Exception ex)
			{
                FileSynchroMgr.FileSynchroError("DbHelper - GetFileToSynchronize('" + key + "')", ex);
            }

			return fts;
		}
	}
}
