/*
 * Maps the mobile app's SQL data onto domain objects and back, as a subclass of DbHelperFwk whose
 * hooks it overrides. It creates and upgrades the planning, job and persistent_storage tables, and
 * keeps a timestamped key/value store. It reads and writes messages and jobs, and rebuilds each
 * job's ordered phases from the job_type, job_phase, phase_type and allowed_state tables. It also
 * seeds those reference tables. Every query goes through the base class's ExecuteQuery,
 * ExecuteNonQuery and ExecuteScalar, which take positional "?" parameters. The seeded ids and
 * names must stay consistent across tables, because GetPhases and GetUnplannedJob join on them.
 */
using System;
using System.Collections;
using System.Data;
using TimeZoneHelper;

using CompactLogManager;
using CompactDatabaseManager;
using CompactJobManager;
using CompactMessenger;

using JobLib;

namespace MobileProject
{
	public class DbHelper : DbHelperFwk
	{
		/// <summary>
		/// Passed to CreateVersionTable when tables are created, and returned by UpdateDB as the
		/// resulting version for every input. A schema change therefore needs a new case in
		/// UpdateDB for the version it replaces.
		/// </summary>
		public const string DB_VERSION = "2.7.0";
		/// <summary>
		/// Instance access to DB_VERSION; it always returns the constant, not the version stored in
		/// the database.
		/// </summary>
		public string CurrentVersion { get { return DB_VERSION; } }

		/// <summary>
		/// Create Custom Tables
		/// </summary>
		protected override void CreateCustomTables()
		{
			//Create version Table
			CreateVersionTable(DB_VERSION);

			//create specific Table
			CreatePlanningTable();

			//Create persistent storage Table
			CreatePeristentStorageTable();
		}

		/// <summary>
		/// CreatePlanningTable()
		/// </summary>
		private bool CreatePlanningTable()
		{
			// Stays false only if an exception is thrown; the exception is logged rather than
			// rethrown.
			bool success = false;
			try
			{
				// An existing planning table is left as it is and counts as success, so repeated
				// calls are harmless.
				if (!TableExists("planning"))
				{
					// pla_id is the key that GetPlanningInstructions sorts on to find the latest
					// entry.
					string querry = "CREATE TABLE planning("
						+ "pla_id INT NOT NULL,"
						+ "pla_info NTEXT NOT NULL,"
						+ "PRIMARY KEY(pla_id))";
					ExecuteNonQuery(querry);
				}
				// Reached both after creating the table and when it already existed.
				success = true;
			}
			catch (Exception error)
			{
				Logger.Error("MobileProject - DbHelper - CreatePlanningTable() : " + error.ToString());
			}
			return success;
		}
		
		/// <summary>
		/// CreateJobTable()
		/// </summary>
		protected override bool CreateJobTable()
		{
			// Same contract as CreatePlanningTable: true when the table exists afterwards, false
			// after a logged exception.
			bool success = false;
			try
			{
				// The indexes below are created only together with a new table. A job table that
				// already exists is left untouched, with whatever indexes it has.
				if (!TableExists("job"))
				{
					// The column list must match what GetJobs selects and AddJobs converts.
					// job_latitude and job_longitude are INT and are read back with
					// Convert.ToInt32.
					string querry = "CREATE TABLE job("
						+ "job_id INT NOT NULL,"
						+ "job_cust_id NVARCHAR(45) NOT NULL,"
						+ "job_type NVARCHAR(45) NOT NULL,"
						+ "job_executed BIT NOT NULL,"
						+ "job_cancelled BIT NOT NULL,"
						+ "job_content NTEXT NOT NULL,"
						+ "job_latitude INT NOT NULL,"
						+ "job_longitude INT NOT NULL,"
						+ "job_startdatetime DATETIME NOT NULL,"
						+ "job_address_name NVARCHAR(80) NOT NULL,"
						+ "job_address_street NVARCHAR(80) NOT NULL,"
						+ "job_address_no NVARCHAR(20) NOT NULL,"
						+ "job_address_country NVARCHAR(80) NOT NULL,"
						+ "job_address_zip NVARCHAR(20) NOT NULL,"
						+ "job_address_city NVARCHAR(80) NOT NULL,"
						+ "job_status NVARCHAR(45) NOT NULL,"
						+ "job_index INT NOT NULL,"
						+ "job_to_sign BIT NOT NULL,"
						+ "PRIMARY KEY(job_id))";
					ExecuteNonQuery(querry);
					// The four indexes cover the columns used for filtering and ordering:
					// job_executed in GetJobs and GetExecutedJobIdList, and job_index as the first
					// ORDER BY key in GetJobs.
					querry = "CREATE INDEX job_indexId ON job(job_cust_id)";
					ExecuteNonQuery(querry);
					querry = "CREATE INDEX job_indexType ON job(job_type)";
					ExecuteNonQuery(querry);
					querry = "CREATE INDEX job_indexExecuted ON job(job_executed)";
					ExecuteNonQuery(querry);
					querry = "CREATE INDEX job_indexIndex ON job(job_index)";
					ExecuteNonQuery(querry);
				}
				// If an index statement throws, the table already exists without the remaining
				// indexes. This line is skipped and false is returned.
				success = true;
			}
			catch (Exception error)
			{
				Logger.Error("MobileProject - DbHelper - CreateJobTable() : " + error.ToString());
			}
			return success;
		}

		/// <summary>
		/// Create Persistent Storage database
		/// 
		/// </summary>
		private bool CreatePeristentStorageTable() {
			// Only ps_key is unique, so SetPersistentValue must choose between UPDATE and INSERT
			// itself.
			string sql_DeviceToCreate =
				" CREATE TABLE persistent_storage("+ 
				"  ps_key NVARCHAR(255) PRIMARY KEY,"+
				"  ps_value NTEXT(255),"+
				"  ps_timestamp DATETIME NOT NULL"+
				" )";
			// The table name is passed to the base CreateTable alongside the DDL.
			return CreateTable("persistent_storage", sql_DeviceToCreate);
		}

		/// <summary>
		/// UpdateDB : return true if the update has been done
		/// </summary>
		/// <param name="currentVersion">current version</param>
		/// <param name="executed"><c>true</c> if the update has been done</param>
		/// <param name="dbVersion">result database version</param>
		protected override void UpdateDB(string currentVersion, out bool executed, out string dbVersion)
		{
			// The default case leaves this false, so any version string without a case reports
			// that no update ran.
			executed = false;
			// Set before the switch, so the reported version is DB_VERSION whether or not an
			// upgrade step ran or succeeded.
			dbVersion = DB_VERSION;
			switch (currentVersion)
			{
				// Versions 2.4.0 and 2.5.0 share one path, because the job layout and the phase
				// types both changed.
				case "2.4.0":
				case "2.5.0":
					// The && chain stops at the first step that returns false. For example, if
					// DropTable("job") fails, the job table is not recreated and phase_type is not
					// touched.
					executed = DropTable("job"); // Drop old job table version
					// Dropping job discards every stored job; CreateJobTable then builds the
					// current layout and its indexes.
					executed = executed && CreateJobTable();
					executed = executed && DropTable("phase_type");
					executed = executed && CreatePhaseTypeTable();
					break;
				// From 2.6.0 only phase_type is rebuilt; the job table and its rows are kept.
				case "2.6.0":
					executed = DropTable("phase_type");
					executed = executed && CreatePhaseTypeTable();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Clean the persistent storage database Table to containe only ten days of data
		/// </summary>
		public void CleanPersistentStorage() {
			// The cutoff is ten days before the helper's current time. If now is 15:00, rows
			// stamped before 15:00 ten days earlier are deleted. SetPersistentValue refreshes
			// ps_timestamp on every write, so a key survives as long as it is rewritten within ten
			// days.
			DateTime twoWeekBefore = TimeZoneHelper.TimeZoneHelper.DateTimeNow().AddDays(-10);

			ExecuteNonQuery (
				"DELETE FROM persistent_storage WHERE ps_timestamp < ?",
				DBTools.GetParameterList (twoWeekBefore)
			);
		}

		/// <summary>
		/// Delete all data in the persistent storage table
		/// </summary>
		public void DeletePersistentStorage() {
			// Clears every key; GetPersistentValue then returns null for all of them.
			ExecuteNonQuery (
				"DELETE FROM persistent_storage"
			);
		}

		/// <summary>
		/// Get a value in the database for a given Key
		/// </summary>
		/// <param name="key">The lookup key to find</param>
		/// <param name="value">The result</param>
		/// <returns><c>true</c> if the value has been found</returns>
		private bool GetPersistentValue(string key, out string value) {
			string querry;
			ArrayList arParms;
			DataTable result;

			// ps_key is the primary key, so at most one row can match; only the first row is read.
			querry = "SELECT ps_value FROM persistent_storage "+
				" WHERE ps_key = ?";
			arParms = DBTools.GetParameterList (key);
			result = ExecuteQuery (querry, arParms);

			if (result.Rows.Count > 0) {
				DataRow row = result.Rows [0];
				// Convert.ToString turns a DBNull ps_value into an empty string. A key with a NULL
				// value therefore reads as "", while a missing key gives null.
				value = Convert.ToString(row["ps_value"]);
				return true;
			}
			// The out parameter is always assigned, as the language requires; null marks a missing
			// key.
			value = null;
			return false;
		}

		/// <summary>
		/// Get a value in the database for a given Key
		/// </summary>
		/// <param name="key">The Lookup Key</param>
		/// <returns>Returns <c>null</c> if the value does not exist in the database</returns>
		public string GetPersistentValue(string key) {
			// The found/not-found flag is dropped here; callers tell the cases apart by null
			// versus a string.
			string value;
			GetPersistentValue(key, out value);
			return value;
		}

		/// <summary>
		/// Sets the persistent value, Update the value if the lookup key already exists
		/// </summary>
		/// <param name="key">The same as are set wehn the database is reded a new value will be returned see also: <see cref="GetPersistentValue(string)"/> </param>
		/// <param name="value">The Value See also: <see cref="GetPersistentValue(string)"/></param>
		public void SetPersistentValue(string key, string value) {
			// The looked-up value is not used; only the existence check decides between UPDATE and
			// INSERT.
			string value2;
			string querry;

			if (GetPersistentValue (key, out value2)) {
				querry = "UPDATE persistent_storage "+
					" SET ps_value = ?, " +
					" ps_timestamp = ? " + 
					" WHERE ps_key = ?";
			} else {
				// The INSERT lists its columns as value, timestamp, key. That is the same order as
				// the UPDATE placeholders, so one parameter list fits both statements.
				querry = "INSERT INTO persistent_storage"+
					"(ps_value, ps_timestamp, ps_key)"+
					" VALUES (?,?,?)";
			}

			// Positional parameters bind in this order to the three "?" in either query. Changing
			// one order without the other would write the key into ps_value.
			ArrayList arParms = DBTools.GetParameterList (
				value, TimeZoneHelper.TimeZoneHelper.DateTimeNow(), key);
			ExecuteNonQuery (querry, arParms);
		}

		#region message

		public override System.Collections.ArrayList GetAllMessage()
		{
			// Rows added before an exception stay in the list, so a failure part-way returns a
			// partial list instead of nothing.
			ArrayList messageList = new ArrayList();
			try
			{
				// Sorted by send time, then read time.
				string requete = "SELECT * FROM message ORDER BY msg_sent_time, msg_read_time";
				foreach (DataRow row in this.ExecuteQuery(requete).Rows)
				{
					int id = Convert.ToInt32(row["msg_id"]);
					// A NULL server id becomes -1.
					int serverId = (row["msg_server_id"] == System.DBNull.Value) ? -1 : Convert.ToInt32(row["msg_server_id"]);
					bool fromDevice = Convert.ToBoolean(row["msg_from_device"]);
					string fromPerson = row["msg_u_username"].ToString();
					string content = row["msg_content"].ToString();
					DateTime sentTime = Convert.ToDateTime(row["msg_sent_time"]);
					// A NULL read time becomes DateTime.MinValue, which Message receives as its
					// "not read" value.
					DateTime readTime = (row["msg_read_time"] == System.DBNull.Value) ? DateTime.MinValue : Convert.ToDateTime(row["msg_read_time"]);
					// ToString on DBNull gives an empty string, so a missing reader name becomes
					// "".
					string readPerson = row["msg_read_u_username"].ToString();

					messageList.Add(new Message(id, serverId, fromDevice, fromPerson, content, sentTime, readTime, readPerson));
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - GetAllMessage() : " + e.ToString());
			}
			return messageList;
		}

		public override System.Collections.ArrayList GetLinkedMessage(int msgId)
		{
			throw new ApplicationException("Custom Messenger not yet implemented");
		}

		public override void SetMsgReadTime(Message msg)
		{
			try
			{
				// The parameters are ReadTime then Id, matching the SET placeholder first and the
				// WHERE placeholder second.
				ArrayList arParms = DBTools.GetParameterList(msg.ReadTime, msg.Id);
				string requete = "UPDATE message SET msg_read_time = ? WHERE msg_id = ?";
				this.ExecuteNonQuery(requete, arParms);
			}
			catch (Exception e)
			{
				// Failures are only logged, so the caller cannot tell whether the read time was
				// stored.
				Logger.Error("MobileProject - DbHelper - SetMsgReadTime(" + msg.Id + ", " + msg.ServerId + ", " + msg.ReadTime + ") : " + e.ToString());
			}
		}

		public override int AddMsg(Message msg)
		{
			// Returned unchanged if the insert or the lookup throws, or if the scalar is null.
			int msgId = -1;
			try
			{
				ArrayList arParms = DBTools.GetParameterList(msg.FromDevice, msg.Content, msg.SentTime);
				// msg_id, msg_server_id and the read columns are not supplied, so the database
				// fills them in.
				string requete = "INSERT INTO message (msg_from_device, msg_content, msg_sent_time) VALUES (?,?,?) ";
				this.ExecuteNonQuery(requete, arParms);

				// The highest msg_id is read back and taken as the id of the message just
				// inserted.
				requete = "SELECT max(msg_id) AS msgId FROM message";
				object returnValue = ExecuteScalar(requete);
				if (returnValue != null)
				{
					msgId = Convert.ToInt32(returnValue);
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - AddMsg(" + msg.FromDevice + ", " + msg.Content + ", " + msg.SentTime + ") : " + e.ToString());
			}
			return msgId;
		}

		public override int GetNbNewMsg()
		{
			// Stays 0 when the query fails or yields no value.
			int result = 0;
			try
			{
				// Counts only unread messages not sent by the device, i.e. incoming messages
				// without a read time.
				string requete = "SELECT count(*) FROM message WHERE msg_read_time IS NULL AND msg_from_device = 0";
				object returnValue = ExecuteScalar(requete);
				if (returnValue != null)
				{
					result = Convert.ToInt32(returnValue);
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - GetNbNewMsg() : " + e.ToString());
			}
			return result;
		}
		#endregion

		#region PhaseType JobType

		public override CompactJobManager.JobBase GetUnplannedJob(string typeId)
		{
			// The typeId must match a jt_id seeded by InsertJobType; otherwise no row is found and
			// null is returned.
			string querry = "SELECT jt_name, jt_description FROM job_type WHERE jt_id = ? ";
			ArrayList arParms = DBTools.GetParameterList(typeId);

			try
			{
				DataTable result = ExecuteQuery(querry, arParms);
				if (result.Rows.Count > 0)
				{
					DataRow row = result.Rows[0];

					string name = Convert.ToString(row["jt_name"]);
					string description = Convert.ToString(row["jt_description"]);

					// The phases are looked up with the same type id, through job_phase rows whose
					// jph_jt_id equals it.
					PhaseList phaseList = GetPhases(typeId);

					return new Job(typeId, name, description, phaseList);
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - GetUnplannedJob(typeId : " + typeId + ") : " + e.ToString());
			}
			// Reached both when the type is unknown and after a logged exception; callers must
			// handle null.
			return null;
		}

		/// <summary>
		/// Renvoie la liste des phases du type donné
		/// </summary>
		/// <param name="typeJob">Type de job</param>
		public override PhaseList GetPhases(string typeJob)
		{
			PhaseList phaseList = new PhaseList();
			// job_phase links a job type to phase types by jph_pht_id = pht_id. Sorting by
			// jph_sequence_id gives the phases in execution order. With the seed data, a LOAD job
			// yields DRIVE (1), WAITLOADUNLOAD (2), LOAD (3).
			string querry = "SELECT jph_sequence_id, jph_pht_id, pht_name, pht_description, pht_default_driving_drst_id, pht_default_stopped_drst_id, pht_can_be_interrupted, pht_display_full_chrono " +
				" FROM job_phase, phase_type " +
				" WHERE jph_jt_id = ? AND jph_pht_id = pht_id " +
				" ORDER BY jph_sequence_id ASC";
			ArrayList arParms = DBTools.GetParameterList(typeJob);
			try
			{
				foreach (DataRow row in ExecuteQuery(querry, arParms).Rows)
				{
					int sequenceId = Convert.ToInt32(row["jph_sequence_id"]);
					// The same jph_pht_id string is used twice: converted to a Phase.PhaseType
					// here, and passed raw to GetAllowedStates below.
					Phase.PhaseType type = Phase.ToType(Convert.ToString(row["jph_pht_id"]));

					// These ids refer to driver_status rows (the DriverStatus constants). A DRIVE
					// phase seeded with 1 and 2 resolves to the DRIVING status while moving and to
					// WORKING while stopped.
					int drivingStatusId = Convert.ToInt32(row["pht_default_driving_drst_id"]);
					int stoppedStatusId = Convert.ToInt32(row["pht_default_stopped_drst_id"]);
					string drivingDriverStatus = GetStatusDriver(drivingStatusId);
					string stoppedDriverStatus = GetStatusDriver(stoppedStatusId);

					string name = Convert.ToString(row["pht_name"]);
					string description = Convert.ToString(row["pht_description"]);

					bool canBeInterrupted = Convert.ToBoolean(row["pht_can_be_interrupted"]);

					// Each row triggers further lookups, one per status id and one for the allowed
					// states.
					PhaseStateList allowedStates = GetAllowedStates(Convert.ToString(row["jph_pht_id"]));

					phaseList.Add(new Phase(sequenceId, type, drivingDriverStatus, stoppedDriverStatus, name, description, canBeInterrupted, allowedStates));
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - GetPhases( typeJob : " + typeJob + ") : " + e.ToString());
			}

			// An exception partway through returns the phases read so far, which can be an empty
			// list.
			return phaseList;
		}
		#endregion

		#region Job
		public override bool JobExists(int id)
		{
			// The job table is keyed on job_id, so ExecuteScalar returns either that id or null.
			string querry = "SELECT job_id FROM job WHERE job_id = ?";
			ArrayList arParms = DBTools.GetParameterList(id);

			try
			{
				//Récupération du record
				object returnValue = ExecuteScalar(querry, arParms);

				// A null scalar means no row matched; an exception also ends in false after
				// logging.
				if (returnValue != null)
				{
					return true;
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - JobExists(" + id + ") : " + e.ToString());
			}
			return false;
		}

		public override bool JobDone(int id)
		{
			// Marks the job executed without setting job_cancelled.
			return JobDone(id, false);
		}

		public override bool JobDone(int id, bool canceled)
		{
			try
			{
				ArrayList arParms = DBTools.GetParameterList(id);
				// With canceled = true the statement becomes "UPDATE job SET job_executed = 1 ,
				// job_cancelled = 1 WHERE job_id = ?". With false, job_cancelled keeps its stored
				// value.
				string requete = "UPDATE job SET job_executed = 1 " + (canceled ? ", job_cancelled = 1" : "") + " WHERE job_id = ?";
				this.ExecuteNonQuery(requete, arParms);
				// True means the statement ran without an exception, even if no row had that id.
				return true;
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - JobDone(" + id + ") : " + e.ToString());
			}
			return false;
		}

		public override JobList GetJobs(bool executed)
		{
			JobList list = new JobList();

			try
			{
				ArrayList arParms = new ArrayList();
				string requete = "SELECT job_id, job_cust_id, job_type, job_content, job_latitude, job_longitude, job_startdatetime, job_address_name, job_address_street, job_address_no, job_address_country, job_address_zip, job_address_city, job_index, job_to_sign, job_executed, job_cancelled " +
						" FROM job";
				// Only false adds a filter. GetJobs(true) returns every job, executed or not,
				// while GetJobs(false) returns only pending ones.
				if (!executed)
				{
					requete += " WHERE job_executed = ?";
					// The bound value is always false here, matching job_executed = 0.
					arParms.Add(executed);
				}
				// job_index is the first key, so the stored ordering wins; start time and then id
				// break ties.
				requete += " ORDER BY job_index, job_startdatetime, job_id";


				foreach (DataRow row in ExecuteQuery(requete, arParms).Rows)
				{
					// Each row costs further queries for its type name and phases, so the list
					// grows one fully built Job at a time. A failure keeps the jobs already added.
					AddJobs(list, row);
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - GetJobs(" + executed.ToString() + ") : " + e.ToString());
			}
			return list;
		}

		private void AddJobs(JobList jobs, DataRow row)
		{
			int id = Convert.ToInt32(row["job_id"]);
			string customerId = row["job_cust_id"].ToString();
			string type = Convert.ToString(row["job_type"]);
			// The type is only converted here; the raw string is what the name lookup, GetPhases
			// and the Job constructor receive.
			Job.JobType typeId = Job.ToType(type);
			string content = row["job_content"].ToString();
			int latitude = Convert.ToInt32(row["job_latitude"]);
			int longitude = Convert.ToInt32(row["job_longitude"]);
			DateTime startDateTimeUTC = Convert.ToDateTime(row["job_startdatetime"]);
			string addressName = row["job_address_name"].ToString();
			string addressStreet = row["job_address_street"].ToString();
			string addressNo = row["job_address_no"].ToString();
			string addressCountry = row["job_address_country"].ToString();
			string addressZip = row["job_address_zip"].ToString();
			string addressCity = row["job_address_city"].ToString();
			int index = Convert.ToInt32(row["job_index"]);
			bool toSign = Convert.ToBoolean(row["job_to_sign"]);

			// The job table has no columns for these four values, so every job read here gets
			// these fixed defaults.
			string relationId = string.Empty;
			int pickDropId = -1;
			int freightType = -1;
			int groupIndex = -1;
			bool executed = Convert.ToBoolean(row["job_executed"]);
			bool cancelled = Convert.ToBoolean(row["job_cancelled"]);

			string typeName, description;
			// Looks up the display name and description for the job's type string.
			GetJobTypeNameAndDescription(type, out typeName, out description);

			PhaseList phases = GetPhases(type);
			JobAddress address = new JobAddress(addressName, addressStreet, addressNo, addressCountry, addressZip,
				addressCity, longitude, latitude);

			jobs.Add(new Job(
				id,
				relationId,
				pickDropId,
				freightType,
				groupIndex,
				customerId,
				type,
				executed ? JobBase.StatusCode.Done : JobBase.StatusCode.Todo,
				executed,
				cancelled,
				content,
				address,
				startDateTimeUTC,
				typeName,
				description,
				index,
				phases,
				toSign
			));
		}

		/// <summary>
		/// Récupère la liste des Id des jobs récupérés mais non encore synchronisés
		/// </summary>
		public override ArrayList GetExecutedJobIdList(bool throwError)
		{
			ArrayList jobIdList = new ArrayList();

			try
			{
				// Selects every job marked executed by JobDone, cancelled ones included.
				string requete = "SELECT job_id FROM job WHERE job_executed = 1";

				foreach (DataRow row in ExecuteQuery(requete).Rows)
				{
					jobIdList.Add(Convert.ToInt32(row["job_id"]));
				}
			}
			catch (Exception e)
			{
				string error = "DbHelper - GetExecutedJobId() ERROR : " + e.ToString();
				// The caller chooses between an ApplicationException carrying the error text and
				// logging it. When logged, the ids gathered before the failure are still returned.
				if (throwError)
				{
					throw new ApplicationException(error);
				}
				else
				{
					Logger.Error(error);
				}
			}
			return jobIdList;
		}
		#endregion

		#region planning
		/// <summary>
		/// Retourne le planning en cours
		/// </summary>
		public string GetPlanningInstructions()
		{
			string querry;
			// ExecuteScalar returns the first column of the first row, so with the descending sort
			// this is the pla_info of the highest pla_id.
			querry = "SELECT pla_info FROM planning ORDER BY pla_id DESC";

			// Returned as is when the table is empty or the query fails, so callers get "" rather
			// than null.
			string planningInstructions = string.Empty;

			try
			{
				//Récupération du record
				object returnValue = ExecuteScalar(querry);

				if (returnValue != null)
				{
					planningInstructions = Convert.ToString(returnValue);
				}
			}
			catch (Exception e)
			{
				Logger.Error("MobileProject - DbHelper - GetPlanningInstructions : " + e.ToString());
			}

			return planningInstructions;

		}
		#endregion

		#region data
		public override void InsertJobType()
		{
			try
			{
				// The jt_id strings seeded here are the keys that job_phase rows and
				// GetUnplannedJob look up; renaming one breaks the join for that type.
				string querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (1, 'NONE', 0, 'NONE', 'NONE') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (2, 'UNDEFINED', 0, 'UNDEFINED JOB', 'UNDEFINED JOB') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (3, 'LOAD', 0, 'LOADING', 'LOADING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (4, 'UNLOAD', 0, 'UNLOADING', 'UNLOADING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (5, 'TANKUP', 0, 'TANKING UP', 'TANKING UP') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (6, 'REST', 0, 'RESTING', 'RESTING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (7, 'SLEEP', 0, 'SLEEPING', 'SLEEPING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (8, 'PRIVATE', 0, 'PRIVATE MODE', 'PRIVATE MODE') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (9, 'WAIT', 0, 'WAITING', 'WAITING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (10, 'DRIVETOQG', 0, 'DRIVING TO QG', 'DRIVING TO QG') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (11, 'LOADQG', 0, 'LOADING QG', 'LOADING QG') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (12, 'GARAGEQG', 0, 'GARAGE QG', 'GARAGE QG') ";
				ExecuteNonQuery(querry);

				// All inserts share one try block, so the first failing insert skips every row
				// after it, and only one error is logged.
				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (14, 'OTHER', 0, 'OTHER', 'OTHER') ";
				ExecuteNonQuery(querry);

				querry = "INSERT INTO job_type (jt_sync_id, jt_id, jt_planned, jt_name, jt_description) VALUES (15, 'POLICECUSTOMS', 0, 'POLICE/CUSTOMS', 'POLITIE/CUSTOMS') ";
				ExecuteNonQuery(querry);

				// From here the overload with a bool planned flag is used. The two warehouse types
				// are the only ones seeded as planned.
				InsertJobType(16, "LOADING_WAREHOUSE", true, "LOADING AT WAREHOUSE", "LOADING AT WAREHOUSE");
				InsertJobType(17, "UNLOADING_WAREHOUSE", true, "UNLOADING AT WAREHOUSE", "UNLOADING AT WAREHOUSE");
				InsertJobType(18, "BREAKDOWN", false, "BREAKDOWN", "BREAKDOWN");
				InsertJobType(19, "UPLOAD_PICTURES", false, "UPLOAD PICTURES", "UPLOAD PICTURES");
				InsertJobType(20, "COUPLING", false, "COUPLING", "COUPLING");
				InsertJobType(21, "UNCOUPLING", false, "UNCOUPLING", "UNCOUPLING");
				InsertJobType(22, "CHECKLIST", false, "CHECKLIST", "CHECKLIST");

			}
			catch (Exception e)
			{
				Logger.Error("DbHelperMobile - InsertJobType() " + e.ToString());
			}
		}

		public override void InsertPhaseType()
		{
			try
			{
				// The two status columns hold driver_status ids (DriverStatus constants), one used
				// while driving and one while stopped. For example, REST uses 3 and 3, so the
				// driver counts as RESTING either way.
				string querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (1, 'NONE', 'NONE', 'NONE', 3, 3, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (2, 'UNDEFINED', 'UNDEFINED', 'UNDEFINED', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);
				// DRIVE, DRIVETOQG and OTHER are the inline rows seeded with
				// pht_can_be_interrupted = 1.
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (3, 'DRIVE', 'DRIVING', 'DRIVING', 1, 2, 1, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (4, 'WAITLOADUNLOAD', 'WAITLOADUNLOADING', 'WAITLOADUNLOADING', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);
				InsertPhaseType(5, "LOAD", "LOADING", "LOADING", 2, 2, true, true, 0);
				InsertPhaseType(6, "UNLOAD", "UNLOADING", "UNLOADING", 2, 2, true, true, 0);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (7, 'TANKUP', 'TANKING UP', 'TANKING UP', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (8, 'REST', 'RESTING', 'RESTING', 3, 3, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (9, 'SLEEP', 'SLEEPING', 'SLEEPING', 3, 3, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (10, 'WAIT', 'WAITING', 'WAITING', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);
				// PRIVATE maps to DRIVING (1) while moving and AVAILABLE (4) when stopped.
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (11, 'PRIVATE', 'PRIVATE', 'PRIVATE', 1, 4, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (12, 'DRIVETOQG', 'DRIVING TO QG', 'DRIVING TO QG', 1, 2, 1, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (13, 'LOADQG', 'LOADING QG', 'LOADING QG', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (14, 'GARAGEQG', 'GARAGE QG', 'GARAGE QG', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (16, 'OTHER', 'OTHER', 'OTHER', 1, 2, 1, 1, '') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO phase_type (pht_sync_id , pht_id, pht_name,pht_description,pht_default_driving_drst_id,pht_default_stopped_drst_id,pht_can_be_interrupted, pht_display_full_chrono, pht_version) VALUES (17, 'POLICECUSTOMS', 'POLICE/CUSTOMS', 'POLICE/CUSTOMS', 2, 2, 0, 1, '') ";
				ExecuteNonQuery(querry);

				// The overload takes the two flags as bools, in the same column order as the
				// inline SQL: can be interrupted, then display full chrono.
				InsertPhaseType(18, "LOADING_WAREHOUSE", "LOADING AT WAREHOUSE", "LOADING AT WAREHOUSE", 2, 2, false, true, 0);
				InsertPhaseType(19, "UNLOADING_WAREHOUSE", "UNLOADING AT WAREHOUSE", "UNLOADING AT WAREHOUSE", 2, 2, false, true, 0);
				InsertPhaseType(20, "BREAKDOWN", "BREAKDOWN", "BREAKDOWN", 2, 2, false, true, 0);
				// UPLOAD_PICTURES is the only phase type seeded without the full chrono display.
				InsertPhaseType(21, "UPLOAD_PICTURES", "UPLOAD PICTURES", "UPLOAD PICTURES", 2, 2, false, false, 0);
				InsertPhaseType(22, "COUPLING", "COUPLING", "COUPLING", 2, 2, false, true, 0);
				InsertPhaseType(23, "UNCOUPLING", "UNCOUPLING", "UNCOUPLING", 2, 2, false, true, 0);
				InsertPhaseType(24, "CHECKLIST", "CHECKLIST", "CHECKLIST", 2, 2, false, true, 0);
			}
			catch (Exception e)
			{
				Logger.Error("DbHelperMobile - InsertPhaseType() : " + e.ToString());
			}
		}

		public override void InsertJobPhase()
		{
			try
			{
				// jph_jt_id must match a job_type jt_id and jph_pht_id a phase_type pht_id, or
				// GetPhases' join drops the row; jph_sequence_id sets the phase order.
				string querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (1, 'NONE', 'NONE', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (2, 'UNDEFINED', 'UNDEFINED', 1) ";
				ExecuteNonQuery(querry);
				// LOAD and UNLOAD: drive, then wait, then the load or unload phase itself.
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (3, 'LOAD', 'DRIVE', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (4, 'LOAD', 'WAITLOADUNLOAD', 2) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (5, 'LOAD', 'LOAD', 3) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (6, 'UNLOAD', 'DRIVE', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (7, 'UNLOAD', 'WAITLOADUNLOAD', 2) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (8, 'UNLOAD', 'UNLOAD', 3) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (9, 'TANKUP', 'TANKUP', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (10, 'REST', 'REST', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (11, 'SLEEP', 'SLEEP', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (12, 'PRIVATE', 'PRIVATE', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (13, 'WAIT', 'WAIT', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (14, 'DRIVETOQG', 'DRIVETOQG', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (15, 'LOADQG', 'LOADQG', 1) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (16, 'GARAGEQG', 'GARAGEQG', 1) ";
				ExecuteNonQuery(querry);

				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (18, 'OTHER', 'OTHER', 1) ";
				ExecuteNonQuery(querry);

				querry = "INSERT INTO job_phase (jph_id, jph_jt_id, jph_pht_id, jph_sequence_id) VALUES (19, 'POLICECUSTOMS', 'POLICECUSTOMS', 1) ";
				ExecuteNonQuery(querry);
				// These calls continue the same column order as the inline SQL: id, job type,
				// phase type, sequence.
				InsertJobPhase(20, "LOADING_WAREHOUSE", "LOADING_WAREHOUSE", 1);
				InsertJobPhase(21, "UNLOADING_WAREHOUSE", "UNLOADING_WAREHOUSE", 1);
				// A warehouse job starts at its activity; a problem there sends it back to waiting.
				InsertJobPhase(27, "LOADING_WAREHOUSE", "WAITLOADUNLOAD", 2);
				InsertJobPhase(28, "UNLOADING_WAREHOUSE", "WAITLOADUNLOAD", 2);
				InsertJobPhase(22, "BREAKDOWN", "BREAKDOWN", 1);
				InsertJobPhase(23, "UPLOAD_PICTURES", "UPLOAD_PICTURES", 1);
				InsertJobPhase(24, "COUPLING", "COUPLING", 1);
				InsertJobPhase(25, "UNCOUPLING", "UNCOUPLING", 1);
				InsertJobPhase(26, "CHECKLIST", "CHECKLIST", 1);
			}
			catch (Exception e)
			{
				Logger.Error("DbHelperMobile - InsertJobPhase() : " + e.ToString());
			}
		}

		public override void InsertState()
		{
			try
			{
				// The state ids come from PhaseState, so they are 10, 20 and 30.
				string querry = "INSERT INTO state (st_id, st_name, st_description) VALUES (" + PhaseState.DRIVING + ", 'DRIVING', 'DRIVING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO state (st_id, st_name, st_description) VALUES (" + PhaseState.STOPPED + ", 'STOPPED', 'STOPPED') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO state (st_id, st_name, st_description) VALUES (" + PhaseState.BOTH + ", 'BOTH', 'BOTH') ";
				ExecuteNonQuery(querry);
			}
			catch (Exception e)
			{
				Logger.Error("DbHelperMobile - InsertState() : " + e.ToString());
			}
		}

		public override void InsertAllowedState()
		{
			try
			{
				// as_st_id holds PhaseState ids: 10 DRIVING, 20 STOPPED, 30 BOTH. UNDEFINED and
				// PRIVATE allow either state.
				string querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (1, 'UNDEFINED', 30) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (2, 'DRIVE', 10) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (3, 'WAIT', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (4, 'WAITLOADUNLOAD', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (5, 'LOAD', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (6, 'UNLOAD', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (7, 'TANKUP', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (8, 'REST', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (9, 'SLEEP', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (10, 'PRIVATE', 30) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (11, 'DRIVETOQG', 10) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (12, 'LOADQG', 20) ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (13, 'GARAGEQG', 20) ";
				ExecuteNonQuery(querry);

				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (15, 'OTHER', 10) ";
				ExecuteNonQuery(querry);

				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (16, 'POLICECUSTOMS', 20) ";
				ExecuteNonQuery(querry);
				// OTHER gets a second row here, so GetAllowedStates returns both DRIVING (10) and
				// STOPPED (20) for it.
				querry = "INSERT INTO allowed_state (as_id, as_pht_id, as_st_id) VALUES (17, 'OTHER', 20) ";
				ExecuteNonQuery(querry);

				// Each helper call supplies id, phase type id and state id.
				InsertAllowedState(18, "LOADING_WAREHOUSE", 20);
				InsertAllowedState(19, "UNLOADING_WAREHOUSE", 20);
				InsertAllowedState(20, "BREAKDOWN", 20);
				// UPLOAD_PICTURES is the only phase added through the helper that is allowed in
				// both states.
				InsertAllowedState(21, "UPLOAD_PICTURES", 30);
				InsertAllowedState(22, "COUPLING", 20);
				InsertAllowedState(23, "UNCOUPLING", 20);
				InsertAllowedState(24, "CHECKLIST", 20);

			}
			catch (Exception e)
			{
				Logger.Error("DbHelperMobile - InsertAllowedState() : " + e.ToString());
			}
		}

		public override void InsertDriverStatus()
		{
			try
			{
				string querry;
				// These ids (1 to 4) are the values that phase_type's default status columns refer
				// to.
				querry = "INSERT INTO driver_status (drst_id, drst_name, drst_description) VALUES (" + DriverStatus.DRIVING + ", 'DRIVING', 'DRIVING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO driver_status (drst_id, drst_name, drst_description) VALUES (" + DriverStatus.WORKING + ", 'WORKING', 'WORKING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO driver_status (drst_id, drst_name, drst_description) VALUES (" + DriverStatus.RESTING + ", 'RESTING', 'RESTING') ";
				ExecuteNonQuery(querry);
				querry = "INSERT INTO driver_status (drst_id, drst_name, drst_description) VALUES (" + DriverStatus.AVAILABLE + ", 'AVAILABLE', 'AVAILABLE') ";
				ExecuteNonQuery(querry);
			}
			catch (Exception e)
			{
				Logger.Error("DbHelperMobile - InsertDriverStatus() : " + e.ToString());
			}
		}
		#endregion

#region CTORS

		/// <summary>
		/// Passes the connection string and connector type straight to the base constructor.
		/// </summary>
		public DbHelper(string connectionString, string connectorType)
			: base(connectionString, connectorType)
		{
		}

		/// <summary>
		/// Same as above, with a database file name also handed to the base.
		/// </summary>
		public DbHelper(string connectionString, string connectorType, string dbFileName)
			: base(connectionString, connectorType, dbFileName)
		{
		}
#endregion
		
		//Driver Status enumeration : reference table DRIVER_STATUS
		private static class DriverStatus
		{
			/// <summary>
			/// These four ids seed driver_status and are the values stored in phase_type's default
			/// status columns.
			/// </summary>
			public const int DRIVING = 1;
			public const int WORKING = 2;
			public const int RESTING = 3;
			public const int AVAILABLE = 4;
		}

		//Phase States enumeration : reference table PHASE_STATE
		private static class PhaseState
		{
			/// <summary>
			/// Used by InsertState; InsertAllowedState writes the same numbers as literals, so they
			/// must be kept in step.
			/// </summary>
			public const int DRIVING = 10;
			public const int STOPPED = 20;
			public const int BOTH = 30;
		}
	}
}
